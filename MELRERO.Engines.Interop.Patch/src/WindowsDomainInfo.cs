using MELRERO.Core.Security;

namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// Represents a domain to scan.
    /// </summary>
    public sealed class WindowsDomainInfo
    {
        private Credential _credential;
        private string _domainName;

        /// <summary>
        /// Kept separate from _credential, so the domain credential and the target credential can
        /// differ for the same domain.
        /// </summary>
        private Credential _DomainCredential;

        /// <summary>
        /// Credential for the domain.
        /// </summary>
        public Credential Credential
        {
            get { return _credential; }
            set { _credential = value; }
        }

        /// <summary>
        /// Network credential for querying a domain controller.
        /// </summary>
        public Credential DomainCredential
        {
            get { return this._DomainCredential; }
            set { this._DomainCredential = value; }
        }

        /// <summary>
        /// Domain name.
        /// </summary>
        public string DomainName
        {
            get { return _domainName; }
            set { _domainName = value; }
        }

    }
}
