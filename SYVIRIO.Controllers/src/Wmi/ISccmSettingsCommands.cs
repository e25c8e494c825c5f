using SYVIRIO.Controllers.Emails;

namespace SYVIRIO.Controllers.Wmi
{
    /// <summary>
    /// Account and role queries used for permission checks.
    /// </summary>
    public interface ISccmSettingsCommands
    {
        /// <summary>
        /// Returns null when the account is not found.
        /// </summary>
        long? FindAccountId(string account);
       
        /// <summary>
        /// Returns the role name in the console's culture, so it can be passed to HasSpecifiedRole.
        /// </summary>
        string FindCulturedFullAdministratorRole();

        EmailSettings FindEmailSettings();

        bool HasSecurityScopeOfAll(long adminId);

        /// <summary>
        /// Determines if the user has the specified role
        /// </summary>
        /// <param name="adminId">An SCCM administrative account</param>
        /// <param name="desiredRole">A cultured administrative role</param>
        /// <returns>True if the account has the specified role, otherwise false</returns>
        bool HasSpecifiedRole(long adminId, string desiredRole);
    }
}
