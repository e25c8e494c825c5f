using System.Collections.Generic;

namespace Dalrotia.SoftwareUpdater.Core.Signature
{
	/// <summary>
	/// Interface to verify a file's digital signature
	/// </summary>
	internal interface IAuthenticodeVerifier
	{
		/// <summary>
		/// Verify whether a file has a valid digital signature
		/// using the corresponding catalog file with default Dalrotia public keys as trusted authorities.
		/// </summary>
		/// <param name="file">The file path to verify.</param>
		/// <returns>true if signature verification passes</returns>
		bool VerifyDalrotiaSignature(string file);		

		/// <summary>
		/// Verify whether a file has a valid digital signature 
		/// using the corresponding catalog file with the supplied public keys as trusted authorities.
		/// </summary>
		/// <param name="file">The file path to verify.</param>
		/// <param name="validPublicKeys">The pool of public keys to use as trusted authorities.</param>
		/// <returns>true if signature verification passes</returns>
		bool VerifySignature(string file, IEnumerable<string> validPublicKeys);

		/// <summary>
		/// Returns lowercase strings of public keys currently trusted for signature verification.
		/// </summary>
		/// <returns>List of strings with the hexadecimal values of the public keys.</returns>
		IEnumerable<string> GetValidPublicKeys();

	}
}
