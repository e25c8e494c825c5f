using System.Windows;
using System.Windows.Controls;

namespace MELRERO.Core.Views.Chat
{
    /// <summary>
    /// Interaction logic for ConversationView.xaml
    /// </summary>
    public partial class ConversationView : Window
    {
        /// <summary>
        /// Only loads the XAML; the conversation list starts with no items.
        /// </summary>
        public ConversationView()
        {
            InitializeComponent();
        }
    }
}
