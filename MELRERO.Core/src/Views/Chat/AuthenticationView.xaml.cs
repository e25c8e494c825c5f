using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows;
using agsXMPP;
using GalaSoft.MvvmLight;
using MELRERO.Common.Lib;
using MELRERO.Common.Models.Chat;
using MELRERO.Core.Services;

namespace MELRERO.Core.Views.Chat
{
    /// <summary>
    /// Interaction logic for AuthenticationView.xaml
    /// </summary>
    public partial class AuthenticationView : Window
    {
        #region Public Properties

        /// <summary>
        /// Called once the user has signed in, before this window closes.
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

        /// <summary>
        /// Signs the user in: the id and password go to every screen through GlobalSettings, and the chat
        /// session takes the user as its current contact.
        /// </summary>
        private void SignIn_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(IMTxtBox.Text) || string.IsNullOrEmpty(PasswordTxtBox.Password))
            {
                MessageBox.Show("Please enter correct email and password");
                return;
            }
            GlobalSettings.UserId = IMTxtBox.Text.Trim();
            GlobalSettings.Password = PasswordTxtBox.Password;
            XmppSession.Session.CurrentUser = new Contact() { Jid = GlobalSettings.UserId, Name = GlobalSettings.UserId, IsOnline = true, Status = "online" };
            OnComplete?.Invoke(this, EventArgs.Empty);
            this.Close();
        }

        private void ForgotPassword_Click(object sender, RoutedEventArgs e)
        {
            new ForgotPassword().Show();
        }

        #endregion Events 
    }
}
