/*
 * Part of the scheduler control handles clipboard teardown, resource grouping, appointment windows
 * and measuring, and a separate options object wires four optional context menus to the scheduler.
 * When attached, OptionsContextMenu attaches four action behaviors to the scheduler and then
 * applies each menu that is already set. Each menu becomes a logical child of the scheduler and
 * gets its own behavior, bound to the matching actions collection and run on the menu's first
 * Opening. Each Opening raises the scheduler's PopupMenuShowing event and may cancel the menu.
 * Detaching undoes these steps in reverse order.
 */
using DevExpress.Utils;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Internal;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Automation.Peers;
using DevExpress.Xpf.Scheduling.Automation;
using DevExpress.Xpf.Bars;
using System.Collections.ObjectModel;
using DevExpress.Xpf.Scheduling.Visual;
using DevExpress.XtraScheduler.Services;
using DevExpress.XtraScheduler.Native;
using DevExpress.Xpf.Utils;
using DevExpress.Data.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Mvvm;
using DevExpress.Xpf.Scheduling.Internal;
using System.Collections.Concurrent;

namespace DevExpress.Xpf.Scheduling {
	public partial class SchedulerControl : SchedulerControlBase, ITimeZoneHost, IAppointmentFlyoutProvider {
		/// <summary>
		/// Unsubscribes before freeing resources and sets the field to null, so a second call does
		/// nothing.
		/// </summary>
		private void FinalizeClipboard() {
			if (clipboardListener != null) {
				clipboardListener.OnClipboardChanged -= OnClipboardContentChanged;
				clipboardListener.FreeResources();
				clipboardListener = null;
			}
		}
		/// <summary>
		/// Makes the paste command query CanExecute again when the clipboard changes, so bound UI
		/// can enable or disable Paste; a command that is not a DelegateCommand is left alone.
		/// </summary>
		void OnClipboardContentChanged(object sender, EventArgs e) {
			var pasteCommand = Commands.PasteFromClipboardCommand as DelegateCommand;
			if (pasteCommand != null) pasteCommand.RaiseCanExecuteChanged();
		}
		/// <summary>
		/// Falls back to no grouping with one placeholder resource when grouping is off or no
		/// resource is visible. That branch acts only if ActualGroupType is not already None, so
		/// repeated calls queue nothing and leave visibleResources as it is. Otherwise it always
		/// copies the visible resources and queues a view update. For example, GroupType Resource
		/// with three visible resources gives those three; if the count drops to zero, the list
		/// becomes the single empty resource.
		/// </summary>
		internal void UpdateActualGroupTypeAndVisibleResources() {
			if (GroupType == SchedulerGroupType.None || ResourceItems.VisibleResources.Count == 0) {
				if (ActualGroupType != SchedulerGroupType.None) {
					ActualGroupType = SchedulerGroupType.None;
					visibleResources.Clear();
					visibleResources.Add(ResourceItemEmpty.Resource);
					CellSelectionController.ClearSelectedResource();
					QueueApplyChanges(DevExpress.Xpf.Scheduling.Internal.SchedulerChangeActions.ActiveViewChanged);
				}
			}
			else {
				ActualGroupType = GroupType;
				visibleResources.Clear();
				visibleResources.AddRange(ResourceItems.VisibleResources);
				QueueApplyChanges(DevExpress.Xpf.Scheduling.Internal.SchedulerChangeActions.ActiveViewChanged);
			}
		}
		/// <summary>
		/// Only Remove and Reset are handled; other collection actions leave open windows alone.
		/// </summary>
		void OnAppointmentItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			var openedWindows = WindowsBehavior.OpenAppointmentWindows;
			switch (e.Action) {
				case NotifyCollectionChangedAction.Remove:
					foreach (AppointmentItem item in e.OldItems) {
						Window window;
						if (openedWindows.TryGetValue(item, out window))
							ForceCloseAppointmentWindow(window);
					}
					break;
				// Reset carries no old items, so every open appointment window is closed.
				case NotifyCollectionChangedAction.Reset:
					// The keys are copied first, so the loop does not enumerate the dictionary
					// while windows close.
					var removedItems = openedWindows.Keys.ToList();
					foreach (AppointmentItem item in removedItems)
						ForceCloseAppointmentWindow(openedWindows[item]);
					break;
			}
		}
		/// <summary>
		/// The window's DataContext must be an AppointmentWindowViewModel, or the cast throws. The
		/// flag is set before Close so the view model sees it during closing.
		/// </summary>
		void ForceCloseAppointmentWindow(Window window) {
			((AppointmentWindowViewModel)window.DataContext).ForceCloseWindow = true;
			window.Close();
		}
		protected override Size MeasureOverride(Size avSize) {
			if (!ViewModelBase.IsInDesignMode && !AllowInfiniteSize) {
				// Positive infinity arrives when a parent does not limit size in that direction,
				// as a vertical StackPanel does for height.
				if (double.IsPositiveInfinity(avSize.Width) || double.IsPositiveInfinity(avSize.Height)) {
					throw new InvalidOperationException("By default, the SchedulerControl does not allow an infinite width or height. To overcome this, place the SchedulerControl into a container that will give a finite width and height to the SchedulerControl, or manually specify the SchedulerControl's Width/MaxWidth and Height/MaxHeight. Note that you can also avoid this exception by setting the static SchedulerControl.AllowInfiniteSize property to True.");
				}
			}
			return base.MeasureOverride(avSize);
		}
		protected override AutomationPeer OnCreateAutomationPeer() {
			return new SchedulerAutomationPeer(this);
		}
	}
	public class OptionsContextMenu : SchedulerFreezableComponent {
		public static readonly DependencyProperty AppointmentContextMenuProperty;
		public static readonly DependencyProperty AppointmentDropContextMenuProperty;
		public static readonly DependencyProperty CellContextMenuProperty;
		public static readonly DependencyProperty TimeRulerContextMenuProperty;
		/// <summary>
		/// Each property defaults to null, and its change callback passes the old and new menu with
		/// the matching ContextMenuType.
		/// </summary>
		static OptionsContextMenu() {
			DependencyPropertyRegistrator<OptionsContextMenu>.New()
				.Register(x => x.AppointmentContextMenu, out AppointmentContextMenuProperty, (BarPopupBase)null,
					(x, oldValue, newValue) => x.OnContextMenuChanged(oldValue, newValue, ContextMenuType.AppointmentContextMenu))
				.Register(x => x.AppointmentDropContextMenu, out AppointmentDropContextMenuProperty, (BarPopupBase)null,
					(x, oldValue, newValue) => x.OnContextMenuChanged(oldValue, newValue, ContextMenuType.AppointmentDropContextMenu))
				.Register(x => x.CellContextMenu, out CellContextMenuProperty, (BarPopupBase)null,
					(x, oldValue, newValue) => x.OnContextMenuChanged(oldValue, newValue, ContextMenuType.CellContextMenu))
				.Register(x => x.TimeRulerContextMenu, out TimeRulerContextMenuProperty, (BarPopupBase)null,
					(x, oldValue, newValue) => x.OnContextMenuChanged(oldValue, newValue, ContextMenuType.TimeRulerContextMenu));
		}
		/// <summary>
		/// These four collections are owned by the scheduler-level behaviors. The per-menu
		/// behaviors bind to them by property path instead of holding their own lists.
		/// </summary>
		public ObservableCollection<IControllerAction> AppointmentContextMenuActions { get { return appointmentContextMenuControllerBehavior.Actions; } }
		public ObservableCollection<IControllerAction> AppointmentDropContextMenuActions { get { return appointmentDropContextMenuControllerBehavior.Actions; } }
		public ObservableCollection<IControllerAction> CellContextMenuActions { get { return cellContextMenuControllerBehavior.Actions; } }
		public ObservableCollection<IControllerAction> TimeRulerContextMenuActions { get { return timeRulerContextMenuControllerBehavior.Actions; } }
		[Description("Gets or sets the appointment context menu. This is a dependency property.")]
		public BarPopupBase AppointmentContextMenu {
			get { return (BarPopupBase)GetValue(AppointmentContextMenuProperty); }
			set { SetValue(AppointmentContextMenuProperty, value); }
		}
		[Description("Gets or sets the appointment drop context menu. This is a dependency property.")]
		public BarPopupBase AppointmentDropContextMenu {
			get { return (BarPopupBase)GetValue(AppointmentDropContextMenuProperty); }
			set { SetValue(AppointmentDropContextMenuProperty, value); }
		}
		[Description("Gets or sets the cell context menu. This is a dependency property.")]
		public BarPopupBase CellContextMenu {
			get { return (BarPopupBase)GetValue(CellContextMenuProperty); }
			set { SetValue(CellContextMenuProperty, value); }
		}
		[Description("Gets or sets the time ruler context menu. This is a dependency property.")]
		public BarPopupBase TimeRulerContextMenu {
			get { return (BarPopupBase)GetValue(TimeRulerContextMenuProperty); }
			set { SetValue(TimeRulerContextMenuProperty, value); }
		}
		/// <summary>
		/// Created once in the constructor with ExecuteAll, attached to the scheduler in
		/// OnAttachedCore and detached in OnDetachingCore.
		/// </summary>
		readonly ControllerBehavior appointmentContextMenuControllerBehavior;
		readonly ControllerBehavior appointmentDropContextMenuControllerBehavior;
		readonly ControllerBehavior cellContextMenuControllerBehavior;
		readonly ControllerBehavior timeRulerContextMenuControllerBehavior;
		readonly PostponedAction performAttachAction;
		/// <summary>
		/// Set only when the postponed attach work runs. It gates OnContextMenuChanged and decides
		/// whether OnDetachingCore runs.
		/// </summary>
		bool attachPerformed;
		SchedulerControl Scheduler { get { return (SchedulerControl)Owner; } }
		public OptionsContextMenu() {
			appointmentContextMenuControllerBehavior = new ControllerBehavior() { ExecutionMode = ActionExecutionMode.ExecuteAll };
			appointmentDropContextMenuControllerBehavior = new ControllerBehavior() { ExecutionMode = ActionExecutionMode.ExecuteAll };
			cellContextMenuControllerBehavior = new ControllerBehavior() { ExecutionMode = ActionExecutionMode.ExecuteAll };
			timeRulerContextMenuControllerBehavior = new ControllerBehavior() { ExecutionMode = ActionExecutionMode.ExecuteAll };
			performAttachAction = new PostponedAction(() => { return true; });
		}
		/// <summary>
		/// The attach work is handed to performAttachAction and forced through a dispatcher
		/// callback, so it runs after the current dispatcher work.
		/// </summary>
		protected override void OnAttached() {
			base.OnAttached();
			performAttachAction.PerformPostpone(() => {
				attachPerformed = true;
				OnAttachedCore();
			});
			Dispatcher.BeginInvoke(new Action(performAttachAction.PerformForce));
		}
		protected override void OnDetaching() {
			// Forces any attach work still pending, so attachPerformed reflects it before deciding
			// whether to undo it.
			performAttachAction.PerformForce();
			if (attachPerformed)
				OnDetachingCore();
			// Cleared only after OnDetachingCore, because OnContextMenuChanged returns early when
			// attachPerformed is false.
			attachPerformed = false;
			base.OnDetaching();
		}
		void OnAttachedCore() {
			appointmentContextMenuControllerBehavior.Attach(Scheduler);
			appointmentDropContextMenuControllerBehavior.Attach(Scheduler);
			cellContextMenuControllerBehavior.Attach(Scheduler);
			timeRulerContextMenuControllerBehavior.Attach(Scheduler);
			// Menus set before attach were ignored by the guard in OnContextMenuChanged, so each
			// current value is applied here as a change from null.
			OnContextMenuChanged(null, AppointmentContextMenu, ContextMenuType.AppointmentContextMenu);
			OnContextMenuChanged(null, AppointmentDropContextMenu, ContextMenuType.AppointmentDropContextMenu);
			OnContextMenuChanged(null, CellContextMenu, ContextMenuType.CellContextMenu);
			OnContextMenuChanged(null, TimeRulerContextMenu, ContextMenuType.TimeRulerContextMenu);
		}
		/// <summary>
		/// Menus are removed first, while the behaviors are still attached. Each one is replayed as
		/// a change to null.
		/// </summary>
		void OnDetachingCore() {
			OnContextMenuChanged(AppointmentContextMenu, null, ContextMenuType.AppointmentContextMenu);
			OnContextMenuChanged(AppointmentDropContextMenu, null, ContextMenuType.AppointmentDropContextMenu);
			OnContextMenuChanged(CellContextMenu, null, ContextMenuType.CellContextMenu);
			OnContextMenuChanged(TimeRulerContextMenu, null, ContextMenuType.TimeRulerContextMenu);
			appointmentContextMenuControllerBehavior.Detach();
			appointmentDropContextMenuControllerBehavior.Detach();
			cellContextMenuControllerBehavior.Detach();
			timeRulerContextMenuControllerBehavior.Detach();
		}
		void OnContextMenuChanged(BarPopupBase oldValue, BarPopupBase newValue, ContextMenuType menuType) {
			// Property changes before the postponed attach has run are ignored here;
			// OnAttachedCore applies them later.
			if (!IsAttached || !attachPerformed)
				return;
			if (oldValue != null) {
				Owner.RemoveLogicalChild(oldValue);
				ClearMenuControllerBehavior(oldValue);
				oldValue.Opening -= GetOpeningHandler(menuType);
			}
			if (newValue != null) {
				Owner.AddLogicalChild(newValue);
				SetMenuControllerBehavior(newValue, menuType);
				newValue.Opening += GetOpeningHandler(menuType);
			}
		}
		/// <summary>
		/// The binding path is the scheduler's options property name plus the actions property
		/// name, for example that name followed by ".CellContextMenuActions". The trigger runs the
		/// actions once, on the menu's first Opening event.
		/// </summary>
		void SetMenuControllerBehavior(BarPopupBase menu, ContextMenuType menuType) {
			var controllerBehaviorCore = new ContextMenuControllerBehavior();
			string menuActionsPropertyName = SchedulerControl.OptionsContextMenuProperty.Name + "." + GetMenuActionsPropertyName(menuType);
			BindingOperations.SetBinding(controllerBehaviorCore, ControllerBehavior.ActionsProperty, new System.Windows.Data.Binding(menuActionsPropertyName) { Source = Scheduler });
			controllerBehaviorCore.Triggers.Add(new ActionTrigger() { EventName = "Opening", ExecuteOnce = true});
			controllerBehaviorCore.ExecutionMode = ActionExecutionMode.ExecuteWhenTriggered;
			Interaction.GetBehaviors(menu).Add(controllerBehaviorCore);
		}
		/// <summary>
		/// Expects the behavior added by SetMenuControllerBehavior to be present, since First
		/// throws when the menu has none. The binding is cleared after removal so the behavior
		/// stops tracking the actions collection.
		/// </summary>
		void ClearMenuControllerBehavior(BarPopupBase menu) {
			var behavior = Interaction.GetBehaviors(menu).OfType<ContextMenuControllerBehavior>().First();
			Interaction.GetBehaviors(menu).Remove(behavior);
			BindingOperations.ClearBinding(behavior, ControllerBehavior.ActionsProperty);
		}
		/// <summary>
		/// ExpressionHelper returns the property name, so the binding path follows any rename.
		/// Unknown menu types throw.
		/// </summary>
		string GetMenuActionsPropertyName(ContextMenuType menuType) {
			switch (menuType) {
				case ContextMenuType.AppointmentContextMenu: return ExpressionHelper.GetPropertyName(() => AppointmentContextMenuActions);
				case ContextMenuType.AppointmentDropContextMenu: return ExpressionHelper.GetPropertyName(() => AppointmentDropContextMenuActions);
				case ContextMenuType.CellContextMenu: return ExpressionHelper.GetPropertyName(() => CellContextMenuActions);
				case ContextMenuType.TimeRulerContextMenu: return ExpressionHelper.GetPropertyName(() => TimeRulerContextMenuActions);
				default: throw new NotImplementedException();
			}
		}
		/// <summary>
		/// Returns named methods, so the delegate built for -= matches the one added with += and
		/// unsubscribing works.
		/// </summary>
		System.ComponentModel.CancelEventHandler GetOpeningHandler(ContextMenuType menuType) {
			switch (menuType) {
				case ContextMenuType.AppointmentContextMenu: return OnAppointmentContextMenuOpening;
				case ContextMenuType.AppointmentDropContextMenu: return OnAppointmentDropContextMenuOpening;
				case ContextMenuType.CellContextMenu: return OnCellContextMenuOpening;
				case ContextMenuType.TimeRulerContextMenu: return OnTimeRulerContextMenuOpening;
				default: throw new NotImplementedException();
			}
		}
		void OnAppointmentContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs e) { OnContextMenuOpening(sender, e, ContextMenuType.AppointmentContextMenu); }
		void OnAppointmentDropContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs e) { OnContextMenuOpening(sender, e, ContextMenuType.AppointmentDropContextMenu); }
		void OnCellContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs e) { OnContextMenuOpening(sender, e, ContextMenuType.CellContextMenu); }
		void OnTimeRulerContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs e) { OnContextMenuOpening(sender, e, ContextMenuType.TimeRulerContextMenu); }
		/// <summary>
		/// A cancel from a PopupMenuShowing handler suppresses the menu; only when no handler
		/// cancels is the locker checked. Unlock runs on every opening, so a lock affects at most
		/// the next opening attempt.
		/// </summary>
		void OnContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs e, ContextMenuType menuType) {
			var popup = (BarPopupBase)sender;
			var eventArgs = new PopupMenuShowingEventArgs(popup, menuType);
			Scheduler.RaisePopupMenuShowing(eventArgs);
			e.Cancel = eventArgs.Cancel || Scheduler.ContextMenuLocker.CheckLockMenu(menuType);
			Scheduler.ContextMenuLocker.Unlock();
		}
		/// <summary>
		/// A distinct subclass, so ClearMenuControllerBehavior can find the behavior added here
		/// among other behaviors on the menu.
		/// </summary>
		class ContextMenuControllerBehavior : ControllerBehavior { }
	}
}
