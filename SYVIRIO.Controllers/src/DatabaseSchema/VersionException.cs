/*
 * Raised when a shared-database table's stored version differs from the one this program's
 * repository expects; the three-argument constructor builds the message from a resource string,
 * and VersionNotFoundException derives from it.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace SYVIRIO.Controllers.DatabaseSchema
{
    /// <summary>
    /// A table of the shared database has another version than this program's.
    /// </summary>
    [Serializable]
    public class VersionException : Exception
    {
        public VersionException()
        {
        }

        public VersionException(string message) : base(message)
        {
        }

        public VersionException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Fills the resource message with the table name, then this program's expected version,
        /// then the database's version.
        /// </summary>
        public VersionException(string table, int expectedVersion, int databaseVersion)
            : base(string.Format(CultureInfo.CurrentCulture, Properties.Resources.TableVersionMismatch_3, table, expectedVersion, databaseVersion))
        {
        }

        protected VersionException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
