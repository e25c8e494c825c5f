/*
 * Three kinds of data access, save, load and remove; Save is zero.
 */
namespace SYVIRIO.Controllers.DatabaseSchema
{
    public enum DataAccessType
    {
        Save,
        Load,
        Remove,
    }
}
