/*
 * Builds the main window from an SCCM connection: it sets the window icon from the branded product
 * icon, creates a cancellation source, and binds a MainViewModel as the DataContext. The view
 * model gets the connection, the _wizard control and the source's token. Disposing the window
 * disposes the source.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Controls;
using DevExpress.Xpf.Core;
using SYVIRIO.Branding;
using SYVIRIO.Controllers.Wmi;

namespace SYVIRIO.DataMigrationTool
{
    public sealed partial class MainWindow : DXWindow, IDisposable
    {
        private readonly CancellationTokenSource _cancellationTokenSource;

        public MainWindow(ISccmConnection sccmConnection)
        {
            InitializeComponent();
            using (var stream = new MemoryStream())
            {
                Icons.Product.Save(stream);
                // Save leaves the stream at its end, so it is rewound before decoding; OnLoad
                // reads the whole image before the using block disposes the stream.
                stream.Position = 0;
                Icon = BitmapFrame.Create(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
            }

            _cancellationTokenSource = new CancellationTokenSource();
            var viewModel = new MainViewModel(sccmConnection, _wizard, _cancellationTokenSource.Token);
            DataContext = viewModel;
            // A close action the view model already set is kept; otherwise closing the window is
            // wired in.
            if (viewModel.CloseAction == null)
            {
                viewModel.CloseAction = Close;
            }
        }

        public void Dispose()
        {
            _cancellationTokenSource?.Dispose();
        }
    }
}
