/*
 * Activation key whose string must be exactly 25 characters, each a digit 0-9 or an uppercase
 * letter A-Z. IsWellFormed checks this, and the constructor throws ArgumentException when the
 * check fails.
 */
using System;
using System.Globalization;
using System.Linq;
using MELRERO.Licensing.Common.Properties;


namespace MELRERO.Licensing.Common
{
    public sealed class STActivationKey : ActivationKey
    {
        public const int EncodedKeySize = 25;


        public STActivationKey(string activationKey)
            : base(activationKey)
        {
            // Runs after the base constructor's argument guard.
            if (!IsWellFormed(activationKey))
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.CurrentCulture, Resources.InvalidActivationKeyFormat_1, activationKey),
                    nameof(activationKey));
            }
        }

        /// <summary>
        /// Lets callers test input without catching an exception; for example, a 25-character
        /// string containing a lowercase letter, '-' or ':' returns false.
        /// </summary>
        public static bool IsWellFormed(string activationKey)
        {
            if (string.IsNullOrWhiteSpace(activationKey))
            {
                return false;
            }

            if (activationKey.Length != EncodedKeySize)
            {
                return false;
            }

            // Only uppercase letters and numbers are allowed
            return !activationKey.Any(c => (c < '0') || ((c > '9') && (c < 'A')) || (c > 'Z'));
        }
    }
}
