/*
 * WPF window that builds its XAML layout and answers the call-button click with a fixed message
 * box; it keeps no state.
 */
using System.Windows;
using System.Windows.Controls;
using MELRERO.Common.Models;
using Azure = Microsoft.WindowsAzure.Storage;

namespace MELRERO.Core.Views.Interprephone
{
    public partial class Phone : Window
    {

        public Phone()
        {
            // Must run before any element named in the XAML is used.
            InitializeComponent();
        }

        private void Button_Call_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("hi");
        }


    }

}
