using System;


namespace MELRERO.Licensing.Common
{
    /// <summary>
    /// Stored as the int value of a capability entry, so the members must keep their order:
    /// Disabled 0, Enabled 1, Hidden 2.
    /// </summary>
    public enum AvailabilityType
    {
        Disabled,
        Enabled,
        Hidden,
    }


    /// <summary>
    /// The members after Invalid take 1, 2 and 3 implicitly. Inserting a member renumbers the ones
    /// after it.
    /// </summary>
    public enum CapabilityType
    {
        Invalid = 0,
        Numeric,
        TimeoutDate,
        Availability,
    }


    /// <summary>
    /// The error number associated with a given licensing error.
    /// </summary>
    [Serializable]
    public enum ErrorNumber
    {
        /// <summary>
        /// Unknown error.
        /// </summary>
        Unknown = -1,
        /// <summary>
        /// No error.
        /// </summary>
        NoError = 0,
        /// <summary>
        /// An unexpected error ocurred on the server.
        /// </summary>
        Unexpected = 2,
        /// <summary>
        /// One of the provided parameters is invalid.
        /// </summary>
        InvalidParameter = 5,
        /// <summary>
        /// The passed aata is invalid.
        /// </summary>
        InvalidData = 6,
        /// <summary>
        /// The checksum of the payload does not match the decrypted value.
        /// </summary>
        ChecksumMismatch = 8,
        /// <summary>
        /// The provided activation key is invalid.
        /// </summary>
        InvalidLicense = 11,
        /// <summary>
        /// All available activations for the activation key have been used.
        /// </summary>
        NoAvailableActivations = 12,
        /// <summary>
        /// The server was unable to decrypt the payload.
        /// </summary>
        UnableToDecrypt = 26,
        /// <summary>
        /// The server was unable to encrypt the payload.
        /// </summary>
        UnableToEncrypt = 27,
        /// <summary>
        /// One of the submitted activation keys has a different category than the others.
        /// </summary>
        MixedProductClass = 28,
        /// <summary>
        /// The submitted set of activation keys is not compatible with each other.
        /// </summary>
        InvalidProductClass = 29,
        /// <summary>
        /// One of the submitted activation keys is from a different vendor.
        /// </summary>
        MixedVendors = 30,
        /// <summary>
        /// The product bundle is invalid without the base SKU.
        /// </summary>
        MissingBaseSku = 31,
        /// <summary>
        /// The combination of submitted keys is invalid.
        /// </summary>
        InvalidCombination = 32,
        /// <summary>
        /// The license's capabilities could not be read: key, capabilities or signature missing, or validation failed.
        /// </summary>
        Capabilities_Generation_Failed = 1001,
        /// <summary>
        /// No error: the key is activated.
        /// </summary>
        Success = NoError,
        /// <summary>
        /// The activation server answered with an error.
        /// </summary>
        ActivationServerError = 1002,
        /// <summary>
        /// The activation key is not known.
        /// </summary>
        KeyNotFound = 1003,
        /// <summary>
        /// The activation key is not stored in the registry.
        /// </summary>
        RegistryKeyNotFound = 1004,
        /// <summary>
        /// The activation key is already used.
        /// </summary>
        ActivationKeyAlreadyUsed = 1005,
        /// <summary>
        /// The activation key is not well formed.
        /// </summary>
        ActivationKeyMalformed = 1006,
    }


    /// <summary>
    /// Values run from 0 to 5 in declaration order. Only Invalid is explicit, so the order alone
    /// fixes the numbers.
    /// </summary>
    public enum ProductClass
    {
        /// <summary>
        /// The activation key is invalid.
        /// </summary>
        Invalid = 0,
        /// <summary>
        /// The activation key is for <c>ActiveMark</c> commodity product.
        /// </summary>
        Protect,
        /// <summary>
        /// The activation key is for <c>ActiveMark</c> configurable product.
        /// </summary>
        Configure,
        /// <summary>
        /// The activation key is for <c>ActiveMark</c> ProtectAudit product.
        /// </summary>
        ProtectAudit,
        /// <summary>
        /// The activation key is for <c>ActiveMark</c> legacy product.
        /// </summary>
        ProtectLegacy,
        /// <summary>
        /// The activation key is for <c>ActiveMark</c> patch product.
        /// </summary>
        Patch,
    }
}
