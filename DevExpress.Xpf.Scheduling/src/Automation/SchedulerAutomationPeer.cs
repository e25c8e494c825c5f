/*
 * Exposes the scheduler and its appointments to UI Automation as a list of selectable list items.
 * The scheduler peer builds its children on demand from the first visible view control.
 * Appointment controls in the all-day and main scroll viewers become AppointmentAutomationPeer
 * items, and a list-style view adds its grid's own peer. Selection is read back from the item
 * peers, and each item peer selects or deselects by setting IsSelected on its appointment's view
 * model. Both peers listen to their control's property changes through weak handlers: the
 * scheduler peer raises StructureChanged when the active view changes, and an item peer raises
 * selection events when its IsSelected flips.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Bars.Automation;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.Visual;
using DevExpress.Xpf.Scheduling.Panels;

namespace DevExpress.Xpf.Scheduling.Automation {

	public class SchedulerAutomationPeer : BaseNavigationAutomationPeer, ISelectionProvider {

		public SchedulerControl Owner {
			get { return (SchedulerControl)base.Owner; }
		}

		/// <summary>
		/// Clients may select any number of appointments at once, and the next property allows the
		/// selection to be empty.
		/// </summary>
		public bool CanSelectMultiple {
			get { return true; }
		}

		public bool IsSelectionRequired {
			get { return false; }
		}

		/// <summary>
		/// The subscription goes through a WeakEventHandler. The first lambda forwards each event
		/// to this peer, the second detaches the handler from the control, and the third builds the
		/// delegate that is attached.
		/// </summary>
		public SchedulerAutomationPeer(SchedulerControl owner) : base(owner) {
			this.Owner.DependencyPropertyChanged += new DevExpress.Data.Utils.WeakEventHandler<SchedulerAutomationPeer, DependencyPropertyChangedEventArgs, DependencyPropertyChangedEventHandler>(this,
				(x, sender, e) => x.OnDependencyPropertyChanged(sender, e),
				(wh, o) => ((SchedulerControl)o).DependencyPropertyChanged -= wh.Handler,
				wh => new DependencyPropertyChangedEventHandler(wh.OnEvent)).Handler;
		}

		/// <summary>
		/// Returns an empty array when there is no active view or the view is not scheduler-style.
		/// Otherwise it rebuilds the children and keeps the appointment peers whose control reports
		/// IsSelected.
		/// </summary>
		public IRawElementProviderSimple[] GetSelection() {
			if (Owner.ActiveView == null)
				return new IRawElementProviderSimple[0];
			if (Owner.ActiveView.SchedulerViewBase != null) {
				return GetChildrenCore().OfType<AppointmentAutomationPeer>()
					.Where(x => x.IsSelected)
					.Select(x => ProviderFromPeer(x))
					.ToArray();
			}

			return new IRawElementProviderSimple[0];
		}

		/// <summary>
		/// Only the Selection pattern is served; every other pattern request returns null.
		/// </summary>
		public override object GetPattern(PatternInterface patternInterface) {
			if (patternInterface == PatternInterface.Selection)
				return this;
			return null;
		}

		protected override AutomationControlType GetAutomationControlTypeCore() {
			return AutomationControlType.List;
		}

		protected override string GetLocalizedControlTypeCore() {
			return SchedulerLocalizer.GetString(SchedulerStringId.Caption_SchedulerControl);
		}

		/// <summary>
		/// The name is the localized control caption followed by ", ", the view caption, ", " and
		/// the visible interval. The lambda reads ActiveView, so it is invoked only after the null
		/// check below.
		/// </summary>
		protected override string GetNameCore() {
			Func<SchedulerStringId, IFormatProvider, string> func = (SchedulerStringId id, IFormatProvider provider) => SchedulerLocalizer.GetString(id) + ", " + Owner.ActiveView.VisibleInterval.ToString(provider);
			string caption = null;
			if (Owner.ActiveView != null)
				switch (Owner.ActiveView.Type) {
					case ViewType.DayView:
						caption = func(SchedulerStringId.Caption_DayView, new DateTimeRangeFormatProviderWithTimeOfDay());
						break;
					case ViewType.WeekView:
						caption = func(SchedulerStringId.Caption_WeekView, new DateTimeRangeFormatProviderWithTimeOfDay());
						break;
					case ViewType.WorkWeekView:
						caption = func(SchedulerStringId.Caption_WorkWeekView, new DateTimeRangeFormatProviderWithTimeOfDay());
						break;
					case ViewType.MonthView:
						caption = func(SchedulerStringId.Caption_MonthView, new DateTimeRangeFormatProviderWithTimeOfDay());
						break;
					case ViewType.TimelineView:
						caption = func(SchedulerStringId.Caption_TimelineView, new DateTimeRangeFormatProviderWithTimeOfDay());
						break;
					// Agenda and list views format the interval with dates only, while the views
					// above also show time of day. A view type missing from this switch leaves
					// caption null, so the name is just the control caption.
					case ViewType.AgendaView:
						caption = func(SchedulerStringId.Caption_AgendaView, new DateTimeRangeFormatProviderWithDateOnly());
						break;
					case ViewType.ListView:
						caption = func(SchedulerStringId.Caption_ListView, new DateTimeRangeFormatProviderWithDateOnly());
						break;
				}

			return caption == null ? GetLocalizedControlTypeCore() : GetLocalizedControlTypeCore() + ", " + caption;
		}

		/// <summary>
		/// Children are rebuilt on every call, so appointment peers are new instances each time.
		/// When both a scheduler view and a list view are present, the scheduler's appointments
		/// come first and the grid follows.
		/// </summary>
		protected override List<AutomationPeer> GetChildrenCore() {
			var result = new List<AutomationPeer>();
			if (Owner.ActiveView == null) return result;
			if (Owner.ActiveView.SchedulerViewBase != null)  {		
				result.AddRange(GetSchedulerViewChildren().Select(x => CreatePeerForElement(x)).ToList());
			}
			if (Owner.ActiveView.ListViewBase != null) 
				result.AddRange(GetListViewChildren().Select(x => CreatePeerForElement(x)).ToList());
			return result;
		}

		/// <summary>
		/// When the active view changes, the child list is rebuilt. When keyboard focus moves
		/// inside the scheduler, the peer takes automation focus, but nothing is done when focus
		/// leaves.
		/// </summary>
		void OnDependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e) {
			if (ReferenceEquals(e.Property, SchedulerControl.ActiveViewProperty))
				RaiseStructureChanged();
			if (ReferenceEquals(e.Property, UIElement.IsKeyboardFocusWithinProperty) && Equals(e.NewValue, true))
				SetFocusCore();
		}

		/// <summary>
		/// The cache reset and the StructureChanged event are queued on the dispatcher, so they run
		/// after the current property-change notification has returned.
		/// </summary>
		void RaiseStructureChanged() {
			this.Dispatcher.BeginInvoke((Action)delegate{
				ResetChildrenCache();	
				RaiseAutomationEvent(AutomationEvents.StructureChanged);
			});
		}

		/// <summary>
		/// All-day appointments are listed before the main area, and only while the all-day scroll
		/// viewer is visible. The main scroll viewer is used whenever it exists.
		/// </summary>
		List<FrameworkElement> GetSchedulerViewChildren() {
			List<FrameworkElement> result = new List<FrameworkElement>();
			ViewControlBase viewControl = GetViewControl();
			if (viewControl == null)
				return result;
			if (viewControl.AllDayScrollViewer != null && viewControl.AllDayScrollViewer.IsVisible)
				result.AddRange(GetAppointments(viewControl.AllDayScrollViewer));
			if (viewControl.ScrollViewer != null) 
				result.AddRange(GetAppointments(viewControl.ScrollViewer));
			return result;
		}
		List<FrameworkElement> GetListViewChildren() {
			List<FrameworkElement> result = new List<FrameworkElement>();
			ViewControlBase viewControl = GetViewControl();
			if (viewControl == null)
				return result;
			var grid = LayoutTreeHelper.GetVisualChildren(viewControl).OfType<GridControl>().FirstOrDefault();
			if (grid != null)
				result.Add(grid);
			return result;
		}
		/// <summary>
		/// Only appointment controls whose ItemData SourceIndex is zero or more are kept; a control
		/// with a negative index gets no peer.
		/// </summary>
		List<AppointmentControl> GetAppointments(SchedulerScrollViewer scrollViewer) {
			return LayoutTreeHelper.GetVisualChildren(scrollViewer).OfType<AppointmentControl>().Where(x => ItemData.GetItemData(x).SourceIndex >= 0).ToList();
		}

		/// <summary>
		/// Appointment controls get the dedicated item peer, and any other element, such as the
		/// list view's grid, gets its standard peer.
		/// </summary>
		AutomationPeer CreatePeerForElement(FrameworkElement x) {
			if (x is AppointmentControl)
				return new AppointmentAutomationPeer((AppointmentControl)x);
			else
				return UIElementAutomationPeer.CreatePeerForElement(x);
		}
		/// <summary>
		/// Hidden view controls are skipped, so the first visible one supplies the children.
		/// </summary>
		ViewControlBase GetViewControl() {
			return LayoutTreeHelper.GetVisualChildren(this.Owner)
				.OfType<ViewControlBase>()
				.FirstOrDefault(x => x.IsVisible);
		}
	}

	public class AppointmentAutomationPeer : BaseNavigationAutomationPeer, ISelectionItemProvider {

		public AppointmentControl Owner {
			get { return (AppointmentControl)base.Owner; }
		}
		public SchedulerControl Scheduler {
			get {
				return SchedulerControl.GetScheduler(Owner);
			}
		}
		/// <summary>
		/// The cast requires the scheduler's peer to be a SchedulerAutomationPeer. The property
		/// returns null when the appointment has no owning scheduler.
		/// </summary>
		public SchedulerAutomationPeer SchedulerPeer {
			get {
				if (Scheduler == null)
					return null;
				return (SchedulerAutomationPeer)CreatePeerForElement(Scheduler);
			}
		}
		public IRawElementProviderSimple SelectionContainer {
			get {
				if (SchedulerPeer == null)
					return null;
				return ProviderFromPeer(SchedulerPeer);
			}
		}
		/// <summary>
		/// This reads the control's flag, while the selection methods below write the view model. A
		/// change shows here only after it reaches the control.
		/// </summary>
		public bool IsSelected {
			get {
				return Owner.IsSelected;
			}
		}

		public AppointmentAutomationPeer(AppointmentControl owner) : base(owner) {
			this.Owner.DependencyPropertyChanged += new DevExpress.Data.Utils.WeakEventHandler<AppointmentAutomationPeer, DependencyPropertyChangedEventArgs, DependencyPropertyChangedEventHandler>(this,
				(x, sender, e) => x.OnDependencyPropertyChanged(sender, e),
				(wh, o) => ((AppointmentControl)o).DependencyPropertyChanged -= wh.Handler,
				wh => new DependencyPropertyChangedEventHandler(wh.OnEvent)).Handler;
		}

		/// <summary>
		/// AddToSelection and Select both set the view model's IsSelected to true. Without a view
		/// model, all three methods do nothing.
		/// </summary>
		public void AddToSelection() {
			if (Owner.ViewModel != null)
				Owner.ViewModel.IsSelected = true;
		}

		public void RemoveFromSelection() {
			if (Owner.ViewModel != null)
				Owner.ViewModel.IsSelected = false;
		}

		public void Select() {
			if (Owner.ViewModel != null)
				Owner.ViewModel.IsSelected = true;
		}

		public override object GetPattern(PatternInterface patternInterface) {
			if (patternInterface == PatternInterface.SelectionItem)
				return this;
			return null;
		}

		protected override AutomationControlType GetAutomationControlTypeCore() {
			return AutomationControlType.ListItem;
		}

		/// <summary>
		/// The name is the view model's ToString text, or null when no view model is attached.
		/// </summary>
		protected override string GetNameCore() {
			if (Owner.ViewModel == null)
				return null;
			return Owner.ViewModel.ToString();
		}

		/// <summary>
		/// Appointments are leaf items with no automation children.
		/// </summary>
		protected override List<AutomationPeer> GetChildrenCore() {
			return new List<AutomationPeer>();
		}

		void OnDependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e) {
			if (ReferenceEquals(e.Property, AppointmentControl.IsSelectedProperty)) {
				// The old value is taken as the negation of the new one. For example, when the
				// flag becomes true, clients receive false→true, followed by
				// ElementAddedToSelection.
				RaisePropertyChangedEvent(SelectionItemPatternIdentifiers.IsSelectedProperty, !IsSelected, IsSelected);
				if (IsSelected)
					RaiseAutomationEvent(AutomationEvents.SelectionItemPatternOnElementAddedToSelection);
				else
					RaiseAutomationEvent(AutomationEvents.SelectionItemPatternOnElementRemovedFromSelection);
			}
		}

	}
}
