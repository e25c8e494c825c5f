/*
 * Writes the download collection given to the constructor to a new XML file in the temp folder
 * when Create is clicked. It then shows the file path, the instructions and a button that opens
 * Explorer with that file selected. These items are hidden when the form is shown and at the start
 * of each Create, and appear again only after a successful write.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using SYVIRIO.Branding;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Dialogs;
using SYVIRIO.UserControls.STControls;
using MELRERO.Wsus.Publisher;
using SYVIRIO.Forms.Properties;

namespace SYVIRIO.Forms
{
    public sealed partial class OfflineDownloads : STForm
    {
        private readonly DownloadCollection _downloadCollectionItems;
        /// <summary>
        /// Null until the first Create, so View in Folder does nothing before then, because
        /// File.Exists returns false for null.
        /// </summary>
        private string _outputFile;

        public OfflineDownloads()
        {
            InitializeComponent();
        }

        public OfflineDownloads(DownloadCollection downloadCollectionItems) : this()
        {
            _downloadCollectionItems = downloadCollectionItems;
        }

        protected override void SetResources()
        {
            SetIcon(Icons.Product);
        }

        private void BtnViewInFolderClicked(object sender, EventArgs e)
        {
            if (File.Exists(_outputFile))
            {
                // The /select switch opens the folder with the file highlighted, and the quotes
                // keep a path with spaces as one argument.
                var argument = string.Format(CultureInfo.InvariantCulture, "/e, /select, \"{0}\"", _outputFile);
                var processStartInfo = new ProcessStartInfo("explorer.exe", argument);
                Process.Start(processStartInfo);
            }
        }

        private void OnCreateClicked(object sender, EventArgs e)
        {
            // Hiding first means a failed write leaves no earlier path on screen.
            ShowInstructions(false);

            _outputFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");

            StreamWriter streamWriter = null;
            try
            {
                var serializer = new XmlSerializer(_downloadCollectionItems.GetType());
                streamWriter = new StreamWriter(_outputFile, true);
                var ns = new XmlSerializerNamespaces();
                // The empty prefix and namespace pair stops the serializer from writing the
                // default xsi and xsd declarations on the root element.
                ns.Add(string.Empty, string.Empty);
                serializer.Serialize(streamWriter, _downloadCollectionItems, ns);
                lblFilePath.Text = string.Format(CultureInfo.CurrentCulture, Resources.FileCreateAt_1, _outputFile);
                ShowInstructions(true);
            }
            catch (Exception exception) when (exception is ArgumentException
                || exception is PathTooLongException
                || exception is NotSupportedException)
            {
                // Only these path-related errors are caught; any other exception propagates.
                TaskDialog.ShowOkError(this, Resources.FileNameInvalid);
            }
            finally
            {
                // The writer is closed whether or not serialization succeeded.
                streamWriter?.Dispose();
            }
        }

        private void OnShown(object sender, EventArgs e)
        {
            ShowInstructions(false);
        }

        private void ShowInstructions(bool visible)
        {
            lcLblInstructions.SetVisibility(visible);
            lcBtnViewInFolder.SetVisibility(visible);
            lcLblFilePath.SetVisibility(visible);
        }
    }
}
