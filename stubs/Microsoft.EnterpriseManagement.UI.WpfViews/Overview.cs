// Stand-in for the management console's Overview view (Microsoft.EnterpriseManagement.UI.WpfViews): the page that
// the console shows for a view whose TypeOfView names it. The console makes the page, hands it to the view's
// controller, raises Loaded when it shows the page and shows what the controller put in Content (a WPF control).
// A plain class here, so that a console that can't show WPF (Mono) can still make views and their controllers.
using System;

namespace Microsoft.EnterpriseManagement.UI.WpfViews
{
    public class Overview
    {
        public event EventHandler Loaded;

        public object Content { get; set; }

        /// <summary>Called by the console when it shows the page.</summary>
        public void OnLoaded() => Loaded?.Invoke(this, EventArgs.Empty);
    }
}
