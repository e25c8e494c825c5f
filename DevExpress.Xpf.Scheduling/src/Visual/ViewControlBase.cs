/*
 * Base classes for scheduler view controls that wire up scroll parts from the template and expose
 * commands changing how many resources a page shows. Each subclass passes in the dependency
 * properties that hold its view and its visual data. OnPropertyChanged watches those two, caches
 * their new values in ViewBase and VisualData, and asks Commands to re-evaluate CanExecute.
 * OnApplyTemplate moves the scroll and size handlers to the current template's named parts, and
 * subclasses react by overriding the empty virtual handlers. SchedulerViewControlBase adds cell
 * border thickness properties on top.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Scheduling.Panels;
using DevExpress.Xpf.Scheduling.VisualData;
namespace DevExpress.Xpf.Scheduling.Visual {
	public abstract class ViewControlBase : Control {
		public static readonly DependencyProperty CommandsProperty;
		static readonly DependencyPropertyKey CommandsPropertyKey;
		public static readonly DependencyProperty HorizontalScrollOffsetProperty;
		public static readonly DependencyProperty VerticalScrollOffsetProperty;
		/// <summary>
		/// Per-instance property keys supplied by the subclass constructor; OnPropertyChanged
		/// compares each incoming change against them.
		/// </summary>
		[IgnoreDependencyPropertiesConsistencyChecker]
		readonly DependencyProperty viewProperty;
		[IgnoreDependencyPropertiesConsistencyChecker]
		readonly DependencyProperty visualDataProperty;
		public ViewCommands Commands { get { return (ViewCommands)GetValue(CommandsProperty); } private set { SetValue(CommandsPropertyKey, value); } }
		protected internal SchedulerScrollViewer ScrollViewer { get; private set; }
		protected internal SchedulerScrollViewer AllDayScrollViewer { get; private set; }
		protected ScrollPanelPresenter ScrollPanelPresenter { get; set; }
		public double VerticalScrollOffset { get { return (double)GetValue(VerticalScrollOffsetProperty); } set { SetValue(VerticalScrollOffsetProperty, value); } }
		public double HorizontalScrollOffset { get { return (double)GetValue(HorizontalScrollOffsetProperty); } set { SetValue(HorizontalScrollOffsetProperty, value); } }
		internal ViewBase ViewBase { get; set; }
		IViewVisualData VisualData { get; set; }
		static ViewControlBase() {
			// These controls are not focusable by default, and both scroll offsets start at NaN.
			var dProp = DependencyPropertyRegistrator<ViewControlBase>.New()
				.OverrideMetadata(UIElement.FocusableProperty, false);
			dProp.RegisterReadOnly(d => d.Commands, out CommandsPropertyKey, out CommandsProperty, null);
			dProp.Register(d => d.HorizontalScrollOffset, out HorizontalScrollOffsetProperty, double.NaN);
			dProp.Register(d => d.VerticalScrollOffset, out VerticalScrollOffsetProperty, double.NaN);
		}
		protected ViewControlBase(DependencyProperty viewProperty, DependencyProperty visualDataProperty) {
			this.viewProperty = viewProperty;
			this.visualDataProperty = visualDataProperty;
			// Commands is created here, so it exists before any later change of the view or visual
			// data property calls UpdateCommands.
			Commands = new ViewCommands(this);
		}
		public override void OnApplyTemplate() {
			// Handlers are detached from the previous template's parts first, so a reapplied
			// template does not leave them attached to stale elements.
			if(ScrollViewer != null) ScrollViewer.ScrollChanged -= OnScrollViewerScrollChanged;
			if(ScrollPanelPresenter != null) ScrollPanelPresenter.SizeChanged -= OnScrollPanelPresenterSizeChanged;
			base.OnApplyTemplate();
			ScrollPanelPresenter = (ScrollPanelPresenter)GetTemplateChild("scrollPresenter");
			if(ScrollPanelPresenter != null) ScrollPanelPresenter.SizeChanged += OnScrollPanelPresenterSizeChanged;
			// GetTemplateChild yields null for a missing part, which leaves the property null; a
			// part of another type makes the direct cast throw. AllDayScrollViewer gets no
			// handler.
			ScrollViewer = (SchedulerScrollViewer)GetTemplateChild("scrollViewer");
			AllDayScrollViewer = (SchedulerScrollViewer)GetTemplateChild("allDayScrollViewer");
			if(ScrollViewer != null) {
				ScrollViewer.ScrollChanged += OnScrollViewerScrollChanged;
			}
		}
		protected virtual void OnScrollViewerScrollChanged(object sender, ScrollChangedEventArgs e) { }
		protected virtual void OnScrollPanelPresenterSizeChanged(object sender, SizeChangedEventArgs e) { }
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);
			if(e.Property == viewProperty) {
				ViewBase = (ViewBase)e.NewValue;
				Commands.UpdateCommands();
			} else if(e.Property == visualDataProperty) {
				VisualData = (IViewVisualData)e.NewValue;
				Commands.UpdateCommands();
			}
		}
		/// <summary>
		/// Holds the two resource paging commands as read-only dependency properties; they read the
		/// owner's cached ViewBase and VisualData each time they run or are queried.
		/// </summary>
		public class ViewCommands : DependencyObject {
			static readonly DependencyPropertyKey MoreResourcesPerPageCommandPropertyKey;
			public static readonly DependencyProperty MoreResourcesPerPageCommandProperty;
			static readonly DependencyPropertyKey LessResourcesPerPageCommandPropertyKey;
			public static readonly DependencyProperty LessResourcesPerPageCommandProperty;
			readonly ViewControlBase owner;
			public ICommand MoreResourcesPerPageCommand { get { return (ICommand)GetValue(MoreResourcesPerPageCommandProperty); } private set { SetValue(MoreResourcesPerPageCommandPropertyKey, value); } }
			public ICommand LessResourcesPerPageCommand { get { return (ICommand)GetValue(LessResourcesPerPageCommandProperty); } private set { SetValue(LessResourcesPerPageCommandPropertyKey, value); } }
			ViewVisualData VisualData { get { return (ViewVisualData)owner.VisualData; } }
			static ViewCommands() {
				DependencyPropertyRegistrator<ViewCommands>.New()
					.RegisterReadOnly(d => d.MoreResourcesPerPageCommand, out MoreResourcesPerPageCommandPropertyKey, out MoreResourcesPerPageCommandProperty, null)
					.RegisterReadOnly(d => d.LessResourcesPerPageCommand, out LessResourcesPerPageCommandPropertyKey, out LessResourcesPerPageCommandProperty, null);
			}
			public ViewCommands(ViewControlBase owner) {
				this.owner = owner;
				InitCommands();
			}
			/// <summary>
			/// Both commands are DelegateCommand instances created in InitCommands, so the casts
			/// hold; raising CanExecuteChanged makes command sources query the Can methods again.
			/// </summary>
			public void UpdateCommands() {
				((DelegateCommand)MoreResourcesPerPageCommand).RaiseCanExecuteChanged();
				((DelegateCommand)LessResourcesPerPageCommand).RaiseCanExecuteChanged();
			}
			void InitCommands() {
				MoreResourcesPerPageCommand = new DelegateCommand(MoreResourcesPerPage, CanMoreResourcesPerPage);
				LessResourcesPerPageCommand = new DelegateCommand(LessResourcesPerPage, CanLessResourcesPerPage);
			}
			void MoreResourcesPerPage() {
				var view = (SchedulerViewBase)owner.ViewBase;
				// Adds one and clamps the result to 0..ResourcesCount: with 5 resources, 4 becomes
				// 5 and 5 stays 5.
				view.ResourcesPerPage = Math.Max(Math.Min(view.ResourcesPerPage + 1, VisualData.ResourcesCount), 0);
			}
			void LessResourcesPerPage() {
				var view = (SchedulerViewBase)owner.ViewBase;
				// A value of 0 is handled on its own and drops to ResourcesCount - 1; otherwise
				// one is subtracted. The result is clamped to 0..ResourcesCount, so with 5
				// resources 0 becomes 4 and 2 becomes 1, while with no resources 0 stays 0.
				view.ResourcesPerPage = Math.Min(Math.Max(view.ResourcesPerPage == 0 ? VisualData.ResourcesCount - 1 : view.ResourcesPerPage - 1, 0), VisualData.ResourcesCount);
			}
			bool CanMoreResourcesPerPage() {
				var view = owner.ViewBase as SchedulerViewBase;
				// Disabled at 0, once ResourcesCount is reached, when the view is not a
				// SchedulerViewBase, and when there is no visual data.
				return view != null && VisualData != null && view.ResourcesPerPage < VisualData.ResourcesCount && view.ResourcesPerPage != 0;
			}
			bool CanLessResourcesPerPage() {
				var view = owner.ViewBase as SchedulerViewBase;
				// Enabled above 1 or at exactly 0, so stepping down never goes below 1 through
				// this command.
				return view != null && VisualData != null && (view.ResourcesPerPage > 1 || view.ResourcesPerPage == 0);
			}
		}
	}
	public abstract class SchedulerViewControlBase : ViewControlBase {
		public static readonly DependencyProperty CellVerticalBorderThicknessProperty;
		public static readonly DependencyProperty CellHorizontalBorderThicknessProperty;
		public double CellVerticalBorderThickness { get { return (double)GetValue(CellVerticalBorderThicknessProperty); } set { SetValue(CellVerticalBorderThicknessProperty, value); } }
		public double CellHorizontalBorderThickness { get { return (double)GetValue(CellHorizontalBorderThicknessProperty); } set { SetValue(CellHorizontalBorderThicknessProperty, value); } }
		static SchedulerViewControlBase() {
			var dProp = DependencyPropertyRegistrator<SchedulerViewControlBase>.New();
			// Both cell border thicknesses default to 1.0.
			dProp.Register(d => d.CellVerticalBorderThickness, out CellVerticalBorderThicknessProperty, 1.0);
			dProp.Register(d => d.CellHorizontalBorderThickness, out CellHorizontalBorderThicknessProperty, 1.0);
		}
		protected SchedulerViewControlBase(DependencyProperty viewProperty, DependencyProperty visualDataProperty) : base(viewProperty, visualDataProperty) { }
	}
}
