/*
 * Holds one activation key's row: key, state, status text and expiration text, derived from an
 * ActivationKeyInfo result or set directly. The factories pick a state from the info's error
 * number, UpdateActivationKeyInfo refreshes an existing row from new info for the same key, and
 * SetErrored overrides state and status without clearing the stored info or date. The key never
 * changes after construction and doubles as the unique id.
 */
using System;
using System.Globalization;
using MELRERO.Core;
using MELRERO.Licensing.Common;
using SYVIRIO.Activation.Properties;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Licensing;
using SYVIRIO.Forms;

//// ReSharper disable LocalizableElement

namespace SYVIRIO.Activation
{
    /// <summary>Represents one line to display in the Activation Dialog.</summary>
    internal sealed class STActivationItem : IKeyedType<string>
    {
        #region Static Methods

        /// <summary>
        /// KeyNotFound gives an ActivationRequired row and any other non-success error an Error
        /// row, both with null key info and expiration date; Success goes through
        /// UpdateActivationKeyInfo and may still end Expired.
        /// </summary>
        public static STActivationItem Create(ActivationKeyInfo activationKeyInfo)
        {
            Argument.NotNull(activationKeyInfo, nameof(activationKeyInfo));

            switch (activationKeyInfo.Error)
            {
                case ErrorNumber.KeyNotFound:
                    return new STActivationItem(activationKeyInfo.ActivationKey, STActivationState.ActivationRequired, Resources.ActivationRequired);
                case ErrorNumber.Success:
                    return new STActivationItem(activationKeyInfo);
                default:
                    return new STActivationItem(activationKeyInfo.ActivationKey, STActivationState.Error, activationKeyInfo.Error.ToLocalizedStringOrDefault());
            }
        }

        #endregion Static Methods

        #region Fields

        private readonly string _key;
        private STActivationState _activationState;
        private string _expirationDate;
        private ActivationKeyInfo _keyInfo;
        private string _status;
        #endregion Fields

        #region Construction

        private STActivationItem(ActivationKeyInfo keyInfo)
        {
            // _key must be set first: UpdateActivationKeyInfo compares the incoming key with it
            // and would throw against a null key.
            _key = keyInfo.ActivationKey;
            UpdateActivationKeyInfo(keyInfo);
        }

        private STActivationItem(string key, STActivationState state, string status)
        {
            _key = key;
            _activationState = state;
            _status = status;
        }

        #endregion Construction

        #region Properties

        internal ActivationKeyInfo ActivationKeyInfo => _keyInfo;

        public STActivationState ActivationState => _activationState;

        public string ExpirationDate => _expirationDate;

        public string Key => _key;

        public string StatusInformation => _status;

        #endregion Properties

        #region Methods

        public string ToAutomationFormat()
        {
            // Rows with no expiration date pass a null middle part, which the join skips, leaving
            // key and status.
            return new[] {Key, ExpirationDate, StatusInformation}.JoinNotNullOrWhiteSpace(",    ");
        }

        #endregion Methods

        #region IKeyedType<string> Members

        /// <summary>
        /// Identity uses Key's exact string, while UpdateActivationKeyInfo also accepts keys that
        /// differ only in case.
        /// </summary>
        public string UniqueId => Key;

        #endregion IKeyedType<string> Members

        internal static STActivationItem Create(string key)
        {
            Argument.NotNullOrEmpty(key, nameof(key));
            return new STActivationItem(key, STActivationState.ActivationRequired, Resources.ActivationRequired);
        }

        internal void SetErrored(string error)
        {
            //// Note: We preserve the key info and expiration date in order
            //// to help aide in changing keys.
            _activationState = STActivationState.Error;
            _status = error;
        }

        internal void UpdateActivationKeyInfo(ActivationKeyInfo activationKeyInfo)
        {
            Argument.NotNull(activationKeyInfo, nameof(activationKeyInfo));

            // Case-insensitive, so "abc" matches "ABC"; any other key throws instead of
            // overwriting the row.
            if (!string.Equals(_key, activationKeyInfo.ActivationKey, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Expected key: {0}, Provided key: {1}", _key, activationKeyInfo.ActivationKey));
            }

            // Stored even when the info reports an error, so ActivationKeyInfo is non-null once
            // this method has run.
            _keyInfo = activationKeyInfo;

            if (_keyInfo.Error == ErrorNumber.Success)
            {
                // Expired keys still report Success; both branches put the seat count into the
                // status text.
                if (_keyInfo.IsExpired)
                {
                    _activationState = STActivationState.Expired;
                    _status = string.Format(CultureInfo.CurrentCulture, Resources.ExpiredSeatCount_1, _keyInfo.SeatCount);
                }
                else
                {
                    _activationState = STActivationState.Valid;
                    _status = string.Format(CultureInfo.CurrentCulture, Resources.SeatCount_1, _keyInfo.SeatCount);
                }
            }
            else
            {
                _status = _keyInfo.Error.ToLocalizedStringOrDefault();
                _activationState = STActivationState.Error;
            }

            // Error rows get no expiration date; Valid and Expired rows show ExpiresOn converted
            // to local time.
            _expirationDate = _activationState == STActivationState.Error ? null : _keyInfo.ExpiresOn.ToLocalTime().ToGeneralShortDateString();
        }
    }
}
