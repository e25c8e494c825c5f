// Stand-in for DevExpress.Mvvm.UI's EventToCommand (outside code that no registry serves), written from 041's
// xaml: a behavior that runs a command when the named event of its element is raised.
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using DevExpress.Mvvm.UI.Interactivity;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/mvvm", "DevExpress.Mvvm.UI")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/mvvm", "DevExpress.Mvvm.UI.Interactivity")]
[assembly: XmlnsPrefix("http://schemas.devexpress.com/winfx/2008/xaml/mvvm", "dxmvvm")]

namespace DevExpress.Mvvm.UI {
	public class EventToCommand : Behavior<FrameworkElement> {
		public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(EventToCommand));
		EventInfo eventInfo;
		Delegate handler;
		public string EventName { get; set; }
		public ICommand Command { get { return (ICommand)GetValue(CommandProperty); } set { SetValue(CommandProperty, value); } }

		protected override void OnAttached() {
			// A behavior has no data context of its own: a plain binding of its command reads the element's.
			Binding binding = BindingOperations.GetBinding(this, CommandProperty);
			if(binding != null && binding.Source == null && binding.RelativeSource == null && binding.ElementName == null)
				BindingOperations.SetBinding(this, CommandProperty, new Binding("DataContext." + binding.Path.Path) { Source = AssociatedObject });
			eventInfo = AssociatedObject.GetType().GetEvent(EventName);
			handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, typeof(EventToCommand).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance));
			eventInfo.AddEventHandler(AssociatedObject, handler);
		}
		protected override void OnDetaching() {
			eventInfo.RemoveEventHandler(AssociatedObject, handler);
		}
		void OnEvent(object sender, EventArgs e) {
			if(Command != null && Command.CanExecute(null)) Command.Execute(null);
		}
	}
}
