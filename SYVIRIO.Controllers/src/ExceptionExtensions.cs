using System;
using System.Data;

using MELRERO.Core;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.SmartFilter;

namespace SYVIRIO.Controllers
{
    /// <summary>
    /// Defines the extension methods for the <see cref="Exception"/> objects.
    /// </summary>
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Determines whether the exception is recoverable or not.
        /// </summary>
        /// <remarks>
        /// Critical exceptions cannot be recovered from.
        /// </remarks>
        public static bool IsRecoverable(this Exception ex)
        {
            // Critical exceptions are never treated as recoverable, even when one of the types
            // below matches.
            if (ex.IsCritical())
            {
                return false;
            }

            // Only these exception types are recoverable; anything else should be left to
            // propagate.
            return ex is DatabaseFrameworkException ||
                   ex is DataException ||
                   ex is ConfigurationOptionsException ||
                   ex is UserPrincipalException ||
                   ex is SmartFilterException ||
                   ex is VersionException ||
                   ex is ArgumentException ||
                   ex is OperationCanceledException;
        }

        public static void WriteLog(this Exception ex) => Logging.WriteLog(ex);
    }
}
