/*
 * Immutable, [Serializable] records of the result for one activation key. ActivationKeyState pairs
 * the key string with an ErrorNumber and an ActivationKeyStateProperties, which holds an expiry
 * date, a seat count and extended name/value pairs. Instances are built once and only read
 * afterward. LicenseContainerSerializer writes them to XML and reads them back as part of an
 * ActivationKeyStateSet.
 */
using System;


namespace MELRERO.Licensing.Common
{
    [Serializable]
    public sealed class ActivationKeyStateProperties
    {
        readonly DateTime _expiresOn;
        readonly ExtendedProperty[] _extendedProperties;
        readonly int _seatCount;


        public ActivationKeyStateProperties(DateTime expiresOn,
            ExtendedProperty[] extendedProperties,
            int seatCount)
        {
            _expiresOn = expiresOn;
            // The array is stored as given, not copied, so later changes by the caller show
            // through ExtendedProperties; null is accepted.
            _extendedProperties = extendedProperties;
            _seatCount = seatCount;
        }


        public DateTime ExpiresOn
        {
            get
            {
                return _expiresOn;
            }
        }


        public ExtendedProperty[] ExtendedProperties
        {
            get
            {
                return _extendedProperties;
            }
        }

        public int SeatCount
        {
            get
            {
                return _seatCount;
            }
        }
    }

    [Serializable]
    public sealed class ActivationKeyState
    {
        readonly string _activationKey;
        readonly ErrorNumber _errorNumber;
        readonly ActivationKeyStateProperties _properties;

        public ActivationKeyState(string activationKey,
            ActivationKeyStateProperties properties,
            ErrorNumber errorStatus)
        {
            Core.Argument.NotNullOrEmpty(activationKey, nameof(activationKey));

            _activationKey = activationKey;
            // Unlike the key, properties is not checked and may be null.
            _properties = properties;
            _errorNumber = errorStatus;
        }


        public string ActivationKey
        {
            get
            {
                return _activationKey;
            }
        }


        public ErrorNumber ErrorState
        {
            get
            {
                return _errorNumber;
            }
        }


        public ActivationKeyStateProperties Properties
        {
            get
            {
                return _properties;
            }
        }
    }
}
