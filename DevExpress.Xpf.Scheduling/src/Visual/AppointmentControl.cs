/*
 * Renders one scheduler appointment as a lightweight render tree. It keeps that tree in step with
 * the appointment view model, the owning SchedulerControl and its own dependency properties.
 * InitializeContext looks up the named template parts, caches them and runs Setup, which applies
 * background, opacity, borders, status strip, resize handles and editor presenter in one pass.
 * After that, property callbacks and view-model bindings rerun only the Setup method each change
 * affects. Activating the in-place editor hides the normal content and marks every view model of
 * the same appointment as editing. Mouse enter and leave drive two dispatcher timers that open or
 * close the scheduler's shared flyout; tooltip mode instead installs a generated tooltip
 * presenter.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.Xpf.Editors.Flyout;
using System.Windows.Automation.Peers;
using DevExpress.Xpf.Scheduling.Automation;

namespace DevExpress.Xpf.Scheduling.Visual {
	/// <summary>
	/// Subclasses choose which resize directions exist through AllowHorizontalSizing and
	/// AllowVerticalSizing. Every other visual rule is shared and lives here.
	/// </summary>
	public abstract class AppointmentControl : AppointmentControlBase, IResizableAppointment {
		#region Dependency Properties

		public static readonly DependencyProperty EditTemplateProperty;
		public static readonly DependencyProperty BackgroundProperty;
		public static readonly DependencyProperty BorderBrushProperty;
		public static readonly DependencyProperty BorderThicknessProperty;
		public static readonly DependencyProperty SelectionBorderBrushProperty;
		public static readonly DependencyProperty SelectionBorderThicknessProperty;
		public static readonly DependencyProperty LeftArrowTextStringFormatProperty;
		public static readonly DependencyProperty RightArrowTextStringFormatProperty;
		/// <summary>
		/// The internal Actual arrow formats are the values the template reads. The callbacks on
		/// the public arrow formats pass each change to UpdateActualProperty together with the
		/// matching Actual property.
		/// </summary>
		[IgnoreDependencyPropertiesConsistencyChecker]
		internal static readonly DependencyProperty ActualLeftArrowTextStringFormatProperty;
		[IgnoreDependencyPropertiesConsistencyChecker]
		internal static readonly DependencyProperty ActualRightArrowTextStringFormatProperty;
		public static readonly DependencyProperty ImageBoxTemplateProperty;
		/// <summary>
		/// ActualBackground is read-only from outside and is written only by
		/// UpdateActualBackground. Its change callback pushes the brush into the border part.
		/// </summary>
		public static readonly DependencyProperty ActualBackgroundProperty;
		static readonly DependencyPropertyKey ActualBackgroundPropertyKey;
		public static readonly DependencyProperty IsSelectedProperty;
		static readonly DependencyPropertyKey IsSelectedPropertyKey;
		public static readonly DependencyProperty DragDropEffectsProperty;
		static readonly DependencyPropertyKey DragDropEffectsPropertyKey;
		#endregion
		#region parts
		/// <summary>
		/// These names must match the parts in the template's namescope. InitializeContext casts
		/// most of them to RenderBorderContext or RenderContentPresenterContext, so a part of
		/// another type there fails the cast.
		/// </summary>
		const string PART_Root = "PART_Root";
		const string PART_Border = "PART_Border";
		const string PART_SelectionBorder = "PART_SelectionBorder";
		const string PART_StatusContainerBorder = "PART_StatusContainerBorder";
		const string PART_StatusBorder = "PART_StatusBorder";
		const string PART_LeftResizeArea = "PART_LeftResizeArea";
		const string PART_TopResizeArea = "PART_TopResizeArea";
		const string PART_RightResizeArea = "PART_RightResizeArea";
		const string PART_BottomResizeArea = "PART_BottomResizeArea";
		const string PART_LeftResizeGlyph = "PART_LeftResizeGlyph";
		const string PART_TopResizeGlyph = "PART_TopResizeGlyph";
		const string PART_RightResizeGlyph = "PART_RightResizeGlyph";
		const string PART_BottomResizeGlyph = "PART_BottomResizeGlyph";
		const string PART_EditorPresenter = "PART_EditorPresenter";
		#endregion
		/// <summary>
		/// Backing field for EditorViewModel. The field is assigned only through the property
		/// setter, so the IsActiveChanged subscription always moves with it.
		/// </summary>
		AppointmentInplaceEditorViewModel editorViewModel;
		/// <summary>
		/// Read with IsHitTestVisible and selection state by SetupResizeBorders and
		/// CorrectResizeAreaSize. When false, that direction's handles stay collapsed and are never
		/// resized.
		/// </summary>
		protected abstract bool AllowHorizontalSizing { get; }
		protected abstract bool AllowVerticalSizing { get; }
		public DataTemplate EditTemplate {
			get { return (DataTemplate)GetValue(EditTemplateProperty); }
			set { SetValue(EditTemplateProperty, value); }
		}
		public Brush Background {
			get { return (Brush)GetValue(BackgroundProperty); }
			set { SetValue(BackgroundProperty, value); }
		}
		public Brush BorderBrush {
			get { return (Brush)GetValue(BorderBrushProperty); }
			set { SetValue(BorderBrushProperty, value); }
		}
		public Thickness BorderThickness {
			get { return (Thickness)GetValue(BorderThicknessProperty); }
			set { SetValue(BorderThicknessProperty, value); }
		}
		public Brush SelectionBorderBrush {
			get { return (Brush)GetValue(SelectionBorderBrushProperty); }
			set { SetValue(SelectionBorderBrushProperty, value); }
		}
		public Thickness SelectionBorderThickness {
			get { return (Thickness)GetValue(SelectionBorderThicknessProperty); }
			set { SetValue(SelectionBorderThicknessProperty, value); }
		}
		public DataTemplate ImageBoxTemplate {
			get { return (DataTemplate)GetValue(ImageBoxTemplateProperty); }
			set { SetValue(ImageBoxTemplateProperty, value); }
		}
		public string LeftArrowTextStringFormat {
			get { return (string)GetValue(LeftArrowTextStringFormatProperty); }
			set { SetValue(LeftArrowTextStringFormatProperty, value); }
		}
		public string RightArrowTextStringFormat {
			get { return (string)GetValue(RightArrowTextStringFormatProperty); }
			set { SetValue(RightArrowTextStringFormatProperty, value); }
		}
		internal string ActualLeftArrowTextStringFormat {
			get { return (string)GetValue(ActualLeftArrowTextStringFormatProperty); }
			set { SetValue(ActualLeftArrowTextStringFormatProperty, value); }
		}
		internal string ActualRightArrowTextStringFormat {
			get { return (string)GetValue(ActualRightArrowTextStringFormatProperty); }
			set { SetValue(ActualRightArrowTextStringFormatProperty, value); }
		}
		public Brush ActualBackground {
			get { return (Brush)GetValue(ActualBackgroundProperty); }
			private set { SetValue(ActualBackgroundPropertyKey, value); }
		}
		public bool IsSelected {
			get { return (bool)GetValue(IsSelectedProperty); }
			private set { SetValue(IsSelectedPropertyKey, value); }
		}
		public DragDropEffects DragDropEffects {
			get { return (DragDropEffects)GetValue(DragDropEffectsProperty); }
			private set { SetValue(DragDropEffectsPropertyKey, value); }
		}
		/// <summary>
		/// Registers every property with a callback into the Setup method that uses it. IsEnabled
		/// reruns SetupRoot so a disabled appointment is dimmed, and DragDropEffects does the same
		/// for the moving state. Focus is enabled with no focus visual. A SelectionBorderBrush
		/// change also refreshes the resize glyphs, because SetupResizeBorders paints them with
		/// that same brush.
		/// </summary>
		static AppointmentControl() {
			DependencyPropertyRegistrator<AppointmentControl>.New()
				.OverrideMetadata(UIElement.IsEnabledProperty, true,
					(AppointmentControl x, bool oldValue, bool newValue) => x.SetupRoot(), FrameworkPropertyMetadataOptions.None)
				.OverrideMetadata(UIElement.FocusableProperty, true, (Action<AppointmentControl>)null, FrameworkPropertyMetadataOptions.None)
				.OverrideMetadata(FrameworkElement.FocusVisualStyleProperty, (Action<AppointmentControl>)null)
				.Register(x => x.EditTemplate, out EditTemplateProperty, null,
					(x, oldValue, newValue) => x.EditorPresenter.Do(el => el.ContentTemplate = newValue))
				.Register(x => x.Background, out BackgroundProperty, null,
					(x, oldValue, newValue) => x.UpdateActualBackground())
				.Register(x => x.BorderBrush, out BorderBrushProperty, null,
					(x, oldValue, newValue) => x.SetupBorder())
				.Register(x => x.BorderThickness, out BorderThicknessProperty, new Thickness(),
					(x, oldValue, newValue) => x.SetupBorder())
				.Register(x => x.SelectionBorderBrush, out SelectionBorderBrushProperty, null,
					(x, oldValue, newValue) => { x.SetupSelectionBorder(); x.SetupResizeBorders(); })
				.Register(x => x.SelectionBorderThickness, out SelectionBorderThicknessProperty, new Thickness(),
					(x, oldValue, newValue) => { x.SetupSelectionBorder(); })
				.Register(x => x.LeftArrowTextStringFormat, out LeftArrowTextStringFormatProperty, null,
					x => x.UpdateActualProperty(LeftArrowTextStringFormatProperty, ActualLeftArrowTextStringFormatProperty))
				.Register(x => x.RightArrowTextStringFormat, out RightArrowTextStringFormatProperty, null,
					x => x.UpdateActualProperty(RightArrowTextStringFormatProperty, ActualRightArrowTextStringFormatProperty))
				.Register(x => x.ActualLeftArrowTextStringFormat, out ActualLeftArrowTextStringFormatProperty, null)
				.Register(x => x.ActualRightArrowTextStringFormat, out ActualRightArrowTextStringFormatProperty, null)
				.Register(x => x.ImageBoxTemplate, out ImageBoxTemplateProperty, null)
				.RegisterReadOnly(x => x.ActualBackground, out ActualBackgroundPropertyKey,
					out ActualBackgroundProperty, null, (x, oldValue, newValue) => { x.SetupBorder(); })
				.RegisterReadOnly(x => x.DragDropEffects, out DragDropEffectsPropertyKey,
					out DragDropEffectsProperty, DragDropEffects.None, (x, oldValue, newValue) => x.SetupRoot())
				.RegisterReadOnly(x => x.IsSelected, out IsSelectedPropertyKey, out IsSelectedProperty, false,
					(x, oldValue, newValue) => x.OnIsSelectedChanged());
		}
		/// <summary>
		/// Also reused as the IsEditing callback in BindToVM, since ShowSelection depends on both
		/// values. Focus moves here only when the scheduler already holds keyboard focus, so
		/// selecting an appointment never pulls focus in from outside the scheduler.
		/// </summary>
		void OnIsSelectedChanged() {
			SchedulerControl scheduler = SchedulerControl.GetScheduler(this);
			if(IsSelected && scheduler != null && scheduler.IsKeyboardFocusWithin && !IsKeyboardFocusWithin) {
				Focus();
			}
			SetupSelectionBorder();
			SetupResizeBorders();
		}
		/// <summary>
		/// Default opacity when the control is enabled and not being moved. Disabled and moving
		/// states override it in SetupRoot.
		/// </summary>
		double opacityInternal = 1d;
		/// <summary>
		/// The flyout timers exist before any mouse event can start them. SizeChanged keeps the
		/// resize strips scaled to the current size.
		/// </summary>
		protected AppointmentControl() {
			InitFlyoutTimer();
			this.SizeChanged += OnSizeChanged;
		}
		protected override AutomationPeer OnCreateAutomationPeer() {
			return new AppointmentAutomationPeer(this);
		}
		/// <summary>
		/// The equality check skips a redundant SetupRoot. Even a changed value may not show,
		/// because SetupRoot gives the disabled and moving opacities priority.
		/// </summary>
		internal double OpacityInternal {
			get { return opacityInternal; }
			set {
				if(opacityInternal == value)
					return;
				opacityInternal = value;
				SetupRoot();
			}
		}
		/// <summary>
		/// False while the appointment is being edited in place. This hides the selection frame and
		/// resize handles during editing even if the appointment stays selected.
		/// </summary>
		protected bool ShowSelection {
			get { return IsSelected && ViewModel != null && !ViewModel.IsEditing; }
		}
		/// <summary>
		/// Returns false without a view model or scheduler. Otherwise it asks
		/// AppointmentItemOperationHelper whether this scheduler lets this appointment be resized.
		/// </summary>
		bool GetAllowResize() {
			if(ViewModel == null)
				return false;
			SchedulerControl scheduler = SchedulerControl.GetScheduler(this);
			if(scheduler == null)
				return false;
			return AppointmentItemOperationHelper.CanResizeAppointment(scheduler, ViewModel.Appointment);
		}
		internal FrameworkRenderElementContext Root { get; set; }
		RenderBorderContext Border { get; set; }
		internal RenderBorderContext SelectionBorder { get; set; }
		RenderBorderContext StatusContainerBorder { get; set; }
		RenderBorderContext StatusBorder { get; set; }
		FrameworkRenderElementContext LeftResizeArea { get; set; }
		FrameworkRenderElementContext TopResizeArea { get; set; }
		FrameworkRenderElementContext RightResizeArea { get; set; }
		FrameworkRenderElementContext BottomResizeArea { get; set; }
		RenderBorderContext LeftResizeGlyph { get; set; }
		RenderBorderContext TopResizeGlyph { get; set; }
		RenderBorderContext RightResizeGlyph { get; set; }
		RenderBorderContext BottomResizeGlyph { get; set; }
		RenderContentPresenterContext EditorPresenter { get; set; }
		/// <summary>
		/// Assigned by the EditorViewModel binding in BindToVM. The setter ignores a repeated value
		/// so the event subscription is not duplicated.
		/// </summary>
		protected internal AppointmentInplaceEditorViewModel EditorViewModel {
			get { return editorViewModel; }
			private set {
				if(editorViewModel == value)
					return;
				AppointmentInplaceEditorViewModel oldValue = editorViewModel;
				editorViewModel = value;
				OnEditorViewModelChanged(oldValue, value);
			}
		}
		/// <summary>
		/// Starting width or height, in device-independent pixels, of each resize strip.
		/// CorrectResizeAreaSize shrinks it for small appointments.
		/// </summary>
		double ResizeAreaSize {
			get { return 5; }
		}
		/// <summary>
		/// An explicit Background always wins. Otherwise the scheduler's brush provider picks a
		/// label brush and the CustomAppointmentBackground event may replace it. With no scheduler
		/// or provider the result is null. Without a view model nothing changes and the old value
		/// stays.
		/// </summary>
		void UpdateActualBackground() {
			if(ViewModel == null)
				return;
			if(Background != null) {
				ActualBackground = Background;
				return;
			}
			var scheduler = SchedulerControl.GetScheduler(this);
			if(scheduler == null || scheduler.ActualBrushProvider == null) {
				ActualBackground = null;
				return;
			}
			Brush defaultBrush = scheduler.ActualBrushProvider.GetLabelBrush(ViewModel.Appointment, ViewModel.Label, ViewModel.Resource, this);
			var args = new CustomAppointmentBackgroundEventArgs(ViewModel.Appointment, defaultBrush);
			scheduler.RaiseCustomAppointmentBackground(args);
			ActualBackground = args.Background;
		}
		#region Events
		/// <summary>
		/// The areas are checked left, top, right, bottom, and the first hit decides the cursor.
		/// Horizontal edges get SizeWE, vertical edges SizeNS, and anywhere else gets Arrow.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove(e);
			IResizableAppointment resizableAppointment = this;
			if(resizableAppointment.IsMouseOverLeftArea())
				Cursor = Cursors.SizeWE;
			else if(resizableAppointment.IsMouseOverTopArea())
				Cursor = Cursors.SizeNS;
			else if(resizableAppointment.IsMouseOverRightArea())
				Cursor = Cursors.SizeWE;
			else if(resizableAppointment.IsMouseOverBottomArea())
				Cursor = Cursors.SizeNS;
			else
				Cursor = Cursors.Arrow;
		}
		/// <summary>
		/// Opening is delayed by the open timer unless the flyout is already showing for another
		/// appointment.
		/// </summary>
		protected override void OnMouseEnter(MouseEventArgs e) {
			base.OnMouseEnter(e);
			StartOpenFlyout();
		}
		/// <summary>
		/// Closing uses the 200 ms timer. Moving straight into another appointment retargets the
		/// flyout before this timer fires.
		/// </summary>
		protected override void OnMouseLeave(MouseEventArgs e) {
			base.OnMouseLeave(e);
			StartCloseFlyout(false);
		}
		/// <summary>
		/// Pressing a button or scrolling closes the flyout at once, without waiting for the timer.
		/// </summary>
		protected override void OnPreviewMouseDown(MouseButtonEventArgs e) {
			base.OnPreviewMouseDown(e);
			StartCloseFlyout(true);
		}
		protected override void OnPreviewMouseWheel(MouseWheelEventArgs e) {
			base.OnPreviewMouseWheel(e);
			StartCloseFlyout(true);
		}
		/// <summary>
		/// Only the new size matters; CorrectResizeAreaSize recomputes both strip pairs from it.
		/// </summary>
		void OnSizeChanged(object sender, SizeChangedEventArgs e) {
			CorrectResizeAreaSize(e.NewSize);
		}
		#endregion
		#region Rendering
		/// <summary>
		/// Clears every cached part, so the Setup methods find nothing to update until
		/// InitializeContext runs again. If the flyout is anchored to this control it is closed.
		/// </summary>
		protected override void ReleaseContext(FrameworkRenderElementContext context) {
			base.ReleaseContext(context);
			Root = null;
			Border = null;
			SelectionBorder = null;
			StatusContainerBorder = null;
			StatusBorder = null;
			LeftResizeArea = null;
			TopResizeArea = null;
			RightResizeArea = null;
			BottomResizeArea = null;
			LeftResizeGlyph = null;
			TopResizeGlyph = null;
			RightResizeGlyph = null;
			BottomResizeGlyph = null;
			EditorPresenter = null;
			UpdateFlyout(true);
		}
		/// <summary>
		/// The parts must be cached before Setup, because every Setup step reads them.
		/// </summary>
		protected override FrameworkRenderElementContext InitializeContext() {
			FrameworkRenderElementContext context = base.InitializeContext();
			Root = Namescope.GetElement(PART_Root);
			Border = (RenderBorderContext)Namescope.GetElement(PART_Border);
			SelectionBorder = (RenderBorderContext)Namescope.GetElement(PART_SelectionBorder);
			StatusContainerBorder = (RenderBorderContext)Namescope.GetElement(PART_StatusContainerBorder);
			StatusBorder = (RenderBorderContext)Namescope.GetElement(PART_StatusBorder);
			LeftResizeArea = Namescope.GetElement(PART_LeftResizeArea);
			TopResizeArea = Namescope.GetElement(PART_TopResizeArea);
			RightResizeArea = Namescope.GetElement(PART_RightResizeArea);
			BottomResizeArea = Namescope.GetElement(PART_BottomResizeArea);
			LeftResizeGlyph = (RenderBorderContext)Namescope.GetElement(PART_LeftResizeGlyph);
			TopResizeGlyph = (RenderBorderContext)Namescope.GetElement(PART_TopResizeGlyph);
			RightResizeGlyph = (RenderBorderContext)Namescope.GetElement(PART_RightResizeGlyph);
			BottomResizeGlyph = (RenderBorderContext)Namescope.GetElement(PART_BottomResizeGlyph);
			EditorPresenter = (RenderContentPresenterContext)Namescope.GetElement(PART_EditorPresenter);
			Setup();
			return context;
		}
		/// <summary>
		/// Applies the view model's current drag effect at load, so SetupRoot shows the moving
		/// opacity straight away.
		/// </summary>
		protected override void OnLoaded(object sender, RoutedEventArgs e) {
			base.OnLoaded(sender, e);
			if(ViewModel != null)
				DragDropEffects = ViewModel.DragDropEffects;
		}
		protected override void OnUnloaded(object sender, RoutedEventArgs e) {
			base.OnUnloaded(sender, e);
			UpdateFlyout(true);
		}
		/// <summary>
		/// Becoming invisible closes a flyout anchored to this control. Becoming visible does
		/// nothing here.
		/// </summary>
		protected override void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
			base.OnIsVisibleChanged(sender, e);
			if(object.Equals(e.NewValue, false))
				UpdateFlyout(true);
		}
		/// <summary>
		/// ActualShowStatusProperty is inherited, so its change is caught here rather than by a
		/// registered callback.
		/// </summary>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);
			if(e.Property == ActualShowStatusProperty)
				SetupStatusContainerBorder();
		}
		/// <summary>
		/// Each binding reruns only the Setup step its source value affects. Label colour and
		/// IsSelected bindings fall back to White and false when the path yields nothing. The final
		/// Setup applies the whole state once the bindings are in place.
		/// </summary>
		protected override void BindToVM(IDataBinder<AppointmentControlBase> binder) {
			base.BindToVM(binder);
			binder.BindOneWay(null, new[] { SR.AppointmentViewModel.Label, "Color" }, (x, v) => ((AppointmentControl)x).UpdateActualBackground(), Colors.White);
			binder.BindOneWay(null, new[] { SR.AppointmentViewModel.Status, "Brush" }, (x, v) => ((AppointmentControl)x).SetupStatusBorder());
			binder.BindOneWay(null, new[] { SR.AppointmentViewModel.StatusSize }, (x, v) => ((AppointmentControl)x).SetupStatusBorder());
			binder.BindOneWay(null, new[] { SR.AppointmentViewModel.StatusOffset }, (x, v) => ((AppointmentControl)x).SetupStatusBorder());
			binder.BindOneWay(null, new[] { SR.AppointmentViewModel.DragDropEffects }, (x, v) => ((AppointmentControl)x).DragDropEffects = (DragDropEffects)v, DragDropEffects.None);
			binder.BindOneWay(null, new[] { SR.AppointmentViewModel.EditorViewModel }, (x, v) => ((AppointmentControl)x).EditorViewModel = (AppointmentInplaceEditorViewModel)v);
			binder.BindOneWay(null, new[] { SR.AppointmentViewModel.IsSelected }, (x, v) => ((AppointmentControl)x).IsSelected = (bool)v, false);
			// IsEditing changes ShowSelection, so the same refresh as a selection change is
			// needed.
			binder.BindOneWay(null, new[] { "IsEditing" }, (x, v) => OnIsSelectedChanged(), false);
			// Changing AllDay can switch which resize directions apply, so the handles are
			// recomputed.
			binder.BindOneWay(null, new[] { SR.AppointmentViewModel.Appointment, "AllDay" }, (x, v) => ((AppointmentControl)x).SetupResizeBorders());
			Setup();
		}
		/// <summary>
		/// Scheduler-level resize and edit permissions feed GetAllowResize. Brush provider changes
		/// feed the background, and tooltip settings rebuild the generated tooltip.
		/// </summary>
		protected override void BindToScheduler(IDataBinder<AppointmentControlBase> binder) {
			base.BindToScheduler(binder);
			binder.BindOneWay(null, new[] { SchedulerControl.AllowAppointmentResizeProperty.Name }, (x, v) => ((AppointmentControl)x).SetupResizeBorders());
			binder.BindOneWay(null, new[] { SchedulerControl.AllowAppointmentEditProperty.Name }, (x, v) => ((AppointmentControl)x).SetupResizeBorders());
			binder.BindOneWay(null, new[] { SchedulerControl.ActualBrushProviderProperty.Name }, (x, v) => ((AppointmentControl)x).UpdateActualBackground());
			binder.BindOneWay(null, new[] { SchedulerControl.ToolTipModeProperty.Name }, (x, v) => ((AppointmentControl)x).UpdateToolTip());
			binder.BindOneWay(null, new[] { SchedulerControl.ToolTipContentTemplateProperty.Name }, (x, v) => ((AppointmentControl)x).UpdateToolTip());
		}
		/// <summary>
		/// UpdateActualBackground runs before SetupBorder, which copies ActualBackground into the
		/// border. The editor state is reapplied from the current EditorViewModel.
		/// UpdateFlyout(false) re-anchors a flyout that still targets this control.
		/// </summary>
		void Setup() {
			UpdateActualBackground();
			SetupRoot();
			SetupBorder();
			SetupSelectionBorder();
			SetupStatusContainerBorder();
			SetupStatusBorder();
			SetupResizeBorders();
			SetupEditorPresenter();
			SetIsActive(EditorViewModel != null ? EditorViewModel.IsActive : false);
			UpdateFlyout(false);
		}
		/// <summary>
		/// Order sets precedence. Disabled gives 0.35 and wins over everything, a Move drag gives
		/// 0.25, and otherwise OpacityInternal is used.
		/// </summary>
		void SetupRoot() {
			if(Root == null)
				return;
			if(!IsEnabled)
				Root.Opacity = 0.35;
			else if(DragDropEffects == DragDropEffects.Move)
				Root.Opacity = 0.25;
			else
				Root.Opacity = OpacityInternal;
		}
		void SetupBorder() {
			if(ViewModel == null)
				return;
			Border.Do(x => {
				x.Background = ActualBackground;
				x.BorderBrush = BorderBrush;
				x.BorderThickness = BorderThickness;
			});
		}
		/// <summary>
		/// The frame shows only when the control takes hit tests and ShowSelection is true. Its
		/// brush and thickness are applied even while it is collapsed.
		/// </summary>
		void SetupSelectionBorder() {
			SelectionBorder.Do(x => {
				x.Visibility = IsHitTestVisible && ShowSelection ? Visibility.Visible : Visibility.Collapsed;
				x.BorderBrush = SelectionBorderBrush;
				x.BorderThickness = SelectionBorderThickness;
			});
		}
		void SetupStatusContainerBorder() {
			StatusContainerBorder.Do(x => {
				x.Visibility = ActualShowStatus ? Visibility.Visible : Visibility.Collapsed;
			});
		}
		/// <summary>
		/// A NaN StatusSize stretches the status strip over the full height. A number gives a
		/// top-aligned strip of that height. StatusOffset pushes it down from the top.
		/// </summary>
		void SetupStatusBorder() {
			if(ViewModel == null)
				return;
			StatusBorder.Do(x => {
				x.Background = ViewModel.Status.Brush;
				x.Height = ViewModel.StatusSize;
				x.VerticalAlignment = double.IsNaN(ViewModel.StatusSize) ? VerticalAlignment.Stretch : VerticalAlignment.Top;
				x.Margin = new Thickness(0, ViewModel.StatusOffset, 0, 0);
			});
		}
		/// <summary>
		/// Both directions need ShowSelection, hit testing and the subclass flag. GetAllowResize is
		/// queried only when at least one direction passed, and its answer masks both. Glyphs take
		/// SelectionBorderBrush so they match the selection frame.
		/// </summary>
		void SetupResizeBorders() {
			if(ViewModel == null)
				return;
			bool allowHSizing = ShowSelection && IsHitTestVisible && AllowHorizontalSizing;
			bool allowVSizing = ShowSelection && IsHitTestVisible && AllowVerticalSizing;
			if(allowHSizing || allowVSizing) {
				bool allowResize = GetAllowResize();
				allowHSizing &= allowResize;
				allowVSizing &= allowResize;
			}
			LeftResizeArea.Do(x => x.Visibility = allowHSizing ? Visibility.Visible : Visibility.Collapsed);
			TopResizeArea.Do(x => x.Visibility = allowVSizing ? Visibility.Visible : Visibility.Collapsed);
			RightResizeArea.Do(x => x.Visibility = allowHSizing ? Visibility.Visible : Visibility.Collapsed);
			BottomResizeArea.Do(x => x.Visibility = allowVSizing ? Visibility.Visible : Visibility.Collapsed);
			LeftResizeGlyph.Do(x => { x.Visibility = allowHSizing ? Visibility.Visible : Visibility.Collapsed; x.BorderBrush = SelectionBorderBrush; });
			TopResizeGlyph.Do(x => { x.Visibility = allowVSizing ? Visibility.Visible : Visibility.Collapsed; x.BorderBrush = SelectionBorderBrush; });
			RightResizeGlyph.Do(x => { x.Visibility = allowHSizing ? Visibility.Visible : Visibility.Collapsed; x.BorderBrush = SelectionBorderBrush; });
			BottomResizeGlyph.Do(x => { x.Visibility = allowVSizing ? Visibility.Visible : Visibility.Collapsed; x.BorderBrush = SelectionBorderBrush; });
		}
		/// <summary>
		/// The editor starts collapsed, and only SetIsActive(true) shows it.
		/// </summary>
		void SetupEditorPresenter() {
			if(EditorPresenter == null)
				return;
			EditorPresenter.Visibility = Visibility.Collapsed;
			EditorPresenter.ContentTemplate = EditTemplate;
		}
		/// <summary>
		/// Each strip pair is shrunk until three strips fit the size, with a floor of 1. Width 12:
		/// 5 fails because 12 &lt; 15, and 4 passes because 12 is not &lt; 12, so the strips become
		/// 4. Width 2 gives 1. Infinite sizes and missing parts are skipped. Unlike
		/// SetupResizeBorders, selection is not checked here.
		/// </summary>
		void CorrectResizeAreaSize(Size avSize) {
			if(ViewModel == null)
				return;
			bool allowHSizing = IsHitTestVisible && AllowHorizontalSizing;
			bool allowVSizing = IsHitTestVisible && AllowVerticalSizing;
			if(allowHSizing && LeftResizeArea != null && RightResizeArea != null && !double.IsInfinity(avSize.Width)) {
				double newSize = ResizeAreaSize;
				for(; avSize.Width < newSize * 3 && newSize > 1; newSize--) { }
				LeftResizeArea.Width = newSize;
				RightResizeArea.Width = newSize;
			}
			if(allowVSizing && TopResizeArea != null && BottomResizeArea != null && !double.IsInfinity(avSize.Height)) {
				double newSize = ResizeAreaSize;
				for(; avSize.Height < newSize * 3 && newSize > 1; newSize--) { }
				TopResizeArea.Height = newSize;
				BottomResizeArea.Height = newSize;
			}
		}
		/// <summary>
		/// Moves the IsActiveChanged handler from the old editor model to the new one. It then
		/// applies the new model's current state; a null model counts as inactive.
		/// </summary>
		void OnEditorViewModelChanged(AppointmentInplaceEditorViewModel oldValue, AppointmentInplaceEditorViewModel newValue) {
			if(oldValue != null)
				oldValue.IsActiveChanged -= OnEditorViewModelIsActiveChanged;
			if(newValue != null)
				newValue.IsActiveChanged += OnEditorViewModelIsActiveChanged;
			SetIsActive(newValue != null ? newValue.IsActive : false);
		}
		void OnEditorViewModelIsActiveChanged(object sender, ValueChangedEventArgs<bool> e) {
			SetIsActive(e.NewValue);
		}
		/// <summary>
		/// Ignored entirely when the control is not hit-test visible, including the IsEditing
		/// update. Active sets the normal content's opacity to 0 and shows the editor bound to
		/// EditorViewModel. Inactive resets the content opacity to null and empties the editor.
		/// </summary>
		void SetIsActive(bool value) {
			if(!IsHitTestVisible)
				return;
			if(value) {
				ContentPresenter.Do(x => x.Opacity = 0);
				EditorPresenter.Do(x => {
					x.Visibility = Visibility.Visible;
					x.Content = EditorViewModel;
				});
			}
			else {
				ContentPresenter.Do(x => x.Opacity = null);
				EditorPresenter.Do(x => {
					x.Visibility = Visibility.Collapsed;
					x.Content = null;
				});
			}
			UpdateViewModelsEditing(value);
		}
		/// <summary>
		/// Sets IsEditing on every view model in the view's visual data whose Appointment equals
		/// this one, not only on this control's own view model. Nothing happens when the view,
		/// visual data or list is missing.
		/// </summary>
		void UpdateViewModelsEditing(bool value) {
			if(ViewModel == null)
				return;
			var allAppointments = View?.VisualData?.AllAppointments;
			if(allAppointments == null)
				return;
			foreach(AppointmentViewModel viewModel in allAppointments.Where(x => x.Appointment == ViewModel.Appointment))
				viewModel.IsEditing = value;
		}
		/// <summary>
		/// A part counts only when it exists, is visible and is under the mouse. Collapsed handles
		/// never change the cursor, and the glyph widens the hit zone beyond the strip.
		/// </summary>
		bool IResizableAppointment.IsMouseOverLeftArea() {
			return LeftResizeArea.Return(
				x => x.IsMouseOverCore && x.Visibility == Visibility.Visible,
				() => false)
			||
			LeftResizeGlyph.Return(
				x => x.IsMouseOverCore && x.Visibility == Visibility.Visible,
				() => false);
		}
		bool IResizableAppointment.IsMouseOverTopArea() {
			return TopResizeArea.Return(
				x => x.IsMouseOverCore && x.Visibility == Visibility.Visible,
				() => false)
			||
			TopResizeGlyph.Return(
				x => x.IsMouseOverCore && x.Visibility == Visibility.Visible,
				() => false);
		}
		bool IResizableAppointment.IsMouseOverRightArea() {
			return RightResizeArea.Return(
				x => x.IsMouseOverCore && x.Visibility == Visibility.Visible,
				() => false)
			||
			RightResizeGlyph.Return(
				x => x.IsMouseOverCore && x.Visibility == Visibility.Visible,
				() => false);
		}
		bool IResizableAppointment.IsMouseOverBottomArea() {
			return BottomResizeArea.Return(
				x => x.IsMouseOverCore && x.Visibility == Visibility.Visible,
				() => false)
			||
			BottomResizeGlyph.Return(
				x => x.IsMouseOverCore && x.Visibility == Visibility.Visible,
				() => false);
		}
		#endregion
		/// <summary>
		/// Both timers belong to this control only. StopTimers is called before either one starts,
		/// so at most one is running.
		/// </summary>
		DispatcherTimer FlyoutOpenTimer { get; set; }
		DispatcherTimer FlyoutCloseTimer { get; set; }
		/// <summary>
		/// The open delay reuses WPF's default tooltip initial show delay; the close delay is a
		/// fixed 200 ms.
		/// </summary>
		void InitFlyoutTimer() {
			FlyoutOpenTimer = new DispatcherTimer();
			FlyoutOpenTimer.Interval = TimeSpan.FromMilliseconds((int)ToolTipService.InitialShowDelayProperty.DefaultMetadata.DefaultValue);
			FlyoutOpenTimer.Tick += OnOpenFlyoutTimerTick;
			FlyoutCloseTimer = new DispatcherTimer();
			FlyoutCloseTimer.Interval = TimeSpan.FromMilliseconds(200);
			FlyoutCloseTimer.Tick += OnCloseFlyoutTimerTick;
		}
		/// <summary>
		/// Requires flyout tooltip mode and no active in-place editor. Tooltips must be enabled,
		/// and on a disabled control ShowOnDisabled must also be set. Neither a ToolTip value nor a
		/// ToolTip binding may be present, so a custom tooltip always takes priority.
		/// </summary>
		bool CanShowFlyout() {
			if(Scheduler == null || Scheduler.ToolTipMode != ToolTipMode.Flyout)
				return false;
			if(EditorViewModel != null && EditorViewModel.IsActive)
				return false;
			var isToolTipEnabled = (ToolTipService.GetIsEnabled(this) && (IsEnabled || ToolTipService.GetShowOnDisabled(this)));
			var noCustomToolTip = ToolTip == null && BindingOperations.GetBindingExpression(this, ToolTipProperty) == null;
			return isToolTipEnabled && noCustomToolTip;
		}
		void StopTimers() {
			FlyoutOpenTimer.Stop();
			FlyoutCloseTimer.Stop();
		}
		/// <summary>
		/// When the shared flyout is already open, it moves to this appointment at once instead of
		/// waiting for the delay.
		/// </summary>
		void StartOpenFlyout() {
			StopTimers();
			if(!CanShowFlyout())
				return;
			var flyout = GetFlyout();
			if(flyout == null)
				return;
			if(flyout.IsOpen)
				OpenFlyout();
			else
				FlyoutOpenTimer.Start();
		}
		/// <summary>
		/// force runs the close handler synchronously; otherwise the close timer is started.
		/// </summary>
		void StartCloseFlyout(bool force) {
			StopTimers();
			if(force)
				OnCloseFlyoutTimerTick(null, null);
			else
				FlyoutCloseTimer.Start();
		}
		/// <summary>
		/// Stopping here makes the timer fire once per hover.
		/// </summary>
		void OnOpenFlyoutTimerTick(object sender, EventArgs e) {
			OpenFlyout();
			FlyoutOpenTimer.Stop();
		}
		/// <summary>
		/// The flyout is hidden only if it still targets this control. A flyout that already moved
		/// to another appointment stays open.
		/// </summary>
		void OnCloseFlyoutTimerTick(object sender, EventArgs e) {
			var flyout = GetFlyout();
			if(flyout == null)
				return;
			if(flyout.IsOpen && flyout.PlacementTarget == this)
				HideFlyout();
			FlyoutCloseTimer.Stop();
		}
		/// <summary>
		/// The flyout is owned by the scheduler and shared by all its appointments. The result is
		/// null when there is no scheduler.
		/// </summary>
		FlyoutControl GetFlyout() {
			return ((IAppointmentFlyoutProvider)Scheduler)?.Flyout;
		}
		/// <summary>
		/// CanShowFlyout is checked again because state can change during the open delay.
		/// </summary>
		void OpenFlyout() {
			if(!CanShowFlyout())
				return;
			var flyout = GetFlyout();
			if(flyout == null)
				return;
			flyout.PlacementTarget = this;
			flyout.IsOpen = true;
		}
		void HideFlyout() {
			FlyoutControl flyout = GetFlyout();
			if(flyout == null)
				return;
			flyout.IsOpen = false;
		}
		/// <summary>
		/// Acts only when the flyout targets this control. hide closes it. Otherwise the target is
		/// cycled through null back to this control, so the property changes even though it ends
		/// where it started.
		/// </summary>
		void UpdateFlyout(bool hide) {
			var flyout = GetFlyout();
			if(flyout == null || flyout.PlacementTarget != this)
				return;
			if(hide)
				flyout.IsOpen = false;
			flyout.PlacementTarget = null;
			if(!hide)
				flyout.PlacementTarget = this;
		}
		/// <summary>
		/// Marks tooltips created by UpdateToolTip, so they can be told apart from a ToolTip set by
		/// the application.
		/// </summary>
		class AppointmentToolTipContentPresenter : ContentPresenter { }
		/// <summary>
		/// A generated tooltip is removed first, so switching out of ToolTip mode clears it. A new
		/// one is created only in ToolTip mode and only when no other ToolTip value or binding
		/// exists. Its Content follows this control's DataContext, and its template comes from the
		/// scheduler.
		/// </summary>
		void UpdateToolTip() {
			if(ToolTip is AppointmentToolTipContentPresenter)
				SetCurrentValue(ToolTipProperty, null);
			if(Scheduler == null || Scheduler.ToolTipMode != ToolTipMode.ToolTip)
				return;
			var noCustomToolTip = ToolTip == null && BindingOperations.GetBindingExpression(this, ToolTipProperty) == null;
			if(!noCustomToolTip)
				return;
			var contentPresenter = new AppointmentToolTipContentPresenter();
			DataBinder.New(contentPresenter, this)
				.BindOneWay("Content", new[] { "DataContext" });
			contentPresenter.ContentTemplate = Scheduler.ToolTipContentTemplate;
			ToolTip = contentPresenter;
		}
	}
}
