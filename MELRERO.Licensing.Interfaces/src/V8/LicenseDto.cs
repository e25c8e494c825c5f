/*
 * License issued by an activation, returned inside ActivateResponse as an activation key and three
 * byte arrays.
 */
using System.Runtime.Serialization;

namespace MELRERO.Licensing.Interfaces.V8
{
    [DataContract(Name = "License", Namespace = "http://schemas.smb.evteto.com/Services/Licensing/V8")]
    public sealed class LicenseDto
    {
        private string _activationKey;

        [DataMember(IsRequired = true)]
        public string ActivationKey
        {
            get { return _activationKey; }
            set { _activationKey = value; }
        }

        /// <summary>
        /// Capabilities and Validation are required members, while SetLicense is optional and is
        /// left null when absent. This class never interprets the bytes.
        /// </summary>
        private byte[] _capabilbities;

        [DataMember(IsRequired = true)]
        public byte[] Capabilities
        {
            get { return _capabilbities; }
            set { _capabilbities = value; }
        }

        private byte[] _setLicense;

        [DataMember]
        public byte[] SetLicense
        {
            get { return _setLicense; }
            set { _setLicense = value; }
        }

        private byte[] _validation;

        [DataMember(IsRequired = true)]
        public byte[] Validation
        {
            get { return _validation; }
            set { _validation = value; }
        }
    }
}
