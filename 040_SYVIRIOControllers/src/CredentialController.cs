using System;
using MELRERO.Core.Security;

namespace SYVIRIO.Controllers
{
	/// <summary>
	/// Saves named credentials (the proxy's, the licence service's) in the user's key data: the
	/// user name as it is, the password protected for the user (<see cref="SecureData"/>). A
	/// user's security identifier reads and writes that user's data instead of the current user's.
	/// </summary>
	public static class CredentialController
	{
		public static void ClearSavedCredential(string name, string onBehalfOf)
		{
			KeyData.Set(onBehalfOf, name + "UserName", null);
			KeyData.Set(onBehalfOf, name + "Password", null);
		}

		public static void SaveCredential(string name, string onBehalfOf, Credential credential)
		{
			KeyData.Set(onBehalfOf, name + "UserName", credential.UserName);
			KeyData.Set(onBehalfOf, name + "Password", credential.Password == null ? null : Convert.ToBase64String(credential.Password.ToProtectedByteArray()));
		}

		/// <summary>
		/// False when no user name is saved under the name.
		/// </summary>
		public static bool TryLoadCredential(string name, string onBehalfOf, out Credential credential)
		{
			string userName = KeyData.Get(onBehalfOf, name + "UserName");
			string password = KeyData.Get(onBehalfOf, name + "Password");
			credential = string.IsNullOrEmpty(userName)
				? null
				: new Credential(userName, string.IsNullOrEmpty(password) ? null : SecureData.FromProtectedByteArray(Convert.FromBase64String(password)));
			return credential != null;
		}
	}
}
