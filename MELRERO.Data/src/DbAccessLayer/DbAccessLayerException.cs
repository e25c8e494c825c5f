using System;
using System.Runtime.Serialization;
using System.Text;
using System.Globalization;
using System.Data.SqlClient;

namespace MELRERO.Data.DbAccessLayer
{
    /// <summary>
    /// Defines a type of exception class for errors occurring during Database operations.
    /// </summary>
    [Serializable]
    public class DbAccessLayerException : MELRERO.Core.STBaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DbAccessLayerException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">
        /// The message that describes the error.
        /// </param>
        public DbAccessLayerException(string message)
            : base(message, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DbAccessLayerException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">
        /// The error message that explains the reason for the exception.
        /// </param>
        /// <param name="innerException">
        /// The exception that occurred which was a cause of the current exception.
        /// </param>
        public DbAccessLayerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        /// <param name="info">Serialization information.</param>
        /// <param name="context">Streaming context.</param>
        protected DbAccessLayerException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Creates and returns a string representation of the current exception.
        /// </summary>
        /// <returns>
        /// A string representation of the current exception.
        /// </returns>
        public override string ToString()
        {
            // Detailed formatting applies only when the wrapped cause is a SqlException;
            // everything else uses the base format.
            var sqlEx = WrappedException as SqlException;
            if (sqlEx == null) return base.ToString();

            var sb = new StringBuilder(GetType().Name);
            sb.AppendFormat(CultureInfo.InvariantCulture, ": {0}", Message);

            // Every SqlError in the collection is listed, not just the first, since one batch can
            // raise several.
            foreach (SqlError error in sqlEx.Errors)
            {
                sb.AppendLine();
                sb.AppendFormat(CultureInfo.InvariantCulture,
                    "SqlError message: '{0}', source: '{1}', server: '{2}', number: {3}, state: {4}," +
                    " procedure: '{5}', line number: {6}.",
                    error.Message, error.Source, error.Server, error.Number, error.State, error.Procedure,
                    error.LineNumber);
            }
            sb.AppendLine();
            // The own stack trace is appended because this format replaces the base text that
            // would contain it.
            sb.AppendLine(StackTrace);

            return sb.ToString();
        }

        /// <summary>
        /// Checks whether the wrapped exception is a SQL Cancel error.
        /// </summary>
        /// <returns>True if the wrapped exception is a SQL Cancel error.</returns>
        internal bool IsCancelledExceptionState()
        {
            var sqlEx = WrappedException as SqlException;
            // Error number 0 with severity 11 is the shape SqlClient gives to an operation
            // cancelled by request.
            return sqlEx != null && (sqlEx.Number == 0 && sqlEx.Class == 11);
        }
    }
}
