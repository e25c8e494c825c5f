/*
 * Yes/No switch as an enum, with No as the zero default.
 */
namespace SYVIRIO.Controllers.Catalog
{
    public enum AllImportedCatalogs
    {
        No,
        Yes
    }
}
