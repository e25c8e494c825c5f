/*
 * Carries the outcome of parsing a software package to event handlers. The static factories pick
 * one of three private constructors. A failure carries a message and detail, while a success
 * carries either a SoftwareDistributionPackage or a PackageInfo. The fields that a given case does
 * not set stay null.
 */
namespace MELRERO.Wsus.Publisher
{
    using System;
    using Microsoft.UpdateServices.Administration;

    public sealed class SoftwarePackageParseEventArgs : EventArgs
    {
        private readonly string _message;
        private readonly string _detail;
        private readonly SoftwareDistributionPackage _package;
        private readonly PackageInfo _packageInfo;
        private readonly bool _success;

        /// <summary>
        /// Defaults to true and is the only writable member, so a handler can pass a decision back
        /// to whoever raised the event.
        /// </summary>
        private bool _continue = true;

        private SoftwarePackageParseEventArgs(SoftwareDistributionPackage package, bool success)
        {
            _package = package;
            _success = success;
        }

        private SoftwarePackageParseEventArgs(PackageInfo packageInfo, bool success)
        {
            _packageInfo = packageInfo;
            _success = success;
        }

        private SoftwarePackageParseEventArgs(string message, string detail, bool success)
        {
            _message = message;
            _detail = detail;
            _success = success;
        }

        public bool Continue
        {
            get { return _continue; }

            set { _continue = value; }
        }

        public PackageInfo PackageInfo
        {
            get
            {
                return _packageInfo;
            }
        }

        public bool Success
        {
            get { return _success; }
        }

        public SoftwareDistributionPackage Package
        {
            get { return _package; }
        }

        public string Detail
        {
            get { return _detail; }
        }

        public string Message
        {
            get { return _message; }
        }
        /// <summary>
        /// Success is false here, and Package and PackageInfo are null.
        /// </summary>
        public static SoftwarePackageParseEventArgs CreateFailedEventArgs(string message, string detail)
        {
            return new SoftwarePackageParseEventArgs(message, detail, false);
        }

        public static SoftwarePackageParseEventArgs CreateSuccessEventArgs(SoftwareDistributionPackage package)
        {
            return new SoftwarePackageParseEventArgs(package, true);
        }

        /// <summary>
        /// Package stays null on this path, so handlers must check which of the two properties was
        /// set.
        /// </summary>
        public static SoftwarePackageParseEventArgs CreateSuccessEventArgs(PackageInfo packageInfo)
        {
            return new SoftwarePackageParseEventArgs(packageInfo, true);
        }
    }
}
