namespace MELRERO.Core.Security.Cryptography
{
	using System;
	using System.Security.Cryptography;
	using System.Security.Cryptography.X509Certificates;

	/// <summary>
	/// Exposes static methods for helping with X509 certificates.
	/// </summary>
	public static class Certificate
	{
		/// <summary>
		/// Creates a self-signed <see cref="X509Certificate2"/>.
		/// </summary>
		/// <param name="subjectName">The X509 subject name.</param>
		/// <param name="start">The certificate validity start time.</param>
		/// <param name="expire">The certificate validity expire time.</param>
		/// <param name="key">The key of the certificate.</param>
		/// <param name="hashAlgorithm">The <see cref="HashAlgorithmName"/> for the signature.</param>
		/// <param name="extensions">An optional <see cref="X509ExtensionCollection"/>.</param>
		/// <returns>The new <see cref="X509Certificate2"/> instance.</returns>
		/// <remarks>Based on http://blogs.technet.com/b/pki/archive/2013/07/18/certificate-requests-in-net-4-5-part-2-ssl-renewal.aspx.</remarks>
		/// <seealso href="http://blogs.technet.com/b/pki/archive/2013/07/18/certificate-requests-in-net-4-5-part-2-ssl-renewal.aspx">Certificate Requests in .NET 4.5: Part 2, SSL Renewal</seealso>
		public static X509Certificate2 CreateSelfSigned(
			string subjectName,
			DateTime start,
			DateTime expire,
			RSA key,
			HashAlgorithmName hashAlgorithm,
			X509ExtensionCollection extensions)
		{
			Argument.NotNullOrEmpty(subjectName, nameof(subjectName));
			Argument.NotNull(key, nameof(key));

			var dn = new X500DistinguishedName(subjectName);
			// The RSA key both supplies the public key and signs the certificate, using PKCS#1
			// v1.5 padding.
			var request = new CertificateRequest(dn, key, hashAlgorithm, RSASignaturePadding.Pkcs1);

			// The subject key identifier is always added before the caller's extensions, so a
			// caller that also supplies one ends up with it twice.
			request.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(request.PublicKey, false));

			if (extensions != null)
			{
				X509ExtensionEnumerator extensionEnumerator = extensions.GetEnumerator();

				while (extensionEnumerator.MoveNext())
				{
					X509Extension extension = extensionEnumerator.Current;
					request.CertificateExtensions.Add(extension);
				}
			}

			// The key has to hold its private part, because the certificate is signed with it.
			return request.CreateSelfSigned(start, expire);
		}
	}
}
