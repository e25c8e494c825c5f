/*
 * Shows the user's dictation history, opens the dictation editor and saves the history when the
 * window goes away. The constructor fills the shared DictationHistory.Current from Storage if it
 * is empty, binds it to the list and empties the local Audio folder. New, picking a history item
 * and Back each lead away from this window. Back, or a direct close, writes the history through
 * Storage on a background thread. The shared counter iCounter lets at most one save thread start.
 * Helper methods reload the history through Storage and download audio files listed in an Azure
 * table.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using MELRERO.Common;
using MELRERO.Common.Lib;
using MELRERO.Common.Models;
using MELRERO.Core.Common;
using MELRERO.Core.Lib;
using MELRERO.Core.ViewModel;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.Table;

namespace MELRERO.Core.Views.Dictation
{
    /// <summary>
    /// Interaction logic for DictationHub.xaml
    /// </summary>
    public partial class DictationHub : Window
    {
        #region "Properties"
        /// <summary>
        /// Read from the window's DataContext; it is null if that is not a DictationHubViewModel.
        /// </summary>
        DictationHubViewModel viewModel;
        DictationHistoryCollection dictations;
        /// <summary>
        /// Counts selection changes, so that only the first one opens a dictation.
        /// </summary>
        int iCount;
        /// <summary>
        /// Every handler that leaves the window increments this, and the closing handler saves only
        /// when its own increment brings it to 1.
        /// </summary>
        int iCounter;
        #endregion

        #region "Constructor"
        public DictationHub()
        {
            InitializeComponent();
            // The history loads from Storage only while the shared collection is empty, so
            // reopening the hub reuses what is in memory.
            if (DictationHistory.Current.Dictations.Count == 0)
            {
                DictationHistory.Current.Dictations = Storage.LoadDictationRecords();
            }

            if (DictationHistory.Current.Dictations.Count > 0)
            {
                pageheader.Visibility = Visibility.Visible;
            }
            viewModel = this.DataContext as DictationHubViewModel;
            DictationHolder.DataContext = DictationHistory.Current;
            ClearAudioFolder();
        }

        private void ClearAudioFolder()
        {
            try
            {
                // Deletes each file in the Audio folder under the current directory; a missing
                // folder or a failed delete throws, is swallowed and stops the loop.
                string workingDirectory = Directory.GetCurrentDirectory(), audiofolderlocation = workingDirectory + "//Audio";
                string[] audiofiles = Directory.GetFiles(audiofolderlocation);
                foreach (var file in audiofiles)
                {
                    File.Delete(file);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region "EventHandlers"
        private void DictationButton_Click(object sender, RoutedEventArgs e)
        {
            iCounter++;
            NewDictation newDictation = new NewDictation();
            newDictation.Show();
            // Close raises window_close_event with iCounter already at 1 or more, so no save
            // starts from this path.
            this.Close();
        }
        private void Dictation_History_Changed(object sender, RoutedEventArgs e)
        {
            iCounter++ ;
            iCount++;
            // The first selection change opens the chosen item in NewDictation and closes the hub;
            // later changes are ignored.
            if (iCount == 1)
            {
                MELRERO.Common.Models.Dictation selectdictation = (MELRERO.Common.Models.Dictation)lstDictationHistory.SelectedItem;
                NewDictation newdictation = new NewDictation(selectdictation);
                newdictation.Show();
                this.Close();
            }
        }

        private void Back_Button_Click(object sender, RoutedEventArgs e)
        {
            iCounter++;
            // The save starts here, and the Close below reaches the closing handler with iCounter
            // past 1, so the history is saved once.
            Thread closeWindow = new Thread(Closemethod);
            closeWindow.Start();
            this.Close();
        }

        private void LoadFromAzure()
        {
            try
            {
                DictationHistory.Current.Dictations = Storage.LoadDictationRecords();
            }
            catch (Exception ex)
            {
                string errormsg = ex.Message;
            }
        }

        private void window_close_event(object sender, CancelEventArgs e)
        {
            iCounter++;
            Thread closeWindow = new Thread(Closemethod);
            // Only a close that no other handler came before starts the save thread.
            if(iCounter == 1)
                closeWindow.Start();
        }

        /// <summary>
        /// Runs off the UI thread; save errors are reported to the user.
        /// </summary>
        private void Closemethod()
        {
            try
            {
                Storage.SaveDictationRecords(DictationHistory.Current.Dictations);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Your dictations could not be saved: " + ex.Message, "Dictation", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void LoadAudioFromAzure()
        {
            try
            {
                CloudStorageAccount storageAccount = CloudStorageAccount.Parse("DefaultEndpointsProtocol=https;AccountName=YOUR_ACCOUNT_NAME;AccountKey=YOUR_ACCOUNT_KEY");
                CloudTableClient tableClient = storageAccount.CreateCloudTableClient();
                CloudTable tableHistory = tableClient.GetTableReference("dictation");
                tableHistory.CreateIfNotExists();
                CloudBlobClient blobClient = storageAccount.CreateCloudBlobClient();
                CloudBlobContainer container = blobClient.GetContainerReference("dictation");
                // Selects only the rows whose PartitionKey equals GlobalSettings.UserId.
                TableQuery<DictationAzureHistory> query = new TableQuery<DictationAzureHistory>().Where(TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, GlobalSettings.UserId));

                string audioid = "", audiofile = "";

                foreach (DictationAzureHistory entity in tableHistory.ExecuteQuery(query))
                {
                    // Rows without a filepath are skipped; filepath is the download URI and
                    // filename names the local file.
                    if (!string.IsNullOrEmpty(entity.filepath))
                    {
                        audioid = entity.filepath;
                        audiofile = entity.filename;
                        
                        //Load into Audio file.
                        if (!string.IsNullOrEmpty(entity.filename))
                        {
                            //Get the audio file
                            WebClient webClient = new WebClient();
                            // Each download is synchronous, and any failure ends the whole loop
                            // through the catch below, keeping files already written.
                            webClient.DownloadFile(new Uri(audioid), "C:\\Users\\user\\Desktop\\" + audiofile);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string errormsg = ex.Message;
            }
        }
        #endregion

    }
}
