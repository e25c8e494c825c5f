namespace MELRERO.Core.Net
{
	using System;
	using System.Net;
	using MELRERO.Core.Security;
	using MELRERO.Core.Win32;

	/// <summary>
	/// Provides a credential container for the credentials which should be used when accessing a proxy.
	/// </summary>
	/// <remarks>
	/// <para>If custom credentials are used, a <see cref="System.Net.WebProxy"/> must be created and the
	/// <see cref="WebProxy.Credentials"/> property must be set. It is also necessary to set the
	/// <see cref="WebProxy.UseDefaultCredentials"/> to false, in order to make .NET use the specified credentials. Otherwise .NET will
	/// always default back to using the Windows logged on user.</para>
	/// <para>An easy way to set this up for both HTTP and all other protocols is to create
	/// a <see cref="WebProxy"/>, set its <c>DefaultWebProxy</c> property like this:
	/// <code lang="cs">
	/// <![CDATA[
	/// WebProxy proxy = new WebProxy(sourceproxy.Contact);
	/// proxy.UseDefaultCredentials = false;
	/// proxy.Credentials = new ProxyCredentials(sourcecredentials);
	/// WebRequest.DefaultWebProxy = proxy;
	/// ]]>
	/// </code>
	/// </para>
	/// <para>Another and simpler approach to setting global credentials are:
	/// <code lang="cs">
	/// <![CDATA[
	/// ProxyCredentials.InitGlobalProxy(sourcecredentials);
	/// ]]>
	/// </code>
	/// </para>
	/// </remarks>
	public sealed class ProxyCredentials : ICredentials
	{
		/// <summary>
		/// An empty <see cref="ProxyCredentials"/> instance.
		/// </summary>
		public static readonly ProxyCredentials Empty = new ProxyCredentials(null);

		private static readonly object _defaultProxyCredsLock = new object();
		private readonly Credential _credential;
		/// <summary>
		/// These are static and shared by every instance; the last InitGlobalProxy call sets them.
		/// </summary>
		private static NetworkCredential _networkCredentialCracked;
		private static NetworkCredential _networkCredentialUncracked;

		/// <summary>
		/// Initializes a new instance of the <see cref="ProxyCredentials"/> class.
		/// </summary>
		/// <param name="credential">A <see cref="Credential"/> instance.</param>
		public ProxyCredentials(Credential credential)
		{
			_credential = credential;
		}

		/// <summary>
		/// Gets the <see cref="Credential"/>.
		/// </summary>
		public Credential ProxyCredential
		{
			get { return _credential; }
		}

		/// <summary>
		/// Initializes the .NET runtime's WebRequest proxy credentials.
		/// </summary>
		/// <param name="proxyCredentials">The credentials to use.</param>
		public static void InitGlobalProxy(ProxyCredentials proxyCredentials)
		{
			if (proxyCredentials != null)
			{
				proxyCredentials.InitGlobalProxy();
			}
			else
			{
				lock (_defaultProxyCredsLock)
				{
					Trace.Out().Verbose("Not using credentials.");
					WebRequest.DefaultWebProxy.Credentials = null;
				}
			}
		}

		/// <summary>
		/// Check if the object is an empty object or not.
		/// </summary>
		/// <returns>True if the object is empty, otherwise false.</returns>
		public bool IsEmpty()
		{
			// Check if credential instance is empty.
			if (this._credential == null || string.IsNullOrEmpty(this._credential.UserName))
			{
				return true;
			}

			// Alternatively check if the object is the empty object.
			return Empty == this;
		}

		/// <summary>
		/// Check if the object is an empty object or not.
		/// </summary>
		/// <returns>True if the object is empty, otherwise false.</returns>
		public static bool IsNullOrEmpty(ProxyCredentials proxyCredentials)
		{
			// Check if specified is null, or credential instance is empty.
			return proxyCredentials == null || Empty == proxyCredentials || proxyCredentials.IsEmpty();
		}

		/// <summary>
		/// Converts to a <see cref="NetworkCredential"/> using the domain/password instance.
		/// </summary>
		/// <remarks>This method tries to determine the correct domain/username objects and returns an object that
		/// provides the right domain/username split.</remarks>
		public NetworkCredential ToCrackedCredentials()
		{
			// Check if credential instance is empty.
			if (_credential == null)
			{
				return new NetworkCredential();
			}

			// This is the only path that splits the domain out of the user name; everything else
			// passes the user name through whole.
			if (WindowsAccount.IsValidAccountFormat(_credential.UserName))
			{
				// Parse the user.
				WindowsAccount windowsAccount = WindowsAccount.Parse(_credential.UserName);
				using (var securePassword = _credential.Password.FromSecureData())
				{
					return new NetworkCredential(windowsAccount.UserName, securePassword, windowsAccount.Domain);
				}
			}

			// If we have a username without domain, the domain must go into the username,
			// or using .NET will lead to false interpretation of it. If we have no domain,
			// it is okay, as long as we set the domain to string.Empty.
			return this.ToUncrackedCredentials();
		}

		/// <summary>
		/// Converts to a <see cref="NetworkCredential"/> using the username and domain instance.
		/// </summary>
		/// <remarks>This method do not try to find out the correct domain/username objects.</remarks>
		public NetworkCredential ToUncrackedCredentials()
		{
			// Check if credential instance is empty.
			if (_credential == null)
			{
				return new NetworkCredential();
			}

			using (var securePassword = _credential.Password.FromSecureData())
			{
				return new NetworkCredential(_credential.UserName, securePassword);
			}
		}

		#region ICredentials Members
		/// <summary>
		/// Gets the credentials through a specified authentication type.
		/// </summary>
		/// <param name="uri">The <see cref="Uri"/> to be authenticated.</param>
		/// <param name="authType">The authentication type that should authenticate the uri.</param>
		/// <returns>A <see cref="System.Net.NetworkCredential"/> instance containing the credentials to be used with the authentication protocol.</returns>
		public NetworkCredential GetCredential(Uri uri, string authType)
		{
			if (authType == null)
			{
				throw new ArgumentNullException(nameof(authType));
			}

			// NTLM-family schemes get a separate user and domain, and every other scheme gets the
			// full user name as given.
			switch (authType.ToUpperInvariant())
			{
				case "NEGOTIATE":
				case "NTLM":
				case "KERBEROS":
					Trace.Out().Verbose("NEGOTIATE, NTLM, KERBEROS - return cracked credentials.");
					return this.ToCrackedCredentials();
				default:
					Trace.Out().Verbose("{0} - return un-cracked credentials.", authType);
					return this.ToUncrackedCredentials();
			}
		}
		#endregion

		private void CreateNetworkCredentialCracked()
		{
			_networkCredentialCracked = this.ToCrackedCredentials();
		}

		private void CreateNetworkCredentialUncracked()
		{
			_networkCredentialUncracked = this.ToUncrackedCredentials();
		}

		private void InitGlobalProxy()
		{
			lock (_defaultProxyCredsLock)
			{
				// Using empty proxy credentials or null means to use
				// the current windows logon (default network credential).
				if (this.IsEmpty())
				{
					Trace.Out().Verbose("Using default network credentials.");
					WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultNetworkCredentials;
				}
				else
				{
					Trace.Out().Verbose("Using specific credentials.");
					// Both cached credentials are built before the proxy is given this instance.
					this.CreateNetworkCredentialUncracked();
					this.CreateNetworkCredentialCracked();
					WebRequest.DefaultWebProxy.Credentials = this;
				}
			}
		}
	}
}
