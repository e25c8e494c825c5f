using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace MELRERO.Licensing.Lea
{
	/// <summary>
	/// An interface that abstracts away the underlying storage operations used by LEA.
	/// </summary>
	/// <remarks>
	/// Where the underlying implementation should not be able to raise exceptions.
	/// </remarks>
	public interface ILeaStorageStrategy
	{
		/// <summary>
		/// Deletes the specified identifier.
		/// </summary>
		/// <param name="id">The ID to delete.</param>
		void Delete(string id);

		/// <summary>
		/// Determines whether an item exists with the specified identifier.
		/// </summary>
		/// <param name="id">The ID to check.</param>
		/// <returns>
		///   <c>true</c> if an item exists with the specified identifier; otherwise, <c>false</c>.
		/// </returns>
		bool Exists(string id);

		/// <summary>
		/// Find all IDs that match the specified filter.
		/// </summary>
		/// <param name="filter">The file search filter.</param>
		IReadOnlyCollection<string> FindIds(string filter);

		/// <summary>
		/// Hards the delete.
		/// </summary>
		/// <param name="id">The ID to hard delete.</param>
		void HardDelete(string id);

		/// <summary>
		/// Reads all bytes from the item with the specified identifier asynchronously.
		/// </summary>
		/// <param name="id">The ID of the item to read.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns>
		/// A <see cref="Task" /> returning an array of bytes from the item with the specified identifier.
		/// </returns>
		Task<byte[]> ReadAllAsync(string id, CancellationToken cancellationToken);

		/// <summary>
		/// Reads the certificate.
		/// </summary>
		/// <returns>The certificate.</returns>
		X509Certificate2 ReadCertificate();

		/// <summary>
		/// Recovers the specified identifier asynchronously.
		/// </summary>
		/// <param name="id">The ID.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns>A <see cref="Task"/> containing the bytes from the recovered ID.</returns>
		Task<byte[]> RecoverAsync(string id, CancellationToken cancellationToken);

		/// <summary>
		/// Saves the certificate.
		/// </summary>
		/// <param name="certificate">The certificate.</param>
		void SaveCertificate(X509Certificate2 certificate);

		/// <summary>
		/// Writes all bytes from the item with the specified identifier asynchronously.
		/// </summary>
		/// <param name="id">The ID of the item to write.</param>
		/// <param name="bytes">The bytes to write.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns>A <see cref="Task" /> representing the asynchronous operation.</returns>
		Task WriteAllAsync(string id, byte[] bytes, CancellationToken cancellationToken);
	}
}
