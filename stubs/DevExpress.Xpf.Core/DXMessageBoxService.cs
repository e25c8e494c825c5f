// Stand-in for DevExpress's WPF message box service (DevExpress.Xpf.Core; outside code that no registry serves),
// written from 014's callers: IMessageBoxService shown through WPF's MessageBox over the active window.
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Core {
	public class DXMessageBoxService : IMessageBoxService {
		public MessageResult Show(string messageBoxText, string caption, MessageButton button, MessageIcon icon) {
			Window owner = Application.Current?.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive);
			MessageBoxButton buttons = button == MessageButton.OKCancel ? MessageBoxButton.OKCancel
				: button == MessageButton.YesNo ? MessageBoxButton.YesNo
				: button == MessageButton.YesNoCancel ? MessageBoxButton.YesNoCancel : MessageBoxButton.OK;
			MessageBoxImage image = icon == MessageIcon.Error ? MessageBoxImage.Error
				: icon == MessageIcon.Question ? MessageBoxImage.Question
				: icon == MessageIcon.Warning ? MessageBoxImage.Warning
				: icon == MessageIcon.Information ? MessageBoxImage.Information : MessageBoxImage.None;
			// This stub shows the plain WPF MessageBox, owned by the active window if any, unlike
			// DevExpress, whose service shows its own themed message box.
			MessageBoxResult result = owner != null ? MessageBox.Show(owner, messageBoxText, caption, buttons, image) : MessageBox.Show(messageBoxText, caption, buttons, image);
			switch(result) {
				case MessageBoxResult.OK: return MessageResult.OK;
				case MessageBoxResult.Cancel: return MessageResult.Cancel;
				case MessageBoxResult.Yes: return MessageResult.Yes;
				case MessageBoxResult.No: return MessageResult.No;
				default: return MessageResult.None;
			}
		}
	}
}
