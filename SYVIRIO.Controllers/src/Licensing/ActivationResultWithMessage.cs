/*
 * An immutable result of an activation attempt: a message, an ErrorNumber and a
 * LicensingConnectionError. Success carries no message and error number 0. The two CreateError
 * overloads turn a connection exception or a licensing exception into a result a user can read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MELRERO.Core;
using MELRERO.Licensing.Common;
using SYVIRIO.Controllers.Properties;

namespace SYVIRIO.Controllers.Licensing {
    public sealed class ActivationResultWithMessage {
        private readonly LicensingConnectionError _connectionError;
        private readonly string _errorMessage;
        private readonly ErrorNumber _errorNumber;

        public ActivationResultWithMessage(
            string errorMessage,
            ErrorNumber errorNumber,
            LicensingConnectionError connectionError
        ) {
            _errorMessage = errorMessage;
            _errorNumber = errorNumber;
            _connectionError = connectionError;
        }

        public LicensingConnectionError ConnectionError => _connectionError;
        public string ErrorMessage => _errorMessage;
        public ErrorNumber ErrorNumber => _errorNumber;

        /// <exception cref="ArgumentNullException"><paramref name="ex"/> is null.</exception>
        public static ActivationResultWithMessage CreateError(MELRERO.Licensing.Common.ConnectionException ex) {
            Argument.NotNull(ex, nameof(ex));
            // A connection exception always maps to error number -1 and Unknown, and keeps the
            // exception's own message.
            return new ActivationResultWithMessage(ex.Message, (ErrorNumber)(-1), LicensingConnectionError.Unknown);
        }

        /// <exception cref="ArgumentNullException"><paramref name="activationKeys"/> is null.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="ex"/> is null.</exception>
        public static ActivationResultWithMessage CreateError(
            LicensingException ex,
            IReadOnlyCollection<string> activationKeys
        ) {
            Argument.NotNull(ex, nameof(ex));
            Argument.NotNull(activationKeys, nameof(activationKeys));

            // An ErrorNumber of -1 selects the branch that looks at the inner exception. Any other
            // number is treated as a numbered server error further down.
            if (ex.ErrorNumber == (ErrorNumber)(-1)) {
                // The timeout and unauthorized-access cases use the localized text for that
                // connection error. If that text is null, they fall back to the exception message.
                if ((ex.InnerException as TimeoutException) != null) {
                    return new ActivationResultWithMessage(
                        LicensingConnectionError.ConnectionTimeout.ToLocalizedString() ?? ex.Message,
                        ex.ErrorNumber,
                        LicensingConnectionError.ConnectionTimeout);
                }

                if (ex.InnerException as UnauthorizedAccessException != null) {
                    return new ActivationResultWithMessage(
                        LicensingConnectionError.UnauthorizedAccess.ToLocalizedString() ?? ex.Message,
                        ex.ErrorNumber,
                        LicensingConnectionError.UnauthorizedAccess);
                }

                // This branch joins the outer and inner messages with a space. With no inner
                // exception the second argument is null and formats as empty, so "Failed" becomes
                // "Failed " with a trailing space.
                return new ActivationResultWithMessage(
                    string.Format(CultureInfo.CurrentCulture, "{0} {1}", ex.Message, ex.InnerException?.Message),
                    ex.ErrorNumber,
                    LicensingConnectionError.Unknown);
            }

            // The error number is put into the localized server-error template.
            string prefix = string.Format(CultureInfo.CurrentCulture, Resources.ActivationServerError_1, ex.ErrorNumber);

            // With keys {"A","B"} the message becomes "prefix (A | B)". With an empty collection
            // it is the prefix alone. The connection error is None here.
            return new ActivationResultWithMessage(
                activationKeys.Count == 0
                    ? prefix
                    : string.Format(CultureInfo.CurrentCulture, "{0} ({1})", prefix, string.Join(" | ", activationKeys)),
                ex.ErrorNumber,
                LicensingConnectionError.None);
        }

        public static ActivationResultWithMessage CreateSuccess() {
            return new ActivationResultWithMessage(null, 0, LicensingConnectionError.None);
        }
    }
}
