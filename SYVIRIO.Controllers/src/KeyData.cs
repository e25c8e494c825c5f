using Microsoft.Win32;
using SYVIRIO.Branding;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// Small per-user values kept in the user's registry hive: the current user's, or that of the
    /// user whose security identifier is given when running on their behalf.
    /// </summary>
    internal static class KeyData
    {
        private static readonly string ProductKey = $@"Software\{Branded.CompanyFolderName}\{Branded.ProductFolderName}";

        internal static string Get(string runAsSid, string valueName)
        {
            using (RegistryKey key = OpenUserHive(runAsSid).OpenSubKey(ProductKey))
            {
                return key?.GetValue(valueName) as string;
            }
        }

        internal static void Set(string runAsSid, string valueName, string value)
        {
            using (RegistryKey key = OpenUserHive(runAsSid).CreateSubKey(ProductKey))
            {
                key.SetValue(valueName, value ?? string.Empty, RegistryValueKind.String);
            }
        }

        private static RegistryKey OpenUserHive(string runAsSid) =>
            string.IsNullOrEmpty(runAsSid) ? Registry.CurrentUser : Registry.Users.OpenSubKey(runAsSid, true);
    }
}
