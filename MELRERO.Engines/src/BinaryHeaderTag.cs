using System;
namespace MELRERO.Engines
{
    /// <summary>
    /// Tags are 16-bit signed values, so the private range 0x8000 to 0xFFFF appears as negative
    /// numbers: 0x8000 is -32768 and 0xFFFF is -1.
    /// </summary>
    public enum BinaryHeaderTag : short
    {
        #region Predefined Tags
        /// <summary>
        /// Indicates the start of reserved/private header tags
        /// All tags between PrivateTagsStart (0x8000) and PrivateTagsEnd (0xFFFF) are reserved
        /// for future use
        /// </summary>
        PrivateTagsStart = -32768,      // 0x8000

        /// <summary>
        /// Indicates the end of reserved/private header tags
        /// All tags between PrivateTagsStart (0x8000) and PrivateTagsEnd (0xFFFF) are reserved
        /// for future use
        /// </summary>
        PrivateTagsEnd = -1,            // 0xFFFF

        /// <summary>
        /// The last header in any list of headers is always EndOfHeader (0x0000)
        /// </summary>
        EndOfHeaders = 0x0000,

        /// <summary>
        /// MaxValue marks the top of the non-private range; any tag above 0x7FFF would fall into
        /// the negative private range, so new public tags must stay at or below it.
        /// </summary>
        MaxValue = 0x7FFF,

        /// <summary>
        /// Indicates version of the Dalsafen MELRERO Address used to
        /// create the message.  Value is a Int32 (4 bytes)
        /// </summary>
        SerialNumber = 0x0001,

        /// <summary>
        /// Indicates the length of the next header.  Value is a Int32 (4 bytes).
        /// Header length does not include the header
        /// </summary>
        NextHeaderLength = 0x0002,

        /// <summary>
        /// Indicates the size of the message for BinaryStreamedDirectory format.
        /// Value is a Int32 (4 bytes).
        /// </summary>
        BodyLength = 0x003,

        /// <summary>
        /// Indiates the method used to encrypt the session key
        /// </summary>
        SessionKeyEncryptionAlgorithm = 0x0064,

        /// <summary>
        /// Indicates the method used to encrypt the message body
        /// </summary>
        BodyEncryptionAlgorithm = 0x0065,

        /// <summary>
        /// Value is a encrypted symetric key (session key) (blob)
        /// </summary>
        SessionKey = 0x0066,

        /// <summary>
        /// Indicates initialization vector for symetric encryption method
        /// </summary>
        SessionIV = 0x0067,

        /// <summary>
        /// Starting with version 2.0, a thumbprint will be computed as a hash
        /// of the public key.  Value will contain the thumbprint algorithm
        /// and the thumbprint value
        /// </summary>
        CertificateThumbprint = 0x0096,

        /// <summary>
        /// Starting with version 2.0, a thumbprint will be computed as a hash
        /// of the public key.  Value will contain the subject key identifier
        /// that uniquly identifies a signing certificate to be used for
        /// authentication and encryption
        /// </summary>
        CertificateSubjectKeyIdentifier = 0x0097,
        #endregion
    }
}
