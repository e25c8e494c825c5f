using System.Windows.Controls;

namespace MELRERO.Core.Views.Dictation
{
    /// <summary>
    /// Interaction logic for Language.xaml
    /// </summary>
    public partial class Language : UserControl
    {
        /// <summary>
        /// Empty user control; it only builds its XAML.
        /// </summary>
        public Language()
        {
            InitializeComponent();
        }
    }
}
