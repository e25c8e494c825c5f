using MELRERO.Core;
using MELRERO.Core.Configuration;
using MELRERO.Data.Properties;
using System;
using System.Configuration;
using System.Globalization;
using System.Security.Principal;
using System.Security.Cryptography;
using System.Text;

namespace MELRERO.Data.Configuration
{
	/// <summary>
	/// Provides access to the database configuration settings.
	/// </summary>
	public static class DatabaseConfiguration
	{
		/// <summary>
		/// Values starting with this prefix are Base64 DPAPI blobs; any other value is treated as a
		/// plain-text connection string.
		/// </summary>
		private const string EncryptionMarker = "DPAPI:";

		private static readonly SecurityIdentifier _localSystemSid = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);
		private static readonly SecurityIdentifier _serviceSid = new SecurityIdentifier(WellKnownSidType.ServiceSid, null);
		/// <summary>
		/// The fields are not readonly because SetConfiguration replaces them all after saving. The
		/// connection string Lazies read _section when first evaluated, so they must be rebuilt
		/// together with it.
		/// </summary>
		private static Lazy<STDataSection> _section = new Lazy<STDataSection>(() => InitializeSection(false));
		private static Lazy<string> _serviceConnectionString = new Lazy<string>(() => UnProtectConnectionString(_section.Value.ServiceConnection));
		private static Lazy<string> _userConnectionString = new Lazy<string>(() => UnProtectConnectionString(_section.Value.UserConnection));

		/// <summary>
		/// Gets the bulk copy timeout.
		/// </summary>
		public static TimeSpan BulkCopyTimeout
		{
			// Bulk copies get ten times the command timeout; the default of 60 seconds gives 600
			// seconds.
			get { return TimeSpan.FromSeconds(_section.Value.CommandTimeout * 10); }
		}

		/// <summary>
		/// Gets the command timeout.
		/// </summary>
		public static TimeSpan CommandTimeout
		{
			get { return TimeSpan.FromSeconds(_section.Value.CommandTimeout); }
		}

		/// <summary>
		/// Gets the database connection string for the current identity.
		/// </summary>
		public static string ConnectionString
		{
			get { return GetUserIdentityConnection(); }
		}

		/// <summary>
		/// Gets a value indicating whether the connection strings are protected.
		/// </summary>
		public static bool IsProtected
		{
			get { return IsProtectedConnectionValue(_section.Value.UserConnection); }
		}

		/// <summary>
		/// Gets the "service" database connection string.
		/// </summary>
		public static string ServiceConnection
		{
			get { return _serviceConnectionString.Value; }
		}

		/// <summary>
		/// Gets the "user" database connection string.
		/// </summary>
		public static string UserConnection
		{
			get { return _userConnectionString.Value; }
		}

		/// <summary>
		/// Sets the configuration settings for database interaction.
		/// </summary>
		/// <param name="commandTimeout">The command timeout.</param>
		/// <param name="userConnectionString">The "user" database connection string.</param>
		/// <param name="serviceConnectionString">The "service" database connection string.</param>
		public static void SetConfiguration(TimeSpan commandTimeout, string userConnectionString, string serviceConnectionString)
		{
			Argument.Nonnegative(commandTimeout, "commandTimeout");
			Argument.NotNullOrEmpty(userConnectionString, "userConnectionString");
			Argument.NotNullOrEmpty(serviceConnectionString, "serviceConnectionString");

			var section = STConfigurationManager.GetSection<STDataSection>(ConfigurationUserLevel.None, "st/st.data");

			if (section == null)
				throw new InvalidOperationException(Resources.STDataSectionNotDefined);

			// Fractional seconds are dropped; 90.9 seconds is stored as 90.
			section.CommandTimeout = (int)commandTimeout.TotalSeconds;
			section.UserConnection = GetProtectedConnectionString(userConnectionString);
			section.ServiceConnection = GetProtectedConnectionString(serviceConnectionString);
			section.SectionInformation.ForceSave = true;

			STConfigurationManager.SaveConfiguration();

			// Refresh is true so the newly saved file is read rather than the cached section; the
			// existing Lazies would otherwise keep returning the old values.
			_section = new Lazy<STDataSection>(() => InitializeSection(true));
			_serviceConnectionString = new Lazy<string>(() => UnProtectConnectionString(_section.Value.ServiceConnection));
			_userConnectionString = new Lazy<string>(() => UnProtectConnectionString(_section.Value.UserConnection));
		}


		private static string GetProtectedConnectionString(string connectionString)
		{
			// Encrypt the data using DataProtectionScope.LocalMachine. The result can be 
			// decrypted on any process running on the current computer, including processes
			// not running under the current user account but not on any other computers.

			var plainTextBytes = Encoding.Unicode.GetBytes(connectionString);
			var protectdData = ProtectedData.Protect(plainTextBytes, null, DataProtectionScope.LocalMachine);

			return string.Format(CultureInfo.InvariantCulture, "{0}{1}", EncryptionMarker,
				Convert.ToBase64String(protectdData));
		}

		#region Private Methods

		private static string GetUserIdentityConnection()
		{
			using(var identity = WindowsIdentity.GetCurrent())
			{
				// Local System, or any process with the Service group SID, gets the service
				// connection; every other identity gets the user connection.
				if(identity.User == _localSystemSid || identity.Groups.Contains(_serviceSid))// if we're running under 'Local System' or 'Service Account' logins.
					return ServiceConnection;
				else
					return UserConnection;// assume the user is either at the console or via rds.
			}
		}

		private static STDataSection InitializeSection(bool refresh)
		{
			try
			{
				if (refresh)
				{
					ConfigurationManager.RefreshSection("st/st.data");// do not use 'STConfigurationManager.RefreshSection' because it's state has not changed.
				}

				// A missing section yields default values instead of null, so callers always get
				// an object.
				return ((STDataSection) ConfigurationManager.GetSection("st/st.data")) ?? new STDataSection();
			}
			catch (ConfigurationException ex)
			{
				Trace.Out().Error(ex, "Unable to open the configuration file.");
				throw;
			}
		}

		private static bool IsProtectedConnectionValue(string protectedConnectionString)
		{
			return !string.IsNullOrEmpty(protectedConnectionString) && protectedConnectionString.StartsWith(EncryptionMarker, StringComparison.Ordinal);
		}

		/// <summary>
		/// Unprotects the connection string.
		/// </summary>
		/// <param name="protectedConnectionString">The encrypted connection string.</param>
		/// <returns>The plain text connection string.</returns>
		private static string UnProtectConnectionString(string protectedConnectionString)
		{
			if (!IsProtectedConnectionValue(protectedConnectionString))// No need for unprotection if data is unprotected (plain text).
				return protectedConnectionString;

			// A value with the prefix but invalid Base64 throws FormatException, which the catch
			// below does not handle.
			var protectedData = Convert.FromBase64String(protectedConnectionString.Substring(EncryptionMarker.Length));

			try
			{
				var plainTextBytes = ProtectedData.Unprotect(protectedData, null, DataProtectionScope.LocalMachine);
				return Encoding.Unicode.GetString(plainTextBytes);
			}
			catch (CryptographicException ex)
			{
				Trace.Out().Error(ex, "The encrypted data is invalid.");
				// A failed decryption, such as a blob protected on another machine under
				// LocalMachine scope, returns an empty string rather than throwing.
				return string.Empty;
			}
		}

		#endregion
	}
}
