using System.Windows;

namespace MELRERO.Core.Views.Chat
{
    /// <summary>
    /// Interaction logic for ContactsView.xaml
    /// </summary>
    public partial class ContactsView : Window
    {
        public ContactsView()
        {
            InitializeComponent();
        }

        #region Event Handler

        /// <summary>
        /// Back closes this window only; no other window is opened here.
        /// </summary>
        private void Back_Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion Events
    }
}
