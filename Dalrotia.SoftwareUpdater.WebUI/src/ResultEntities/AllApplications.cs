using System.Collections.Generic;
using Dalrotia.SoftwareUpdater.Core.Products;

namespace Dalrotia.SoftwareUpdater.WebUI.ResultEntities
{
    /// <summary>
    /// Groups products into outdated, up-to-date and unmanaged lists for the view; any list may be
    /// null if not set.
    /// </summary>
    public class AllApplications
    {
        /// <summary>
        /// Gets or sets the outdated.
        /// </summary>
        public IEnumerable<Product> Outdated
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the uptodate.
        /// </summary>
        public IEnumerable<Product> Uptodate
        {
            get;
            set;
        }

        #region Unmanaged menu

        /// <summary>
        /// Gets or sets the unmanaged.
        /// </summary>
        public IEnumerable<Product> Unmanaged
        {
            get;
            set;
        }

        #endregion Unmanaged menu
    }
}
