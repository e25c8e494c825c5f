/*
 * Exposes day-group settings on a generic groups panel as dependency properties and forwards each
 * one to its TChild day-group panels. Each property's change callback hands UpdateChildProperties
 * a setter that writes the new value onto a child. InitChildProperties copies every current value
 * onto a child in one step, so children set up later get the same settings. Each measure pass also
 * invalidates the scroll viewer, and the IScrollPanel scroll infos are answered by the aggregator,
 * not by this panel.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq.Expressions;
using System.Windows;
using DevExpress.Mvvm.UI.Native;
using System.Windows.Media.Animation;

namespace DevExpress.Xpf.Scheduling.Panels {
	/// <summary>
	/// TChild is only constrained to DayGroupPanelBase here, so the setters below can reach its
	/// cell, appointment, separator and time-indicator properties. The base class requires TChild
	/// to be a GroupPanelBase and IScrollPanel, so DayGroupPanelBase must itself satisfy both for
	/// this to compile.
	/// </summary>
	public abstract class DayGroupsPanelBase<TChild> : GroupsPanelBase<TChild>, IScrollPanel
		where TChild : DayGroupPanelBase {
		/// <summary>
		/// Every registration in this block follows one pattern. Its default comes from
		/// DefaultValues.DayGroupPanel, or is null for styles, the template and the animation. Its
		/// change callback ignores oldValue and pushes newValue through UpdateChildProperties. A
		/// property added here also needs a matching line in InitChildProperties, or children set
		/// up after a change would miss the setting.
		/// </summary>
		public static readonly DependencyProperty DayGroupCellContainersPerPageProperty = DependencyPropertyRegistrator.New<DayGroupsPanelBase<TChild>>()
			.Register(x => x.DayGroupCellContainersPerPage, DefaultValues.DayGroupPanel.CellContainersPerPage, (x, oldValue, newValue) =>
				x.UpdateChildProperties(child => child.CellContainersPerPage = newValue));
		/// <summary>
		/// Stored as a double, and the callback assigns it unchanged to child.CellsCount, so no
		/// rounding happens at this level.
		/// </summary>
		public static readonly DependencyProperty DayGroupCellsCountProperty = DependencyPropertyRegistrator.New<DayGroupsPanelBase<TChild>>()
			.Register(x => x.DayGroupCellsCount, DefaultValues.DayGroupPanel.CellsCount, (x, oldValue, newValue) =>
				x.UpdateChildProperties(child => child.CellsCount = newValue));
		/// <summary>
		/// Both style defaults are null, and a null is still pushed to children, which replaces
		/// whatever style a child was holding.
		/// </summary>
		public static readonly DependencyProperty DayGroupAppointmentsContainerStyleProperty = DependencyPropertyRegistrator.New<DayGroupsPanelBase<TChild>>()
			.Register(x => x.DayGroupAppointmentsContainerStyle, (Style)null, (x, oldValue, newValue) =>
				x.UpdateChildProperties(child => child.AppointmentsContainerStyle = newValue));
		public static readonly DependencyProperty DayGroupDragAppointmentsContainerStyleProperty = DependencyPropertyRegistrator.New<DayGroupsPanelBase<TChild>>()
			.Register(x => x.DayGroupDragAppointmentsContainerStyle, (Style)null, (x, oldValue, newValue) =>
				x.UpdateChildProperties(child => child.DragAppointmentsContainerStyle = newValue));
		public static readonly DependencyProperty DayGroupAppointmentsDeferredRenderingProperty = DependencyPropertyRegistrator.New<DayGroupsPanelBase<TChild>>()
			.Register(x => x.DayGroupAppointmentsDeferredRendering, DefaultValues.DayGroupPanel.AppointmentsDeferredRendering, (x, oldValue, newValue) =>
				x.UpdateChildProperties(child => child.AppointmentsDeferredRendering = newValue));
		/// <summary>
		/// The range is an int passed through as is; this panel does no clamping or validation of
		/// zero or negative values.
		/// </summary>
		public static readonly DependencyProperty DayGroupAppointmentsDeferredRenderingRangeProperty = DependencyPropertyRegistrator.New<DayGroupsPanelBase<TChild>>()
			.Register(x => x.DayGroupAppointmentsDeferredRenderingRange, DefaultValues.DayGroupPanel.AppointmentsDeferredRenderingRange, (x, oldValue, newValue) =>
				x.UpdateChildProperties(child => child.AppointmentsDeferredRenderingRange = newValue));
		public static readonly DependencyProperty DayGroupShowSeparatorsProperty = DependencyPropertyRegistrator.New<DayGroupsPanelBase<TChild>>()
			.Register(x => x.DayGroupShowSeparators, DefaultValues.DayGroupPanel.ShowSeparators, (x, oldValue, newValue) =>
				x.UpdateChildProperties(child => child.ShowSeparators = newValue));
		public static readonly DependencyProperty DayGroupSeparatorTemplateProperty = DependencyPropertyRegistrator.New<DayGroupsPanelBase<TChild>>()
			.Register(x => x.DayGroupSeparatorTemplate, (DataTemplate)null, (x, oldValue, newValue) =>
				x.UpdateChildProperties(child => child.SeparatorTemplate = newValue));
		public static readonly DependencyProperty DayGroupIsAppointmentsOpacityAnimationEnabledProperty = DependencyPropertyRegistrator.New<DayGroupsPanelBase<TChild>>()
			.Register(x => x.DayGroupIsAppointmentsOpacityAnimationEnabled, DefaultValues.DayGroupPanel.IsAppointmentsOpacityAnimationEnabled, (x, oldValue, newValue) =>
				x.UpdateChildProperties(child => child.IsAppointmentsOpacityAnimationEnabled = newValue));
		public static readonly DependencyProperty DayGroupAppointmentsOpacityAnimationProperty = DependencyPropertyRegistrator.New<DayGroupsPanelBase<TChild>>()
			.Register(x => x.DayGroupAppointmentsOpacityAnimation, (DoubleAnimation)null, (x, oldValue, newValue) =>
				x.UpdateChildProperties(child => child.AppointmentsOpacityAnimation = newValue));
		public static readonly DependencyProperty DayGroupShowTimeIndicatorProperty = DependencyPropertyRegistrator.New<DayGroupsPanelBase<TChild>>()
			.Register(x => x.DayGroupShowTimeIndicator, DefaultValues.DayGroupPanel.ShowTimeIndicator, (x, oldValue, newValue) =>
				x.UpdateChildProperties(child => child.ShowTimeIndicator = newValue));
		public static readonly DependencyProperty DayGroupShowTimeIndicatorOverAppointmentProperty = DependencyPropertyRegistrator.New<DayGroupsPanelBase<TChild>>()
			.Register(x => x.DayGroupShowTimeIndicatorOverAppointment, DefaultValues.DayGroupPanel.ShowTimeIndicatorOverAppointment, (x, oldValue, newValue) =>
				x.UpdateChildProperties(child => child.ShowTimeIndicatorOverAppointment = newValue));
		/// <summary>
		/// A double forwarded unchanged; this panel does not interpret its scale.
		/// </summary>
		public static readonly DependencyProperty DayGroupTimeIndicatorPositionProperty = DependencyPropertyRegistrator.New<DayGroupsPanelBase<TChild>>()
			.Register(x => x.DayGroupTimeIndicatorPosition, DefaultValues.DayGroupPanel.TimeIndicatorPosition, (x, oldValue, newValue) =>
				x.UpdateChildProperties(child => child.TimeIndicatorPosition = newValue));
		/// <summary>
		/// The CLR wrappers only call GetValue and SetValue. Bindings and styles bypass them, so
		/// any reaction to a change belongs in the registered callbacks, not here.
		/// </summary>
		public double DayGroupCellContainersPerPage {
			get { return (double)GetValue(DayGroupCellContainersPerPageProperty); }
			set { SetValue(DayGroupCellContainersPerPageProperty, value); }
		}
		public double DayGroupCellsCount {
			get { return (double)GetValue(DayGroupCellsCountProperty); }
			set { SetValue(DayGroupCellsCountProperty, value); }
		}
		public Style DayGroupAppointmentsContainerStyle {
			get { return (Style)GetValue(DayGroupAppointmentsContainerStyleProperty); }
			set { SetValue(DayGroupAppointmentsContainerStyleProperty, value); }
		}
		public Style DayGroupDragAppointmentsContainerStyle {
			get { return (Style)GetValue(DayGroupDragAppointmentsContainerStyleProperty); }
			set { SetValue(DayGroupDragAppointmentsContainerStyleProperty, value); }
		}
		public bool DayGroupAppointmentsDeferredRendering {
			get { return (bool)GetValue(DayGroupAppointmentsDeferredRenderingProperty); }
			set { SetValue(DayGroupAppointmentsDeferredRenderingProperty, value); }
		}
		public int DayGroupAppointmentsDeferredRenderingRange {
			get { return (int)GetValue(DayGroupAppointmentsDeferredRenderingRangeProperty); }
			set { SetValue(DayGroupAppointmentsDeferredRenderingRangeProperty, value); }
		}
		public bool DayGroupShowSeparators {
			get { return (bool)GetValue(DayGroupShowSeparatorsProperty); }
			set { SetValue(DayGroupShowSeparatorsProperty, value); }
		}
		public DataTemplate DayGroupSeparatorTemplate {
			get { return (DataTemplate)GetValue(DayGroupSeparatorTemplateProperty); }
			set { SetValue(DayGroupSeparatorTemplateProperty, value); }
		}
		public bool DayGroupIsAppointmentsOpacityAnimationEnabled {
			get { return (bool)GetValue(DayGroupIsAppointmentsOpacityAnimationEnabledProperty); }
			set { SetValue(DayGroupIsAppointmentsOpacityAnimationEnabledProperty, value); }
		}
		public DoubleAnimation DayGroupAppointmentsOpacityAnimation {
			get { return (DoubleAnimation)GetValue(DayGroupAppointmentsOpacityAnimationProperty); }
			set { SetValue(DayGroupAppointmentsOpacityAnimationProperty, value); }
		}
		public bool DayGroupShowTimeIndicator {
			get { return (bool)GetValue(DayGroupShowTimeIndicatorProperty); }
			set { SetValue(DayGroupShowTimeIndicatorProperty, value); }
		}
		public bool DayGroupShowTimeIndicatorOverAppointment {
			get { return (bool)GetValue(DayGroupShowTimeIndicatorOverAppointmentProperty); }
			set { SetValue(DayGroupShowTimeIndicatorOverAppointmentProperty, value); }
		}
		public double DayGroupTimeIndicatorPosition {
			get { return (double)GetValue(DayGroupTimeIndicatorPositionProperty); }
			set { SetValue(DayGroupTimeIndicatorPositionProperty, value); }
		}
		/// <summary>
		/// The items-source delegate and its expression go straight to the base. Nothing else is
		/// initialized here, so all day-group state lives in the dependency properties above.
		/// </summary>
		protected DayGroupsPanelBase(Func<object, IList> getItemsSource, Expression<Func<object, IList>> itemsSourcePropertyName)
			: base(getItemsSource, itemsSourcePropertyName) {
		}
		/// <summary>
		/// The base runs first, so View and the border thicknesses are set before the thirteen
		/// day-group settings. The values copied are the panel's current ones, so a child set up
		/// after a change still receives it, even though that change's callback has already run.
		/// </summary>
		protected override void InitChildProperties(TChild child) {
			base.InitChildProperties(child);
			child.CellContainersPerPage = DayGroupCellContainersPerPage;
			child.CellsCount = DayGroupCellsCount;
			child.AppointmentsContainerStyle = DayGroupAppointmentsContainerStyle;
			child.DragAppointmentsContainerStyle = DayGroupDragAppointmentsContainerStyle;
			child.AppointmentsDeferredRendering = DayGroupAppointmentsDeferredRendering;
			child.AppointmentsDeferredRenderingRange = DayGroupAppointmentsDeferredRenderingRange;
			child.ShowSeparators = DayGroupShowSeparators;
			child.SeparatorTemplate = DayGroupSeparatorTemplate;
			child.IsAppointmentsOpacityAnimationEnabled = DayGroupIsAppointmentsOpacityAnimationEnabled;
			child.AppointmentsOpacityAnimation = DayGroupAppointmentsOpacityAnimation;
			child.ShowTimeIndicator = DayGroupShowTimeIndicator;
			child.ShowTimeIndicatorOverAppointment = DayGroupShowTimeIndicatorOverAppointment;
			child.TimeIndicatorPosition = DayGroupTimeIndicatorPosition;
		}
		/// <summary>
		/// The size from the base measure is returned unchanged. InvalidateScrollViewer runs after
		/// every measure pass, once the base measure has completed, so the scroll viewer is
		/// refreshed against the new layout.
		/// </summary>
		protected override Size MeasureOverride(Size avSize) {
			Size result = base.MeasureOverride(avSize);
			InvalidateScrollViewer();
			return result;
		}
		#region IScrollPanel
		/// <summary>
		/// All four scroll infos are read from aggregator through an IScrollPanel cast, so
		/// aggregator must implement IScrollPanel, or each access throws InvalidCastException.
		/// </summary>
		ScrollInfo IScrollPanel.PrivateHScrollInfo { get { return ((IScrollPanel)aggregator).PrivateHScrollInfo; } }
		ScrollInfo IScrollPanel.PrivateVScrollInfo { get { return ((IScrollPanel)aggregator).PrivateVScrollInfo; } }
		ScrollInfo IScrollPanel.HScrollInfo { get { return ((IScrollPanel)aggregator).HScrollInfo; } }
		ScrollInfo IScrollPanel.VScrollInfo { get { return ((IScrollPanel)aggregator).VScrollInfo; } }
		#endregion
	}
}
