/*
 * Code-behind for a WPF splash window whose constructor only builds the window's markup-defined
 * content.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows;
using System.Windows.Controls;

namespace MELRERO.Core.Views.Dictation
{
    /// <summary>
    /// Interaction logic for SplashScreen.xaml
    /// </summary>
    public partial class SplashScreen : Window
    {
        public SplashScreen()
        {
            // Loads the XAML markup, and named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
