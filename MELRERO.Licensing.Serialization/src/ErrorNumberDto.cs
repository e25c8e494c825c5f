/*
 * Defines the error codes used by the licensing contracts. Every member carries [EnumMember], so
 * DataContractSerializer writes each value by its member name rather than its number, and a value
 * that is not one of these members cannot be serialized.
 */
using System.Runtime.Serialization;

namespace MELRERO.Licensing.Serialization
{
    [DataContract(Name = "ErrorNumber", Namespace = "http://schemas.suitevendor.example/Services/Licensing")]
    public enum ErrorNumberDto
    {
        /// <summary>
        /// Unknown is the starting value that ActivationKeyInfoDto gives its ErrorNumber field.
        /// </summary>
        [EnumMember]
        Unknown = -1,

        [EnumMember]
        NoError = 0,

        /// <summary>
        /// Renaming a member changes the text sent on the wire, while changing a number changes
        /// only the in-process value.
        /// </summary>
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
