using MELRERO.Core.Win32;
using SYVIRIO.Branding;
using SYVIRIO.Controllers.Properties;
using System;
using System.IO;
using System.Security.Principal;

namespace SYVIRIO.Controllers.Settings
{
    /// <summary>
    /// Storage class for the current user.
    /// </summary>
    internal sealed class ProfileStorage
    {
        private readonly string _userDataFolder;
        private readonly string _userName;

        private ProfileStorage(string userFolder, string userName)
        {
            _userDataFolder = userFolder;
            _userName = userName;
        }

        /// <summary>
        /// Qualified name for the current user.
        /// </summary>
        internal string QualifiedUserName
        {
            get { return _userName; }
        }

        /// <summary>
        /// The local folder where settings files for this user are stored.
        /// </summary>
        internal string UserDataFolder
        {
            get { return _userDataFolder; }
        }

        /// <summary>
        /// Creates the instance.
        /// </summary>
        /// <param name="userSid">The SID for the user whose storage to map.</param>
        /// <returns>Instance of <see cref="ProfileStorage"/>.</returns>
        internal static ProfileStorage Create(SecurityIdentifier userSid)
        {
            // The folder is looked up by SID so the path names that user's profile, not the
            // profile of the account running the process.
            string userFolder = GetFolder(userSid.ToString());
            // Translate throws when the SID cannot be mapped to an account name.
            string qualifiedUserName = FormatAccountName(userSid.Translate(typeof(NTAccount)).Value);
            return new ProfileStorage(userFolder, qualifiedUserName);
        }

        /// <summary>
        /// Account names are stored in one canonical format, so different spellings of the same
        /// account map to the same user.
        /// </summary>
        internal static string FormatAccountName(string accountName) => WindowsAccount.Parse(accountName).FormatAccountName(AccountFormat.Canonical);

        /// <summary>
        /// Gets the current user profile storage folder.
        /// </summary>
        /// <returns>Full path to the folder where current user's settings should be stored.</returns>
        internal static string GetFolder(string onBehalfOfSid)
        {
            string profileFolder;

            // A null or empty SID means the profile of the account running this process.
            if (string.IsNullOrEmpty(onBehalfOfSid))
            {
                profileFolder = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            }
            else
            {
                // Work around issue with account settings being saved under SYSTEM account profile on real X64. (9137)
                profileFolder = AccountSetup.GetProfileFolder(onBehalfOfSid);
            }

            // The path is never built on an empty base: a missing profile folder raises an
            // IOException instead.
            if (string.IsNullOrEmpty(profileFolder))
            {
                throw new IOException(Resources.RegistryKeyNotFound);
            }

            return Path.Combine(profileFolder, Branded.CompanyFolderName, Branded.ProductFolderName);
        }

        /// <summary>
        /// Tries to create the instance.
        /// </summary>
        /// <returns>Instance of <see cref="ProfileStorage"/>.</returns>
        internal static ProfileStorage TryCreate()
        {
            string folderPath = GetFolder(null);

            try
            {
                // Failure to create the folder is only logged, so the returned instance may point
                // at a folder that does not exist.
                Directory.CreateDirectory(folderPath);
            }
            catch (Exception error) when (error is UnauthorizedAccessException || error is IOException)
            {
                Logging.WriteLog(Resources.FailedToCreateProfileStorageFolder_1, folderPath);
                Logging.WriteLog(error);
            }

            string qualifiedUserName = GetProfileUserName();

            return new ProfileStorage(folderPath, qualifiedUserName);
        }

        private static string GetProfileUserName()
        {
            // The identity holds a Windows token handle, which the using block releases once the
            // name is read.
            using (WindowsIdentity principal = WindowsIdentity.GetCurrent())
            {
                // Mono names the current user without a domain: that of this machine is meant.
                return FormatAccountName(principal.Name.IndexOf('\\') < 0 ? Environment.UserDomainName + "\\" + principal.Name : principal.Name);
            }
        }
    }
}
