// Stand-in for DevExpress.Xpf.Controls' Wizard (outside code that no registry serves), written from 041's callers:
// a selector that shows one page at a time above a row of Back, Next, Cancel and Finish buttons. Each page's
// container (WizardPage) says which buttons it allows; Next runs NextCommand on the page being left, then moves on.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/controls", "DevExpress.Xpf.Controls")]
[assembly: XmlnsPrefix("http://schemas.devexpress.com/winfx/2008/xaml/controls", "dxco")]

namespace DevExpress.Xpf.Controls {
	public class WizardPage : ContentControl {
		public static readonly DependencyProperty AllowBackProperty = Register(nameof(AllowBack));
		public static readonly DependencyProperty AllowNextProperty = Register(nameof(AllowNext));
		public static readonly DependencyProperty AllowCancelProperty = Register(nameof(AllowCancel));
		public static readonly DependencyProperty AllowFinishProperty = Register(nameof(AllowFinish));
		static DependencyProperty Register(string name) {
			// A change may enable or disable a button of the wizard.
			return DependencyProperty.Register(name, typeof(bool), typeof(WizardPage),
				new PropertyMetadata(false, (d, e) => CommandManager.InvalidateRequerySuggested()));
		}
		public bool AllowBack { get { return (bool)GetValue(AllowBackProperty); } set { SetValue(AllowBackProperty, value); } }
		public bool AllowNext { get { return (bool)GetValue(AllowNextProperty); } set { SetValue(AllowNextProperty, value); } }
		public bool AllowCancel { get { return (bool)GetValue(AllowCancelProperty); } set { SetValue(AllowCancelProperty, value); } }
		public bool AllowFinish { get { return (bool)GetValue(AllowFinishProperty); } set { SetValue(AllowFinishProperty, value); } }
	}

	public class Wizard : Selector {
		public static readonly RoutedUICommand BackCommand = new RoutedUICommand("Back", "Back", typeof(Wizard));
		public static readonly RoutedUICommand NextPageCommand = new RoutedUICommand("Next", "Next", typeof(Wizard));
		public static readonly RoutedUICommand CancelWizardCommand = new RoutedUICommand("Cancel", "Cancel", typeof(Wizard));
		public static readonly RoutedUICommand FinishWizardCommand = new RoutedUICommand("Finish", "Finish", typeof(Wizard));
		public static readonly DependencyProperty NextCommandProperty = DependencyProperty.Register(nameof(NextCommand), typeof(ICommand), typeof(Wizard));
		public static readonly DependencyProperty CancelCommandProperty = DependencyProperty.Register(nameof(CancelCommand), typeof(ICommand), typeof(Wizard));
		public static readonly DependencyProperty FinishCommandProperty = DependencyProperty.Register(nameof(FinishCommand), typeof(ICommand), typeof(Wizard));

		static Wizard() {
			var panel = new FrameworkElementFactory(typeof(Grid));
			ItemsPanelProperty.OverrideMetadata(typeof(Wizard), new FrameworkPropertyMetadata(new ItemsPanelTemplate(panel)));
			var root = new FrameworkElementFactory(typeof(DockPanel));
			var buttons = new FrameworkElementFactory(typeof(StackPanel));
			buttons.SetValue(DockPanel.DockProperty, Dock.Bottom);
			buttons.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
			buttons.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Right);
			foreach(RoutedUICommand command in new[] { BackCommand, NextPageCommand, CancelWizardCommand, FinishWizardCommand }) {
				var button = new FrameworkElementFactory(typeof(Button));
				button.SetValue(Button.CommandProperty, command);
				button.SetValue(ContentControl.ContentProperty, command.Text);
				button.SetValue(MarginProperty, new Thickness(4));
				button.SetValue(MinWidthProperty, 75.0);
				buttons.AppendChild(button);
			}
			root.AppendChild(buttons);
			root.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));
			TemplateProperty.OverrideMetadata(typeof(Wizard), new FrameworkPropertyMetadata(new ControlTemplate(typeof(Wizard)) { VisualTree = root }));
		}

		public Wizard() {
			CommandBindings.Add(new CommandBinding(BackCommand, (s, e) => SelectedIndex--, (s, e) => e.CanExecute = SelectedIndex > 0 && Allows(WizardPage.AllowBackProperty)));
			CommandBindings.Add(new CommandBinding(NextPageCommand, (s, e) => Next(), (s, e) => e.CanExecute = SelectedIndex < Items.Count - 1 && Allows(WizardPage.AllowNextProperty)));
			CommandBindings.Add(new CommandBinding(CancelWizardCommand, (s, e) => Run(CancelCommand), (s, e) => e.CanExecute = Allows(WizardPage.AllowCancelProperty)));
			CommandBindings.Add(new CommandBinding(FinishWizardCommand, (s, e) => Run(FinishCommand), (s, e) => e.CanExecute = Allows(WizardPage.AllowFinishProperty)));
		}

		/// <summary>Runs on the page being left, before the wizard moves to the page that then follows it.</summary>
		public ICommand NextCommand { get { return (ICommand)GetValue(NextCommandProperty); } set { SetValue(NextCommandProperty, value); } }
		public ICommand CancelCommand { get { return (ICommand)GetValue(CancelCommandProperty); } set { SetValue(CancelCommandProperty, value); } }
		public ICommand FinishCommand { get { return (ICommand)GetValue(FinishCommandProperty); } set { SetValue(FinishCommandProperty, value); } }

		WizardPage CurrentPage { get { return SelectedIndex < 0 ? null : ItemContainerGenerator.ContainerFromIndex(SelectedIndex) as WizardPage; } }

		bool Allows(DependencyProperty allow) { return CurrentPage != null && (bool)CurrentPage.GetValue(allow); }

		static void Run(ICommand command) {
			if(command != null && command.CanExecute(null)) command.Execute(null);
		}

		void Next() {
			int before = SelectedIndex;
			object leaving = SelectedItem;
			Run(NextCommand);
			// The command may have changed the pages: move to the one that now follows the page left (where it was,
			// if the command removed it).
			int index = Items.IndexOf(leaving);
			int next = index >= 0 ? index + 1 : before;
			if(next < Items.Count) SelectedIndex = next;
		}

		protected override bool IsItemItsOwnContainerOverride(object item) { return item is WizardPage; }
		protected override DependencyObject GetContainerForItemOverride() { return new WizardPage(); }

		protected override void PrepareContainerForItemOverride(DependencyObject element, object item) {
			base.PrepareContainerForItemOverride(element, item);
			ShowSelected();
		}

		protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
			base.OnItemsChanged(e);
			if(SelectedIndex < 0 && Items.Count > 0) SelectedIndex = 0;
		}

		protected override void OnSelectionChanged(SelectionChangedEventArgs e) {
			base.OnSelectionChanged(e);
			ShowSelected();
			CommandManager.InvalidateRequerySuggested();
		}

		/// <summary>Only the selected page is shown; the others are collapsed in the same cell.</summary>
		void ShowSelected() {
			for(int i = 0; i < Items.Count; i++) {
				if(ItemContainerGenerator.ContainerFromIndex(i) is UIElement container)
					container.Visibility = i == SelectedIndex ? Visibility.Visible : Visibility.Collapsed;
			}
		}
	}
}
