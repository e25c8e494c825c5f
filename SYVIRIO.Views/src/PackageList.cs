/*
 * Pairs a vendor with its catalog packages and a UI expansion flag; the count of packages selected
 * for publication is read from and written to the vendor itself.
 */
using System.Collections.Generic;
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.Views
{
    internal class PackageList
    {
        public PackageList(Vendor vendor)
        {
            _vendor = vendor;
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { _isExpanded = value; }
        }

        /// <summary>
        /// Passes straight through to the vendor, so every list sharing the vendor sees the same
        /// count.
        /// </summary>
        public int NumberSelectedForPublication
        {
            get { return _vendor.NumberSelectedForPublication; }
            set { _vendor.NumberSelectedForPublication = value; }
        }

        public List<PackageInfo> Packages
        {
            get { return _packages; }
        }


        public Vendor Vendor
        {
            get { return _vendor; }
        }

        readonly Vendor _vendor;
        bool _isExpanded;
        readonly List<PackageInfo> _packages = new List<PackageInfo>();
    }
}
