namespace SYVIRIO.Controllers.Wmi
{
    /// <summary>
    /// The site-server rights that publishing needs, asked of an account.
    /// </summary>
    public static class SccmAccountExtensions
    {
        /// <summary>
        /// Whether the account has the site's Full Administrator role and the security scope of all objects.
        /// </summary>
        public static bool DoesAccountHaveCorrectRoleAndScope(this string account, ISccmSettingsCommands sccmCommands)
        {
            long? adminId = sccmCommands.FindAccountId(account);
            return adminId.HasValue
                && sccmCommands.HasSecurityScopeOfAll(adminId.Value)
                && sccmCommands.HasSpecifiedRole(adminId.Value, sccmCommands.FindCulturedFullAdministratorRole());
        }
    }
}
