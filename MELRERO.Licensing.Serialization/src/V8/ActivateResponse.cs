/*
 * Carries the V8 activation reply: a per-key result list and an optional license. Each
 * ActivationKeyInfoDto pairs a submitted key with its ErrorNumberDto and, optionally, that key's
 * properties: expiry, seat count and extra name/value pairs. Both top-level members are optional,
 * so a reply may carry either, both or neither, and callers must handle null.
 */
using System;
using System.Runtime.Serialization;

namespace MELRERO.Licensing.Serialization.V8
{
    [DataContract(Name = "ActivationKeyInfo", Namespace = "http://schemas.suitevendor.example/Services/Licensing/V8")]
    public sealed class ActivationKeyInfoDto
    {
        private string _activationKey;
        private ActivationKeyPropertiesDto _activationKeyProperties;
        /// <summary>
        /// The Unknown initializer applies only to objects built with new, because
        /// DataContractSerializer skips field initializers. ErrorNumber is required, so a
        /// deserialized instance still gets its value from the message.
        /// </summary>
        private ErrorNumberDto _errorNumber = ErrorNumberDto.Unknown;

        [DataMember(IsRequired = true)]
        public string ActivationKey
        {
            get { return _activationKey; }
            set { _activationKey = value; }
        }

        [DataMember(IsRequired = true)]
        public ErrorNumberDto ErrorNumber
        {
            get { return _errorNumber; }
            set { _errorNumber = value; }
        }

        [DataMember]
        public ActivationKeyPropertiesDto Properties
        {
            get { return _activationKeyProperties; }
            set { _activationKeyProperties = value; }
        }
    }

    [DataContract(Name = "ActivationKeyProperties", Namespace = "http://schemas.suitevendor.example/Services/Licensing/V8")]
    public sealed class ActivationKeyPropertiesDto
    {
        /// <summary>
        /// ExpiresOn is required, and because a DateTime cannot be null, the element must be
        /// present in every properties block.
        /// </summary>
        private DateTime _expiresOn;
        private ExtendedPropertyDto[] _extendedProperties;
        private int _seatCount;

        [DataMember(IsRequired = true)]
        public DateTime ExpiresOn
        {
            get { return _expiresOn; }
            set { _expiresOn = value; }
        }

        /// <summary>
        /// This member is optional; when it is absent it deserializes as null, not as an empty
        /// array.
        /// </summary>
        [DataMember]
        public ExtendedPropertyDto[] ExtendedProperties
        {
            get { return _extendedProperties; }
            set { _extendedProperties = value; }
        }

        [DataMember(IsRequired = true)]
        public int SeatCount
        {
            get { return _seatCount; }
            set { _seatCount = value; }
        }
    }

    [DataContract(Name = "ActivateResp", Namespace = "http://schemas.suitevendor.example/Services/Licensing/V8")]
    public sealed class ActivateResponse
    {
        /// <summary>
        /// Each entry names its own ActivationKey, so results can be matched to the requested keys
        /// by value rather than by position.
        /// </summary>
        private ActivationKeyInfoDto[] _activationKeys;
        private LicenseDto _license;

        [DataMember]
        public ActivationKeyInfoDto[] ActivationKeys
        {
            get { return _activationKeys; }
            set { _activationKeys = value; }
        }

        [DataMember]
        public LicenseDto License
        {
            get { return _license; }
            set { _license = value; }
        }
    }
}
