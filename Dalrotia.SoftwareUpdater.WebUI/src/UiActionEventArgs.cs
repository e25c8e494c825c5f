/*
 * Carries a UI action name and its optional context (job arguments, product, controller, service
 * flag) between the controller and the script API views.
 */
using System;
using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.Products;

namespace Dalrotia.SoftwareUpdater.WebUI
{
    public class UiActionEventArgs : EventArgs
    {
        /// <summary>
        /// Only the action is required. InstallProductAsync fills every argument when it reports
        /// Finished, while simpler notifications such as SetDataChanged pass the action alone.
        /// </summary>
        public UiActionEventArgs(EuiActionName action, EventArgs args = null, Product p = null, IApplicationController apictrl = null, bool useService = false)
        {
            Action = action;
            Arguments = args;
            Product = p;
            ApplicationController = apictrl;
            ScanOverService = useService;
        }

        public EuiActionName Action { get; set; }

        public EventArgs Arguments { get; set; }
        public Product Product { get; set; }

        public IApplicationController ApplicationController { get; set; }
        /// <summary>
        /// Fixed at construction; InstallProductAsync passes its delegateToService value here.
        /// </summary>
        public bool ScanOverService { get; private set; }
    }
}
