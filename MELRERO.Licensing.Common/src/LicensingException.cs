/*
 * Exception that carries an ErrorNumber beside the message; constructors without an error number
 * use ErrorNumber.Unknown. GetObjectData stores the number as an integer under "_errorNumber", and
 * the deserialization constructor reads it back under the same name, so the two names must stay
 * equal. ToString adds the number to the base text through a resource format.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using MELRERO.Licensing.Common.Properties;


namespace MELRERO.Licensing.Common
{
    [Serializable]
    [SuppressMessage("Globalization", "CA1305:Specify IFormatProvider", Justification = "This method should not be localized")]
    public sealed class LicensingException : Exception
    {
        readonly ErrorNumber _errorNumber;


        public LicensingException()
            : base(ErrorNumber.Unknown.ToString())
        {
            _errorNumber = ErrorNumber.Unknown;
        }

        public LicensingException(string message)
            : base(message)
        {
            _errorNumber = ErrorNumber.Unknown;
        }

        public LicensingException(ErrorNumber error, string message)
            : base(message)
        {
            _errorNumber = error;
        }

        public LicensingException(string message, Exception inner)
            : base(message, inner)
        {
            _errorNumber = ErrorNumber.Unknown;
        }

        public LicensingException(ErrorNumber error, string message, Exception inner)
            : base(message, inner)
        {
            _errorNumber = error;
        }


        // Supports deserialization.
        LicensingException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _errorNumber = (ErrorNumber) info.GetInt32("_errorNumber");
        }


        /// <summary>
        /// Gets the error number associated with this exception.
        /// </summary>
        /// <value>A <see cref="ErrorNumber"/> object.</value>
        public ErrorNumber ErrorNumber
        {
            get
            {
                return _errorNumber;
            }
        }


        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // An int is stored; the deserialization constructor casts it back, and a number with
            // no named member still casts without error.
            info.AddValue("_errorNumber", (int)_errorNumber);
        }

        public override string ToString()
        {
            // The format receives the full base text (type, message, inner exception and stack
            // trace) as argument 0 and the error number as argument 1.
            return string.Format(
                CultureInfo.CurrentCulture,
                Resources.LicensingExceptionFormat_2,
                base.ToString(),
                _errorNumber);
        }
    }
}
