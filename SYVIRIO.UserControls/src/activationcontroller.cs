/*
 * Wraps licensing activation and key handling for the user interface. The two async activation
 * methods call ActivationManager and turn the exception types they catch into an error
 * ActivationResultWithMessage. They log its message and return it, so callers get a result instead
 * of those exceptions, while other exceptions propagate. FindKeys pulls candidate keys out of free
 * text by splitting it, tidying each piece with TidyPossibleKey and filtering it with
 * IsProbableKey or a given predicate. SelectValidActivationKeys lists the stored keys that
 * ActivationManager does not report as malformed.
 */
namespace SYVIRIO.UserControls
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using MELRERO.Core;
    using MELRERO.Core.Collections.Generic;
    using MELRERO.Licensing.Common;
    using ConnectionException = MELRERO.Licensing.Common.ConnectionException;
    using SYVIRIO.Controllers;
    using SYVIRIO.Controllers.Licensing;

    
    static class ActivationController
    {
        internal static async Task<ActivationResultWithMessage> ActivateKeysAsync(
            IReadOnlyCollection<String> activationKeys)
        {
            try
            {
                // ConfigureAwait(false) lets the rest of the method run on any thread, so code
                // after the await must not touch UI controls.
                await ActivationManager.ActivateAsync(activationKeys, CancellationToken.None).ConfigureAwait(false);
            }
            catch (ArgumentException exception)
            {
                // An ArgumentException from activation is reported as ActivationKeyAlreadyUsed,
                // keeping the exception text and the keys that were submitted.
                var errorResultWithMessage
                    = ActivationResultWithMessage.CreateError(
                          new LicensingException(ErrorNumber.ActivationKeyAlreadyUsed, exception.Message),
                          activationKeys.AsReadOnlyCollection());

                Logging.WriteLog(errorResultWithMessage.ErrorMessage);

                return errorResultWithMessage;
            }
            catch (ConnectionException exception)
            {
                // Connection failures are turned into a result without a key list, unlike the
                // licensing error below.
                var errorResultWithMessage = ActivationResultWithMessage.CreateError(exception);

                Logging.WriteLog(errorResultWithMessage.ErrorMessage);

                return errorResultWithMessage;
            }
            catch (LicensingException exception)
            {
                var errorResultWithMessage = ActivationResultWithMessage.CreateError(exception, activationKeys.AsReadOnlyCollection());

                Logging.WriteLog(errorResultWithMessage.ErrorMessage);

                return errorResultWithMessage;
            }

            Logging.WriteLog(LicensingConnectionError.UnknownError.ToLocalizedString());

            return ActivationResultWithMessage.CreateSuccess();
        }

        internal static async Task<ActivationResultWithMessage> ActivateTrialAsync()
        {
            try
            {
                await ActivationManager.ActivateTrialAsync(CancellationToken.None).ConfigureAwait(false);
            }
            catch (ConnectionException exception)
            {
                var errorResultWithMessage = ActivationResultWithMessage.CreateError(exception);

                Logging.WriteLog(errorResultWithMessage.ErrorMessage);

                return errorResultWithMessage;
            }
            catch (LicensingException exception)
            {
                // Trial activation has no keys, so an empty collection fills the key list.
                var errorResultWithMessage = ActivationResultWithMessage.CreateError(exception, (IReadOnlyCollection<String>)List.Empty<String>());

                Logging.WriteLog(errorResultWithMessage.ErrorMessage);

                return errorResultWithMessage;
            }

            return ActivationResultWithMessage.CreateSuccess();
        }

        internal static ICollection<String> FindKeys(String text)
        {
            // The default filter keeps only pieces that look like a complete key.
            return FindKeys(text, IsProbableKey);
        }

        internal static ICollection<String> FindKeys(String text, Func<String, Boolean> exclude)
        {
            Argument.NotNull(exclude, "exclude");

            // The case-insensitive set collapses duplicates, and upper-casing on insert makes the
            // stored form uniform, so a key pasted once in lower case and once in upper case
            // yields one entry.
            var foundKeys = new HashSet<String>(StringComparer.OrdinalIgnoreCase);

            // Splitting on line breaks and tabs makes each line or tab-separated cell a candidate,
            // and spaces inside a key survive until TidyPossibleKey removes them. Pieces for which
            // the exclude predicate returns true are kept.
            foreach (var key
                in text.Split(new[] { '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries)
                       .Select(TidyPossibleKey)
                       .Where(exclude))
            {
                foundKeys.Add(key.ToUpperInvariant());
            }

            return foundKeys;
        }

        internal static Boolean IsProbableKey(String possibleKey)
        {
            // A key must be exactly 25 letters or digits after tidying; for example, five
            // dash-separated groups of five are 29 characters, tidy to 25 and pass.
            // Char.IsLetterOrDigit also accepts non-Latin letters.
            return !(possibleKey is null)
                   && possibleKey.Length == 25
                   && possibleKey.All(Char.IsLetterOrDigit);
        }

        internal static String[] SelectValidActivationKeys()
        {
            // Keys with any error other than malformed are kept, including ones flagged with other
            // errors.
            return
                ActivationManager.FindActivationKeys()
                                 .Where(info => info.Error != ErrorNumber.ActivationKeyMalformed)
                                 .Select(info => info.ActivationKey)
                                 .ToArray();
        }

        internal static String TidyPossibleKey(String text)
        {
            // Null and empty text both become empty, which IsProbableKey then rejects by length.
            if (String.IsNullOrEmpty(text))
            {
                return String.Empty;
            }

            // Only spaces and dashes are removed; any other separator stays and makes the key fail
            // the letter-or-digit check.
            text = text.Replace(" ", String.Empty);
            text = text.Replace("-", String.Empty);

            return text;
        }
    }
}
