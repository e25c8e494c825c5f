/*
 * Runs as the WPF application object. It creates and shows the main window during construction and
 * sends a "UI opened" tracking event when the stored stamp differs from today's day-of-year
 * number. Disposing it disposes the window.
 */
using System;
using System.Collections.Generic;
using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.Core.Utils;

namespace Dalrotia.SoftwareUpdater.SoftwareUpdater
{
    internal class MainController : System.Windows.Application, IDisposable
    {
        private readonly MainWindow swuMainWindow;

        internal MainController()
        {
            this.swuMainWindow = new MainWindow();

            var productSettings = new ProductSettings(null);

            this.MainWindow = this.swuMainWindow;
            this.MainWindow.Show();

            // The comparison is only by day-of-year number, for example 45 against 45. A repeat
            // open on the same day therefore sends nothing.
            if (productSettings.GetUiOpenedTimeStamp() != DateTime.Now.DayOfYear)
            {
                Tracker.Instance.SendEventAsync(EventType.UiOpened, new Dictionary<string, object> { { "UI opened", string.Empty } });
                // Saving the stamp after the event is sent makes later opens on the same day skip
                // this branch.
                productSettings.SaveUiOpenedTimeStamp();
            }
        }

        internal MainWindow SwuMainWindow
        {
            get
            {
                return this.swuMainWindow;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.swuMainWindow.Dispose();
            }
        }
    }
}
