using MELRERO.Core.Security;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// The account a scheduled task runs as, and how it reaches the internet through a proxy.
    /// </summary>
    public sealed class RunAsCredentials
    {
        public RunAsCredentials(Credential runAsCredential, bool useProxy, Credential runAsProxyCredential, bool useRunAsForProxy)
        {
            RunAsCredential = runAsCredential;
            UseProxy = useProxy;
            RunAsProxyCredential = runAsProxyCredential;
            UseRunAsForProxy = useRunAsForProxy;
        }

        public Credential RunAsCredential { get; set; }

        public bool UseProxy { get; set; }

        /// <summary>
        /// A proxy account of its own; null when there is none or the run-as account is used for the proxy.
        /// </summary>
        public Credential RunAsProxyCredential { get; set; }

        public bool UseRunAsForProxy { get; set; }
    }
}
