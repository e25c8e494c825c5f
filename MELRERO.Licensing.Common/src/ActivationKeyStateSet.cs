/*
 * Immutable, [Serializable] list of ActivationKeyState entries; LicenseContainerSerializer stores
 * it as the key-state XML entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace MELRERO.Licensing.Common
{
    [Serializable]
    public sealed class ActivationKeyStateSet
    {
        readonly ActivationKeyState[] _keyStates;


        public ActivationKeyStateSet(IEnumerable<ActivationKeyState> keyStates)
        {
            Core.Argument.NotNullOrEmpty(keyStates, nameof(keyStates));

            // ToArray makes a new array, so later changes to the caller's collection do not affect
            // this set.
            _keyStates = keyStates.ToArray();
        }


        public IReadOnlyList<ActivationKeyState> KeyStates
        {
            get
            {
                return _keyStates;
            }
        }
    }
}
