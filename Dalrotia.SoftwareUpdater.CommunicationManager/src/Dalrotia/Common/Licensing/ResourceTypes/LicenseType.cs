/*
 * Kinds of licence.
 */
namespace Dalrotia.Common.Licensing.ResourceTypes
{
    public enum LicenseType
    {
        Trial,
        Full,
        Express
    }
}
