/*
 * Passes the licence that was just received to listeners.
 */
using System;

namespace Dalrotia.Common.Licensing
{
    public class LicenseChangedEventArgs : EventArgs
    {
        public LicenseChangedEventArgs(License license)
        {
            License = license;
        }

        public License License { get; }
    }
}
