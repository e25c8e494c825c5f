using System.Runtime.Serialization;
using System.ServiceModel;

namespace SYVIRIO.Interfaces
{
    /// <summary>
    /// Name and Namespace form part of the wire contract that client and service must share;
    /// changing either breaks clients built against the old values.
    /// </summary>
    [DataContract(Name = "RunAsSetupData", Namespace = "http://schemas.calvavex.com/Services/Engines/SCCM")]
    /// <summary>
    /// The Run As setup data
    /// </summary>
    public sealed class RunAsSetupData
    {
        /// <summary>
        /// Address of the run as service
        /// </summary>
        public const string ServiceAddress = "net.pipe://localhost/MELRERO/SCCM/RunAs/";

        /// <summary>
        /// Holds the password already encrypted; this class never encrypts or decrypts it.
        /// </summary>
        private byte[] _proxyPassword;
        /// <summary>
        /// Serialized as ProxyUserName through the property; renaming the property changes the wire
        /// name.
        /// </summary>
        private string _proxyUserName;

        /// <summary>
        /// Encrypted password
        /// </summary>
        [DataMember]
        public byte[] ProxyPassword
        {
            get
            {
                return _proxyPassword;
            }
            set
            {
                // Stores the caller's array reference as given, so later changes to that array
                // show through here.
                _proxyPassword = value;
            }
        }

        /// <summary>
        /// The user name
        /// </summary>
        [DataMember]
        public string ProxyUserName
        {
            get
            {
                return _proxyUserName;
            }
            set
            {
                _proxyUserName = value;
            }
        }
    }

    /// <summary>
    /// RunAs service contract
    /// </summary>
    [ServiceContract(Name = "RunAs", Namespace = "http://schemas.calvavex.com/Services/Engines/SCCM")]
    public interface IRunAs
    {
        /// <summary>
        /// Saves/Updates the new credentials for a given SID
        /// </summary>
        /// <param name="runAsSid">SID of the user account to use for Run As</param>
        /// <param name="setupData">The Run As setup data</param>
        /// <returns>Returns 0 for success or throws an error code</returns>
        [OperationContract]
        int Setup(string runAsSid, RunAsSetupData setupData);
    }
}
