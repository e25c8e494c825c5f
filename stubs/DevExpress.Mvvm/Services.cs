// Stand-in for DevExpress.Mvvm's view services and view-model base (outside code that no registry serves), written
// from 014's callers: message boxes shown through WPF's MessageBox, the current window closed through WPF.
using System.Windows;

namespace DevExpress.Mvvm {
	public enum MessageButton { OK, OKCancel, YesNoCancel, YesNo }
	public enum MessageIcon { None, Error, Question, Warning, Information }
	public enum MessageResult { None, OK, Cancel, Yes, No }

	public interface IMessageBoxService {
		MessageResult Show(string messageBoxText, string caption, MessageButton button, MessageIcon icon);
	}
	public interface ICurrentWindowService {
		void Close();
	}

	public static class MessageBoxServiceExtensions {
		public static MessageResult ShowMessage(this IMessageBoxService service, string messageBoxText, string caption, MessageButton button, MessageIcon icon) {
			return service.Show(messageBoxText, caption, button, icon);
		}
		public static MessageBoxResult Show(this IMessageBoxService service, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon) {
			MessageIcon messageIcon = icon == MessageBoxImage.Error ? MessageIcon.Error
				: icon == MessageBoxImage.Warning ? MessageIcon.Warning
				: icon == MessageBoxImage.Question ? MessageIcon.Question
				: icon == MessageBoxImage.Information ? MessageIcon.Information : MessageIcon.None;
			MessageResult result = service.Show(messageBoxText, caption, ToButton(button), messageIcon);
			switch(result) {
				case MessageResult.OK: return MessageBoxResult.OK;
				case MessageResult.Cancel: return MessageBoxResult.Cancel;
				case MessageResult.Yes: return MessageBoxResult.Yes;
				case MessageResult.No: return MessageBoxResult.No;
				default: return MessageBoxResult.None;
			}
		}
		static MessageButton ToButton(MessageBoxButton button) {
			switch(button) {
				case MessageBoxButton.OKCancel: return MessageButton.OKCancel;
				case MessageBoxButton.YesNo: return MessageButton.YesNo;
				case MessageBoxButton.YesNoCancel: return MessageButton.YesNoCancel;
				default: return MessageButton.OK;
			}
		}
	}

	public abstract class ViewModelBase : BindableBase { }
}
