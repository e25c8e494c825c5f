/*
 * Defines the error codes that the licensing contracts exchange, both inside a LicenseFault and
 * for each activation key in ActivationKeyInfoDto.
 */
using System.Runtime.Serialization;

namespace MELRERO.Licensing.Interfaces
{
    [DataContract(Name = "ErrorNumber", Namespace = "http://schemas.smb.evteto.com/Services/Licensing")]
    public enum ErrorNumberDto
    {
        // ReSharper disable once InconsistentNaming
        [EnumMember]
        Unknown = -1,
        [EnumMember]
        NoError = 0,
        [EnumMember]
        Unexpected = 2,
        [EnumMember]
        InvalidParameter = 5,
        [EnumMember]
        InvalidData = 6,
        [EnumMember]
        ChecksumMismatch = 8,
        [EnumMember]
        InvalidLicense = 11,
        [EnumMember]
        NoAvailableActivations = 12,
        [EnumMember]
        UnableToDecrypt = 26,
        [EnumMember]
        UnableToEncrypt = 27,
        [EnumMember]
        MixedProductClass = 28,
        [EnumMember]
        InvalidProductClass = 29,
        [EnumMember]
        MixedVendors = 30,
        [EnumMember]
        MissingBaseSku = 31,
        [EnumMember]
        InvalidCombination = 32
    }
}
