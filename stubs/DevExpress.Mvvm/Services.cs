// Stand-in for DevExpress.Mvvm's view services and view-model base (outside code that no registry serves), written
// from 014's callers: message boxes shown through WPF's MessageBox, the current window closed through WPF.
using System.Windows;

namespace DevExpress.Mvvm {
	public enum MessageButton { OK, OKCancel, YesNoCancel, YesNo }
	public enum MessageIcon { None, Error, Question, Warning, Information }
	public enum MessageResult { None, OK, Cancel, Yes, No }

	public interface IMessageBoxService {
		/// <summary>
		/// This stub's Show takes no default result, unlike DevExpress's IMessageBoxService.Show,
		/// which also takes the result that is preselected when the box opens.
		/// </summary>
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

	/// <summary>The services a view model can reach (a window service, a message box service...), by type.</summary>
	public interface IServiceContainer {
		void RegisterService(object service);
		T GetService<T>() where T : class;
	}
	public class ServiceContainer : IServiceContainer {
		readonly System.Collections.Generic.List<object> services = new System.Collections.Generic.List<object>();
		public void RegisterService(object service) { if(service != null && !services.Contains(service)) services.Add(service); }
		public T GetService<T>() where T : class {
			for(int i = services.Count - 1; i >= 0; i--)
				if(services[i] is T service) return service;
			return null;
		}
	}
	public interface ISupportServices {
		IServiceContainer ServiceContainer { get; }
	}
	public static class ViewModelExtensions {
		public static T GetService<T>(this ISupportServices viewModel) where T : class { return viewModel.ServiceContainer.GetService<T>(); }
	}
	public abstract class ViewModelBase : BindableBase, ISupportServices {
		public IServiceContainer ServiceContainer { get; } = new ServiceContainer();
		/// <summary>True while a designer hosts the view.</summary>
		public static bool IsInDesignMode { get { return (bool)System.ComponentModel.DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(System.Windows.DependencyObject)).DefaultValue; } }
	}
}
