/*
 * Pairs a database SID's bytes with a user name; SqlRoles checks roles by the SID and grants them
 * by the name.
 */
namespace SYVIRIO.DataMigrationTool
{
    internal sealed class SqlPrincipal
    {
        private readonly byte[] _sqlSid;
        private readonly string _userName;

        internal SqlPrincipal(byte[] sid, string userName)
        {
            _sqlSid = sid;
            _userName = userName;
        }

        internal byte[] SqlSid => _sqlSid;

        internal string UserName => _userName;
    }
}
