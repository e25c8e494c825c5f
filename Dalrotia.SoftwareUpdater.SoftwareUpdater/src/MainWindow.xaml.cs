/*
 * Hosts the Windows Forms view MainViewUc inside a WindowsFormsHost in MainGrid and passes itself
 * to the view as its IMainForm controller. The view then drives the window through the public
 * methods here: title, close, drag-move, minimize and restore, and width. The host is sized to the
 * window minus twice borderWidth, both at construction and on every size change. The maximize box
 * is removed once a native handle exists. Dispose releases the view, then the host.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.Core.Interfaces;
using Dalrotia.SoftwareUpdater.Core.Utils;
using Dalrotia.SoftwareUpdater.WebUI;

namespace Dalrotia.SoftwareUpdater.SoftwareUpdater
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, IMainForm, IDisposable
    {
        /// <summary>
        /// This is static because the initializer of WindowWidthWithAd reads it, and a C# instance
        /// field initializer cannot refer to another instance field.
        /// </summary>
        private static readonly int WindowWidth = 700;

        private readonly int WindowHeigh = 560;

        private readonly MainViewUc mainViewUc;
        private readonly System.Windows.Forms.Integration.WindowsFormsHost host;
        private readonly int borderWidth;
        /// <summary>
        /// This works out to 700 + 330 = 1030 pixels, with room for the ad panel.
        /// </summary>
        private readonly int WindowWidthWithAd = WindowWidth + 330;
        private bool disposed;

        public MainWindow()
        {
            this.InitializeComponent();

            this.host = new System.Windows.Forms.Integration.WindowsFormsHost();
            // borderWidth is never given a value, so it stays 0 and the host takes the full window
            // size.
            this.host.Height = this.Height - (this.borderWidth * 2);
            this.host.Width = this.Width - (this.borderWidth * 2);
            this.host.HorizontalAlignment = HorizontalAlignment.Left;
            this.host.VerticalAlignment = VerticalAlignment.Top;

            this.mainViewUc = new MainViewUc();
            // This back-reference is how the hosted view's calls reach CloseMe, MoveMe,
            // UpdateWidth and the others.
            this.mainViewUc.MainWindowController = this;
            this.host.Child = this.mainViewUc;
            this.MainGrid.Children.Add(this.host);

            this.LocationChanged += this.MainWindowLocationChanged;
            this.SetTitle("SelmeZa");
            // Changing the window style needs a native handle, and that only exists from
            // SourceInitialized onward.
            this.SourceInitialized += this.MainWindowSourceInitialized;
        }

        /// <summary>
        /// Sets the main window title bar.
        /// </summary>
        /// <param name="title">The title text to be set.</param>
        public void SetTitle(string title)
        {
            this.Title = title ?? string.Empty;
        }

        public void CloseMe()
        {
            this.Close();
        }

        public void MoveMe()
        {
            // This uses the application's main window handle rather than this instance's. The two
            // are the same when MainController has set this window as MainWindow.
            IntPtr windowHandle = new WindowInteropHelper(Application.Current.MainWindow).Handle;

            this.Opacity = 0.98;
            // Releasing capture and then sending WM_NCLBUTTONDOWN with HT_CAPTION starts Windows'
            // own caption drag loop. SendMessage returns only when the drag ends, and the opacity
            // is restored after that.
            NativeMethods.ReleaseCapture();
            NativeMethods.SendMessage(windowHandle, NativeMethods.WM_NCLBUTTONDOWN, (IntPtr)NativeMethods.HT_CAPTION, IntPtr.Zero);
            NativeMethods.SendMessage(windowHandle, NativeMethods.WM_LBUTTONUP, IntPtr.Zero, IntPtr.Zero);
            this.Opacity = 1;
        }

        public void ResizeMe()
        {
        }

        public void UpdateWidth(bool isPro)
        {
            // Height is always reset to 560. For example, a non-pro user with the ad shown gets a
            // width of 1030, and every other case gets 700.
            this.Height = this.WindowHeigh;
            if (!isPro && !MainViewUc.HideAd)
            {
                this.Width = this.WindowWidthWithAd;
            }
            else
            {
                this.Width = WindowWidth;
            }
        }

        public void UpdateWidthAd()
        {
        }

        /// <summary>
        /// Used for hiding the UI (Notification window) during an active Scan
        /// </summary>
        public void MinimizeMe()
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Makes the main UI visible from rely on child frame loaded message
        /// </summary>
        public void ChildFrameLoaded()
        {
            // Only a minimized window is restored. A normal or maximized state is left as it is.
            if (this.WindowState == WindowState.Minimized)
            {
                this.WindowState = WindowState.Normal;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable Members

        #region EventHandlers

        internal void MainWindowLocationChanged(object sender, EventArgs e)
        {
            this.mainViewUc.NotifyMoveOrResizeStarted();
        }

        #endregion EventHandlers

        protected virtual void Dispose(bool disposing)
        {
            // The guard makes repeated Dispose calls release the view and host only once. The flag
            // is set even when disposing is false.
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.mainViewUc.Dispose();
                    this.host.Dispose();
                }
            }

            this.disposed = true;
        }

        #region window interop

        private void MainWindowSourceInitialized(object sender, System.EventArgs e)
        {
            IntPtr windowHandle = new WindowInteropHelper(this).Handle;
            {
                //https://stackoverflow.com/a/36139770
                int val = NativeMethods.GetWindowLong(windowHandle, NativeMethods.GWL_STYLE);
                // This clears only the WS_MAXIMIZEBOX bit and keeps all the other style bits read
                // just above.
                _ = NativeMethods.SetWindowLong(windowHandle, NativeMethods.GWL_STYLE, val & ~NativeMethods.WS_MAXIMIZEBOX);
            }
        }

        #endregion window interop

        private void WindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // This keeps the host in step with the window on every size change, using the same
            // rule as the constructor.
            this.host.Height = this.Height - (this.borderWidth * 2);
            this.host.Width = this.Width - (this.borderWidth * 2);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
