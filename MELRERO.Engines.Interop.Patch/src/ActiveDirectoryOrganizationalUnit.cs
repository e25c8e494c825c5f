using MELRERO.Core.Security;

namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// An Active Directory organizational unit whose machines to scan.
    /// </summary>
    public sealed class ActiveDirectoryOrganizationalUnit
    {
        public string Path { get; set; }

        public Credential Credential { get; set; }
    }
}
