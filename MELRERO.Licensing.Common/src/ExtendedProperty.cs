/*
 * Immutable, [Serializable] name/value string pair used by ActivationKeyStateProperties; neither
 * argument is checked, so either may be null or empty.
 */
using System;


namespace MELRERO.Licensing.Common
{
    [Serializable]
    public sealed class ExtendedProperty
    {
        readonly string _name;
        readonly string _value;


        public ExtendedProperty(string name, string value)
        {
            _name = name;
            _value = value;
        }


        public string Name
        {
            get
            {
                return _name;
            }
        }


        public string Value
        {
            get
            {
                return _value;
            }
        }
    }
}
