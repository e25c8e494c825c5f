/*
 * Holds dotted OID strings as compile-time constants: standard X.509 extension identifiers,
 * key-usage purposes and algorithm identifiers, then product-specific purposes under a private
 * enterprise arc. Because they are const, callers compile the values in, so changing one needs
 * those callers rebuilt.
 */
namespace MELRERO.Core.Security.Cryptography
{
	public static class OidConstants
	{
		/// <summary>
		/// Under the 2.5.29 X.509 extension arc, 35, 19, 37, 15, 17 and 14 identify authority key
		/// identifier, basic constraints, enhanced key usage, key usage, subject alternative name
		/// and subject key identifier.
		/// </summary>
		public const string AuthorityKeyIdentifier2Extension            = "2.5.29.35";
		public const string BasicConstraintsExtension                   = "2.5.29.19";
		public const string EnhancedKeyUsageExtension                   = "2.5.29.37";
		public const string KeyUsageExtension                           = "2.5.29.15";
		public const string PreviousCACertificateHashExtension          = "1.3.6.1.4.1.311.21.2";
		/// <summary>
		/// The PKCS #9 extension-request attribute, which carries requested extensions inside a
		/// PKCS #10 request.
		/// </summary>
		public const string RsaCertExtensionsExtension                  = "1.2.840.113549.1.9.14";
		public const string SubjectAlternativeName2Extension            = "2.5.29.17";
		public const string SubjectKeyIdentifierExtension               = "2.5.29.14";

		/// <summary>
		/// anyExtendedKeyUsage; the 1.3.6.1.5.5.7.3 values below are the TLS client, code signing
		/// and TLS server purposes.
		/// </summary>
		public const string AnyKeyUsage                                 = "2.5.29.37.0";
		public const string ClientAuthentication                        = "1.3.6.1.5.5.7.3.2";
		public const string CodeSigning                                 = "1.3.6.1.5.5.7.3.3";
		public const string ServerAuthentication                        = "1.3.6.1.5.5.7.3.1";
		public const string Pkcs10                                      = "1.2.840.113549.1.10";
		public const string NistAes256Cbc                               = "2.16.840.1.101.3.4.1.42";
		public const string NistSha256                                  = "2.16.840.1.101.3.4.2.1";
		/// <summary>
		/// PKCS #1 signature algorithms pairing RSA with SHA-1, SHA-256, SHA-384 and SHA-512.
		/// </summary>
		public const string RsaSha1Rsa                                  = "1.2.840.113549.1.1.5";
		public const string RsaSha256Rsa                                = "1.2.840.113549.1.1.11";
		public const string RsaSha384Rsa                                = "1.2.840.113549.1.1.12";
		public const string RsaSha512Rsa                                = "1.2.840.113549.1.1.13";

		// Current OID parents are:
		// 1.3.6.1.4.1             (IANA Private Enterprise)
		// 27623                   (MELRERO)
		//   10                    (MELRERO Certificates)
		//      1                  (MELRERO Root CA)
		//      2                  (MELRERO Console)
		//      3                  (MELRERO Agent)
		// 11                      (MELRERO Licensing)

		public const string STAgent                                     = "1.3.6.1.4.1.27623.10.3";
		public const string STConsole                                   = "1.3.6.1.4.1.27623.10.2";

		/// <summary>
		/// Any reference to STRootAuthority raises a compiler warning through this attribute, but
		/// the code still compiles.
		/// </summary>
		[System.Obsolete("MELRERO root authority certificates do not use Enhanced Key Usage extension as of 9.4.")]
		public const string STRootAuthority                             = "1.3.6.1.4.1.27623.10.1";
		/// <summary>
		/// The licensing purpose sits under arc 11, apart from the certificate arc 10.
		/// </summary>
		public const string STLicense                                   = "1.3.6.1.4.1.27623.11.1";
	}
}
