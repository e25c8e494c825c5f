// Stand-in for the bars and context menus of DevExpress.Xpf.Core (namespace DevExpress.Xpf.Bars; DevExpress WPF,
// outside code that no registry serves), written from 014's callers: a popup menu is a WPF Popup that asks
// its Opening handlers first; BarManager's DXContextMenu attached properties open it on an element's right click;
// bar items are content elements; a ControllerBehavior runs its actions on the element it is attached to, at once
// or when a trigger's event is raised.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using DevExpress.Mvvm.UI.Interactivity;

namespace DevExpress.Xpf.Bars {
	public interface IPopupControl { }

	/// <summary>A popup menu: Opening handlers run as it opens, and a cancel closes it again.</summary>
	public class BarPopupBase : Popup, IPopupControl {
		public event CancelEventHandler Opening;
		protected override void OnOpened(EventArgs e) {
			CancelEventArgs args = new CancelEventArgs();
			Opening?.Invoke(this, args);
			if(args.Cancel) {
				IsOpen = false;
				return;
			}
			base.OnOpened(e);
		}
	}
	public class PopupMenu : BarPopupBase { }

	public static class BarManager {
		/// <summary>The popup menu an element opens on a right click, at DXContextMenuPlacement of DXContextMenuPlacementTarget (else of the element).</summary>
		public static readonly DependencyProperty DXContextMenuProperty = DependencyProperty.RegisterAttached("DXContextMenu", typeof(IPopupControl), typeof(BarManager),
			new PropertyMetadata(null, (d, e) => {
				if(!(d is UIElement element)) return;
				element.MouseRightButtonUp -= OnMouseRightButtonUp;
				if(e.NewValue != null) element.MouseRightButtonUp += OnMouseRightButtonUp;
			}));
		public static readonly DependencyProperty DXContextMenuPlacementTargetProperty = DependencyProperty.RegisterAttached("DXContextMenuPlacementTarget", typeof(UIElement), typeof(BarManager));
		public static readonly DependencyProperty DXContextMenuPlacementProperty = DependencyProperty.RegisterAttached("DXContextMenuPlacement", typeof(PlacementMode), typeof(BarManager),
			new PropertyMetadata(PlacementMode.MousePoint));
		static void OnMouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
			DependencyObject d = (DependencyObject)sender;
			if(!(GetDXContextMenu(d) is Popup popup)) return;
			popup.PlacementTarget = (UIElement)d.GetValue(DXContextMenuPlacementTargetProperty) ?? (UIElement)sender;
			popup.Placement = (PlacementMode)d.GetValue(DXContextMenuPlacementProperty);
			popup.IsOpen = true;
			e.Handled = true;
		}
		public static IPopupControl GetDXContextMenu(DependencyObject d) { return (IPopupControl)d.GetValue(DXContextMenuProperty); }
		public static void SetDXContextMenu(DependencyObject d, IPopupControl value) { d.SetValue(DXContextMenuProperty, value); }
		public static void SetDXContextMenuPlacementTarget(DependencyObject d, UIElement value) { d.SetValue(DXContextMenuPlacementTargetProperty, value); }
		public static void SetDXContextMenuPlacement(DependencyObject d, PlacementMode value) { d.SetValue(DXContextMenuPlacementProperty, value); }
	}

	public static class BarManagerHelper {
		/// <summary>The popup menu that holds element, found up its logical or visual tree.</summary>
		public static BarPopupBase GetPopup(DependencyObject element) {
			while(element != null && !(element is BarPopupBase))
				element = LogicalTreeHelper.GetParent(element) ?? (element is Visual ? VisualTreeHelper.GetParent(element) : null);
			return (BarPopupBase)element;
		}
	}

	public static class BarNameScope {
		/// <summary>Marks an element whose bar items form their own name scope.</summary>
		public static readonly DependencyProperty IsScopeOwnerProperty = DependencyProperty.RegisterAttached("IsScopeOwner", typeof(bool), typeof(BarNameScope), new PropertyMetadata(false));
		public static bool GetIsScopeOwner(DependencyObject d) { return (bool)d.GetValue(IsScopeOwnerProperty); }
		public static void SetIsScopeOwner(DependencyObject d, bool value) { d.SetValue(IsScopeOwnerProperty, value); }
	}

	public class BarItem : FrameworkContentElement {
		public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.Register("IsVisible", typeof(bool), typeof(BarItem), new PropertyMetadata(true));
		public bool IsVisible { get { return (bool)GetValue(IsVisibleProperty); } set { SetValue(IsVisibleProperty, value); } }
	}
	public class ItemClickEventArgs : RoutedEventArgs {
		public ItemClickEventArgs(BarItem item) { Item = item; }
		public BarItem Item { get; }
	}
	public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);
	public class BarCheckItem : BarItem {
		public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool?), typeof(BarCheckItem),
			new PropertyMetadata(false, (d, e) => ((BarCheckItem)d).CheckedChanged?.Invoke(d, new ItemClickEventArgs((BarItem)d))));
		public bool? IsChecked { get { return (bool?)GetValue(IsCheckedProperty); } set { SetValue(IsCheckedProperty, value); } }
		public event ItemClickEventHandler CheckedChanged;
	}

	/// <summary>A change to make on the element a ControllerBehavior is attached to (add an item, hide one...).</summary>
	public interface IControllerAction {
		void Execute(DependencyObject context);
	}
	public enum ActionExecutionMode { ExecuteAll, OnEvent, OnAssociatedObjectChanged, ExecuteWhenTriggered }
	/// <summary>Runs the behavior's actions when the associated object raises EventName; ExecuteOnce only the first time.</summary>
	public class ActionTrigger {
		public string EventName { get; set; }
		public bool ExecuteOnce { get; set; }
		internal bool Executed { get; set; }
	}

	public class ControllerBehavior : Behavior<DependencyObject> {
		public static readonly DependencyProperty ActionsProperty = DependencyProperty.Register("Actions", typeof(ObservableCollection<IControllerAction>), typeof(ControllerBehavior), new PropertyMetadata(null));
		readonly System.Collections.Generic.List<Tuple<EventInfo, Delegate>> handlers = new System.Collections.Generic.List<Tuple<EventInfo, Delegate>>();
		public ControllerBehavior() { SetCurrentValue(ActionsProperty, new ObservableCollection<IControllerAction>()); }
		public ObservableCollection<IControllerAction> Actions { get { return (ObservableCollection<IControllerAction>)GetValue(ActionsProperty); } }
		public ObservableCollection<ActionTrigger> Triggers { get; } = new ObservableCollection<ActionTrigger>();
		public ActionExecutionMode ExecutionMode { get; set; }

		public void Execute() {
			if(!IsAttached || Actions == null) return;
			foreach(IControllerAction action in Actions)
				action.Execute(AssociatedObject);
		}
		protected override void OnAttached() {
			base.OnAttached();
			foreach(ActionTrigger trigger in Triggers) {
				EventInfo info = AssociatedObject.GetType().GetEvent(trigger.EventName ?? string.Empty);
				if(info == null) continue;
				ActionTrigger current = trigger;
				EventHandler handler = (s, e) => OnTriggered(current);
				Delegate typed = Delegate.CreateDelegate(info.EventHandlerType, handler.Target, handler.Method);
				info.AddEventHandler(AssociatedObject, typed);
				handlers.Add(Tuple.Create(info, typed));
			}
			if(ExecutionMode == ActionExecutionMode.ExecuteAll || ExecutionMode == ActionExecutionMode.OnAssociatedObjectChanged)
				Execute();
		}
		protected override void OnDetaching() {
			foreach(Tuple<EventInfo, Delegate> handler in handlers)
				handler.Item1.RemoveEventHandler(AssociatedObject, handler.Item2);
			handlers.Clear();
			base.OnDetaching();
		}
		void OnTriggered(ActionTrigger trigger) {
			if(trigger.ExecuteOnce && trigger.Executed) return;
			trigger.Executed = true;
			Execute();
		}
	}

	/// <summary>Attached colour and enabled state of a glyph image (not drawn here).</summary>
	public static class ImageColorizer {
		public static readonly DependencyProperty ColorProperty = DependencyProperty.RegisterAttached("Color", typeof(Color), typeof(ImageColorizer), new PropertyMetadata(Colors.Transparent));
		public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached("IsEnabled", typeof(bool), typeof(ImageColorizer), new PropertyMetadata(false));
		public static void SetColor(DependencyObject d, Color value) { d.SetValue(ColorProperty, value); }
		public static Color GetColor(DependencyObject d) { return (Color)d.GetValue(ColorProperty); }
		public static void SetIsEnabled(DependencyObject d, bool value) { d.SetValue(IsEnabledProperty, value); }
		public static bool GetIsEnabled(DependencyObject d) { return (bool)d.GetValue(IsEnabledProperty); }
	}
}

namespace DevExpress.Xpf.Core.Native {
	/// <summary>An action that waits while postpone() says so; PerformForce runs the waiting one now.</summary>
	public class PostponedAction {
		readonly Func<bool> postpone;
		Action pending;
		public PostponedAction(Func<bool> postpone) { this.postpone = postpone; }
		public void PerformPostpone(Action action) {
			if(postpone()) pending = action;
			else action();
		}
		public void PerformForce() {
			Action action = pending;
			pending = null;
			action?.Invoke();
		}
	}
}

namespace DevExpress.Xpf.Bars.Automation {
	/// <summary>The UI Automation peer that navigable controls' peers derive from: a framework element's peer.</summary>
	public class BaseNavigationAutomationPeer : System.Windows.Automation.Peers.FrameworkElementAutomationPeer {
		public BaseNavigationAutomationPeer(FrameworkElement owner) : base(owner) { }
	}
}
