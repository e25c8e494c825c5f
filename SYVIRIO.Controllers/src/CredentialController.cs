using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using MELRERO.Core.Security;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// Keeps saved credentials by target name in the product folder of a user's profile (the current user's when
    /// <c>onBehalfOf</c> is null, else the profile of the account with that SID); the password is kept encrypted for
    /// this machine, so the run-as service can save it for another account.
    /// </summary>
    public static class CredentialController
    {
        public static void ClearSavedCredential(string target, string onBehalfOf)
        {
            string path = GetPath(target, onBehalfOf);
            if (File.Exists(path))
                File.Delete(path);
        }

        public static void SaveCredential(string target, string onBehalfOf, Credential credential)
        {
            MELRERO.Core.Argument.NotNull(credential, nameof(credential));

            string path = GetPath(target, onBehalfOf);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (ZeroMemoryByteArray password = credential.Password.Unprotect())
            {
                byte[] protectedPassword = ProtectedData.Protect(password.Value, null, DataProtectionScope.LocalMachine);
                File.WriteAllLines(path, new[] { credential.UserName, Convert.ToBase64String(protectedPassword) }, Encoding.UTF8);
            }
        }

        public static bool TryLoadCredential(string target, string onBehalfOf, out Credential credential)
        {
            credential = null;
            string path = GetPath(target, onBehalfOf);
            if (!File.Exists(path))
                return false;

            try
            {
                string[] lines = File.ReadAllLines(path, Encoding.UTF8);
                byte[] password = ProtectedData.Unprotect(Convert.FromBase64String(lines[1]), null, DataProtectionScope.LocalMachine);
                credential = new Credential(lines[0], SecureData.FromByteArray(password));
                return true;
            }
            catch (Exception exception) when (exception is IOException || exception is CryptographicException || exception is FormatException || exception is IndexOutOfRangeException || exception is ArgumentException)
            {
                Logging.WriteLog(exception);
                return false;
            }
        }

        private static string GetPath(string target, string onBehalfOf)
        {
            MELRERO.Core.Argument.NotNullOrEmpty(target, nameof(target));
            return Path.Combine(ProfileStorage.GetFolder(onBehalfOf), target + ".credential");
        }
    }
}
