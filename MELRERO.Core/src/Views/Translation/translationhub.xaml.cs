// System
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

// ST
using MELRERO.Common.Models;


namespace MELRERO.Core.Views.Translation
{
    /// <summary>
    /// Interaction logic for TranslationHub.xaml
    /// </summary>
    public partial class TranslationHub : Window
    {

        #region PROPERTIES

        //Counters used to check if selectionChanged and closing events are raised
        int iCount;
        int iCounter;
        MELRERO.Core.ViewModel.TranslationHubViewModel viewmodel;


        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Default Constructor
        /// </summary>
        public TranslationHub()
        {
            viewmodel = new MELRERO.Core.ViewModel.TranslationHubViewModel();
            InitializeComponent();
            if (viewmodel.History.Conversations != null)
            {
                // History is fetched only when the list exists but is empty; a null list stays
                // null.
                if (viewmodel.History.Conversations.Count == 0)
                {
                    viewmodel.History.Conversations = Lib.Storage.LoadTranslationHistory();
                }
            }

            if (viewmodel.History.Conversations != null)
            {
                // With no conversations the header stays collapsed and the list gets no
                // DataContext, so it shows nothing.
                if (viewmodel.History.Conversations.Count > 0)
                {
                    this.pageheader.Visibility = Visibility.Visible;
                    ConversationHolder.DataContext = viewmodel.History;
                }
            }
        }

        /// <summary>
        /// Load history from Azure
        /// </summary>
        private void LoadFromAzure()
        {
            try
            {
                viewmodel.History.Conversations = Lib.Storage.LoadTranslationHistory();
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region EVENTS

        /// <summary>
        /// Event raised when New_Translation button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void New_Translation_Click(object sender, RoutedEventArgs e)
        {
            iCounter++;
            TranslationWindow window = new TranslationWindow();
            window.Show();
            this.Close();

        }

        /// <summary>
        /// Event raised when main window is closed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void window_close_event(object sender, System.ComponentModel.CancelEventArgs e)
        {
            iCounter++;
            ThreadStart threadStartSaveToAzure = new ThreadStart(SaveToAzure); 
            // Only the first counted handler saves from here; back, new-translation and selection
            // handlers increment iCounter before Close, so their closes skip this save.
            if (iCounter == 1)
            {
                // A new Thread is foreground by default, so the save can finish after the window
                // closes and keeps the process alive until then.
                Thread t1 = new Thread(threadStartSaveToAzure);
                t1.Start();
            }
            
            
        }

        /// <summary>
        /// Event Raised when an existing chat is selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Trans_History_Changed(object sender, RoutedEventArgs e)
        {
            iCounter++;
            iCount++;
            // Only the first selection opens a conversation; any later SelectionChanged on this
            // window does nothing.
            if (iCount == 1)
            {
                TranslationConversation conversation = new TranslationConversation();
                conversation = (TranslationConversation)this.lstTransHistory.SelectedItem;
                TranslationWindow window = new TranslationWindow(conversation);
                window.Show();
                this.Close();
            }
        }

        /// <summary>
        /// Back Button Click Event Handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Back_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                iCounter++;
                ThreadStart ThreadStartSaveToAzure = new ThreadStart(SaveToAzure);
                Thread t1 = new Thread(ThreadStartSaveToAzure);
                t1.Start();
                // Close raises window_close_event with iCounter at 2, so the history is saved
                // once, by the thread above.
                this.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Save history to Azure
        /// </summary>
        private void SaveToAzure()
        {
            try
            {
                // Any failure leaves the history unsaved and is reported to the user.
                Lib.Storage.SaveTranslationHistory(viewmodel.History.Conversations);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Translation history could not be saved: " + ex.Message);
            }
            
        }

        #endregion


    }
}
