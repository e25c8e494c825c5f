/*
 * Holds the license returned in ActivateResponse.License: the activation key it was issued for
 * plus three opaque byte arrays, which DataContractSerializer writes as base64 text.
 */
using System.Runtime.Serialization;

namespace MELRERO.Licensing.Serialization.V8
{
    [DataContract(Name = "License", Namespace = "http://schemas.suitevendor.example/Services/Licensing/V8")]
    public sealed class LicenseDto
    {
        private string _activationKey;
        private byte[] _capabilbities;
        private byte[] _setLicense;
        private byte[] _validation;

        [DataMember(IsRequired = true)]
        public string ActivationKey
        {
            get { return _activationKey; }
            set { _activationKey = value; }
        }

        [DataMember(IsRequired = true)]
        public byte[] Capabilities
        {
            get { return _capabilbities; }
            set { _capabilbities = value; }
        }

        /// <summary>
        /// SetLicense is the only optional member and deserializes as null when absent.
        /// ActivationKey, Capabilities and Validation must be present.
        /// </summary>
        [DataMember]
        public byte[] SetLicense
        {
            get { return _setLicense; }
            set { _setLicense = value; }
        }

        [DataMember(IsRequired = true)]
        public byte[] Validation
        {
            get { return _validation; }
            set { _validation = value; }
        }
    }
}
