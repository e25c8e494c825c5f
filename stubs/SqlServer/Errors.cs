// Stand-in for SQL Server under EF6: the server's errors as SqlException with SQL Server's numbers, which callers
// tell apart by Number (208 for a table that does not exist). SqlException has no public constructor, so it is
// made the way the client makes it, through its internal factory.
using System;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace SqlServer.StandIn
{
    internal static class Errors
    {
        internal static SqlException InvalidObject(string name) => Sql(208, 16, "Invalid object name '{0}'.", name);

        internal static SqlException InvalidColumn(string name) => Sql(207, 16, "Invalid column name '{0}'.", name);

        internal static SqlException Syntax(string near) => Sql(102, 15, "Incorrect syntax near '{0}'.", near);

        internal static SqlException Sql(int number, byte errorClass, string format, params object[] args)
        {
            string message = string.Format(CultureInfo.InvariantCulture, format, args);
            const BindingFlags any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            // The client's own constructor of an error: (number, state, class, server, message, procedure, line, ...).
            ConstructorInfo constructor = typeof(SqlError).GetConstructors(any)
                .Where(c => c.GetParameters().Length >= 7 && c.GetParameters()[0].ParameterType == typeof(int))
                .OrderBy(c => c.GetParameters().Length).First();
            object[] values = constructor.GetParameters()
                .Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
            values[0] = number;
            values[1] = (byte)1;
            values[2] = errorClass;
            values[3] = StandInConnection.ServerName;
            values[4] = message;
            values[5] = string.Empty;
            values[6] = 1;
            var error = (SqlError)constructor.Invoke(values);
            var errors = (SqlErrorCollection)Activator.CreateInstance(typeof(SqlErrorCollection), true);
            typeof(SqlErrorCollection).GetMethod("Add", any).Invoke(errors, new object[] { error });
            MethodInfo create = typeof(SqlException).GetMethod("CreateException", any, null, new[] { typeof(SqlErrorCollection), typeof(string) }, null);
            return (SqlException)create.Invoke(null, new object[] { errors, "11.00.0000" });
        }
    }
}
