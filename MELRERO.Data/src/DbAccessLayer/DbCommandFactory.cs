/*
 * Creates SqlCommand objects whose CommandTimeout comes from DatabaseConfiguration. One overload
 * takes only the command text, the other also binds a connection. Any failure disposes the partly
 * built command before rethrowing.
 */
using System.Data.SqlClient;
using MELRERO.Data.Configuration;

namespace MELRERO.Data.DbAccessLayer
{
    public static class DbCommandFactory
    {
        public static SqlCommand Create(string cmdText)
        {
            SqlCommand cmd = null;

            try
            {
                cmd = new SqlCommand(cmdText);
                // The cast drops fractional seconds, so a 30.9-second TimeSpan gives 30; a
                // negative result makes the setter throw, and the catch below disposes the
                // command.
                cmd.CommandTimeout = (int)DatabaseConfiguration.CommandTimeout.TotalSeconds;
            }
            catch (System.Exception)
            {
                if (cmd != null) cmd.Dispose();
                throw;
            }

            return cmd;
        }

        public static SqlCommand Create(string cmdText, SqlConnection connection)
        {
            SqlCommand cmd = null;

            try
            {
                cmd = new SqlCommand(cmdText, connection);
                cmd.CommandTimeout = (int)DatabaseConfiguration.CommandTimeout.TotalSeconds;
            }
            catch (System.Exception)
            {
                if (cmd != null) cmd.Dispose();
                throw;
            }

            return cmd;
        }
    }
}
