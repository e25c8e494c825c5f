using System.Threading;
using System.Threading.Tasks;
using MILATEC.Client.Api;
using MILATEC.Client.Api.DataModels;
using MELRERO.Core;
using MELRERO.Core.Security;

namespace MELRERO.Licensing.Lea
{
	/// <summary>
	/// A class for storing and retrieving user credentials.
	/// </summary>
	internal sealed class SecureCredentials : ISecureCredentials
	{
		/// <summary>
		/// May be null; the public storage-only client constructor passes null.
		/// </summary>
		readonly Credential _credential;

		/// <summary>
		/// Initializes a new instance of the <see cref="SecureCredentials"/> class.
		/// </summary>
		/// <param name="credential">The credential.</param>
		internal SecureCredentials(Credential credential)
		{
			_credential = credential;
		}

		/// <summary>
		/// Reads the stored authentication for the specified target asynchronously.
		/// </summary>
		/// <param name="target">The target.</param>
		/// <param name="cancellationToken">The task cancellation token.</param>
		/// <returns>A <see cref="Task"/> representing the asynchronous operation.</returns>
		/// <exception cref="LeaException">Credential not found.</exception>
		public Task<User> ReadAsync(
			string target,
			CancellationToken cancellationToken)
		{
			// The target is ignored: every target gets the same credential, or the same failure
			// when none was supplied.
			if (_credential == null)
			{
				throw new LeaException(ServerLicenseStatus.InvalidCredentials);
			}

			return Task.FromResult(new User
			{
				Password = _credential.Password.ToProtectedByteArray().FromProtectedByteArray(),
				UserName = _credential.UserName
			});
		}

		/// <summary>
		/// Writes the authentication asynchronously.
		/// </summary>
		/// <param name="target">The target.</param>
		/// <param name="user">The user.</param>
		/// <param name="cancellationToken">The task cancellation token.</param>
		/// <returns>A <see cref="Task"/> representing the asynchronous operation.</returns>
		public Task WriteAsync(
			string target,
			User user,
			CancellationToken cancellationToken)
		{
			// Credentials come only from the constructor, so any write from the library throws.
			throw new System.NotSupportedException();
		}
	}
}
