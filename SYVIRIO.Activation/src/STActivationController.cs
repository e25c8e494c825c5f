/*
 * Static helpers between the activation UI and ActivationManager: online key activation, trial and
 * offline activation, key extraction from pasted text, and a status summary. ActivateStAsync sends
 * all keys in one call, copies each returned ActivationKeyInfo onto its matching STActivationItem,
 * and turns licensing exceptions into STActivationResultWithMessage errors. FindKeys cleans text
 * with TidyPossibleKey and filters it with a predicate, IsProbableKey by default.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core;
using MELRERO.Core.Collections.Generic;
using MELRERO.Licensing.Common;
using SYVIRIO.Activation.Properties;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Licensing;
using ConnectionException = MELRERO.Licensing.Common.ConnectionException;

namespace SYVIRIO.Activation
{
    internal static class STActivationController
    {
        #region Internal Methods

        internal static async Task<STActivationResultWithMessage> ActivateStAsync
            (IReadOnlyCollection<STActivationItem> activationItems)
        {
            // The key array is reused to build the error text if activation fails.
            string[] activationKeys = activationItems.Select(input => input.Key).ToArray();
            // Stays null when no exception occurs. In that case, if no returned key is Valid, the
            // method returns null.
            STActivationResultWithMessage activationResult = null;
            var atLeastOneKeyValid = false;

            try
            {
                IReadOnlyList<ActivationKeyInfo> ret = await ActivationManager
                   .ActivateAsync(activationKeys, CancellationToken.None)
                   .ConfigureAwait(false);

                // ToDictionary throws ArgumentException for duplicate keys, which the
                // ArgumentException handler below reports as an activation server error.
                var keys = activationItems.ToDictionary(input => input.Key);

                foreach (ActivationKeyInfo info in ret)
                {
                    // The lookup uses the default case-sensitive string comparison. Returned infos
                    // with no matching item are ignored.
                    if (keys.TryGetValue(info.ActivationKey, out STActivationItem item))
                    {
                        item.UpdateActivationKeyInfo(info);

                        if (item.ActivationState == STActivationState.Valid)
                        {
                            atLeastOneKeyValid = true;
                        }
                    }
                }
            }
            catch (ConnectionException ex)
            {
                Logging.WriteLog(ex);

                activationResult = STActivationResultWithMessage.CreateError(ex);
            }
            catch (ArgumentException ex)
            {
                Logging.WriteLog(ex);

                // Falls back to the formatted resource with the error number when no localized
                // text exists for ActivationServerError.
                var message = ErrorNumber.ActivationServerError.ToLocalizedString()
                           ?? string.Format
                              (CultureInfo.CurrentCulture,
                               Resources.ActivationServerError_1,
                               ErrorNumber.ActivationServerError);

                // The submitted keys are appended for diagnosis. For example, keys A and B give
                // "message (A | B)".
                string fullMessage = activationKeys.Length == 0
                                         ? message
                                         : string.Format(CultureInfo.CurrentCulture,
                                                         "{0} ({1})",
                                                         message,
                                                         string.Join(" | ", activationKeys));

                activationResult = new STActivationResultWithMessage
                    (fullMessage,
                     ErrorNumber.ActivationServerError,
                     STLicensingConnectionError.None,
                     activationKeys.AsReadOnlyCollection( ));
            }
            catch (LicensingException ex)
            {
                Logging.WriteLog(ex);

                activationResult = STActivationResultWithMessage.CreateError(ex, activationKeys.AsReadOnlyCollection( ));
            }

            // One Valid key makes the whole call a success, even if other keys failed.
            return atLeastOneKeyValid
                       ? STActivationResultWithMessage.CreateSuccess( )
                       : activationResult;
        }

        internal static void ActivateSTOffline(string filePath) =>
            ActivationManager.ActivateOffline(filePath);

        /// <summary>
        /// Returns an error result instead of throwing for connection, licensing and timeout
        /// failures.
        /// </summary>
        internal static async Task<STActivationResultWithMessage> ActivateTrialAsync( )
        {
            try
            {
                await ActivationManager.ActivateTrialAsync(CancellationToken.None).ConfigureAwait(false);
            }
            catch (ConnectionException ex)
            {
                var result = STActivationResultWithMessage.CreateError(ex);

                Logging.WriteLog(result.ErrorMessage);

                return result;
            }
            catch (LicensingException ex)
            {
                var result = STActivationResultWithMessage.CreateError(ex, Array.Empty<string>( ));

                Logging.WriteLog(result.ErrorMessage);

                return result;
            }
            catch (TimeoutException ex)
            {
                // Wrapping the timeout in a ConnectionException reports it the same way as other
                // connection failures.
                var result = STActivationResultWithMessage.CreateError(new ConnectionException(ex.Message, ex));

                Logging.WriteLog(result.ErrorMessage);
                Logging.WriteLog(ex.Message);

                return result;
            }

            return STActivationResultWithMessage.CreateSuccess( );
        }

        internal static ICollection<string> FindKeys(string text)
        {
            return FindKeys(text, IsProbableKey);
        }

        /// <summary>
        /// Keeps only the cleaned strings for which the predicate returns true, despite the
        /// parameter's name.
        /// </summary>
        internal static ICollection<string> FindKeys(string text, Func<string, Boolean> exclude)
        {
            Argument.NotNull(exclude, nameof(exclude));
            Argument.NotNullOrEmpty(text, nameof(text));

            // Splits only on line breaks and tabs, so each line stays whole. Spaces and hyphens
            // inside a line are then removed by TidyPossibleKey.
            string[] lines = text.Split(new[] {'\n', '\r', '\t'}, StringSplitOptions.RemoveEmptyEntries);

            // The case-insensitive set collapses duplicates that differ only in case. Keys are
            // stored upper-case, so "abcde-fghij-klmno-pqrst-uvwxy" becomes
            // "ABCDEFGHIJKLMNOPQRSTUVWXY".
            var possibleKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            foreach (string possibleKey in lines.Select(TidyPossibleKey).Where(exclude))
            {
                possibleKeys.Add(possibleKey.ToUpperInvariant( ));
            }

            return possibleKeys;
        }

        internal static (string, Operation) GetSTNonExpiredLicenseStatus
            (IReadOnlyList<STActivationItem> activationItems)
        {
            // One non-Valid item is enough to report limited functionality. An empty list reports
            // full activation.
            STActivationItem invalidStItem = activationItems.FirstOrDefault(item => item.ActivationState != STActivationState.Valid);

            return invalidStItem != null
                       ? (Resources.STActivationCompleteLimitedFunctionality, Operation.MarkKeyInvalid)
                       : (string.Format(CultureInfo.CurrentCulture,
                                        Resources.ActivationComplete_1,
                                        Branded.FullProductDisplayName),
                          Operation.MarkKeyValid);
        }

        internal static bool IsProbableKey(string possibleKey)
        {
            // A probable key is exactly 25 characters long. char.IsLetterOrDigit also accepts
            // non-Latin letters and digits.
            return possibleKey != null
                && possibleKey.Length == 25
                && possibleKey.All(char.IsLetterOrDigit);
        }

        /// <summary>
        /// Drops entries whose error is RegistryKeyNotFound and keeps every other found key,
        /// including ones with different errors.
        /// </summary>
        internal static ActivationKeyInfo[] SelectValidActivationKeys( ) =>
            ActivationManager.FindActivationKeys( )
                             .Where(info => info.Error != ErrorNumber.RegistryKeyNotFound)
                             .ToArray( );

        internal static string TidyPossibleKey(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            // Only spaces and hyphens are removed. Other separators such as dots stay and make a
            // key fail the 25-character check.
            text = text.Replace(" ", string.Empty);
            text = text.Replace("-", string.Empty);

            return text;
        }

        #endregion
    }
}
