using Dalrotia.SoftwareUpdater.Core.Licensing;

namespace Dalrotia.SoftwareUpdater.Patch.Entities.Helpers
{
    /// <summary>
    /// Suffix of the engines' licensing password: hidden licensing material, read like Kr's. Its
    /// resource is not in the repository, so Fetch returns an empty string.
    /// </summary>
    public class Kdec : Kr
    {
    }
}
