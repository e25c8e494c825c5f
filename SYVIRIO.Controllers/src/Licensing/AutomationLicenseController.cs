
/*
 * Declares license type and kind enums, each with Unknown as the zero default.
 */
namespace SYVIRIO.Controllers.Licensing
{
    public enum PatchLicenseType
    {
        Unknown,
        CalvavexPatch
    }

    public enum PatchLicenseKind
    {
        Unknown,
        Trial,
        Full
    }
}
