using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows;
using agsXMPP;
using GalaSoft.MvvmLight;

namespace MELRERO.Core.Views.Chat
{
    /// <summary>
    /// Interaction logic for AuthenticationView.xaml
    /// </summary>
    public partial class AuthenticationView : Window
    {
        #region Public Properties

        /// <summary>
        /// Slot for a completion callback; nothing in this window invokes it.
        /// </summary>
        public EventHandler OnComplete { set; get; }

        #endregion Public Properties

        #region Constructor

        public AuthenticationView()
        {
            InitializeComponent();
        }

        #endregion Constructor

        #region Event Handler

        /// <summary>
        /// Back only closes this window; no sign-in data is kept.
        /// </summary>
        private void Back_Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();        
        }

        #endregion Events 
    }
}
