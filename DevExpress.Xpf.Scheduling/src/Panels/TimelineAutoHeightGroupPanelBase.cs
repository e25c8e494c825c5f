/*
 * Control holding the settings of a timeline auto-height group: a view, its timeline visual data,
 * two appointment container styles and two item border thicknesses. Unlike the groups panels, none
 * of its registrations has a change callback, so setting a value only stores it. Any effect comes
 * from whatever reads or binds these properties. The control is also made non-focusable by
 * default.
 */
using DevExpress.Xpf.Scheduling.VisualData;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.UI.Native;
namespace DevExpress.Xpf.Scheduling.Panels {
	public class TimelineAutoHeightGroupPanelBase : Control {
		/// <summary>
		/// OverrideMetadata on FocusableProperty is chained onto this registration, so the control
		/// does not take keyboard focus by default. An instance can still set Focusable to true.
		/// </summary>
		public static readonly DependencyProperty ViewProperty = DependencyPropertyRegistrator.New<TimelineAutoHeightGroupPanelBase>()
			.OverrideMetadata(FocusableProperty, false)
			.Register(x => x.View, (ViewBase)null);
		public static readonly DependencyProperty VisualDataProperty = DependencyPropertyRegistrator.New<TimelineAutoHeightGroupPanelBase>()
			.Register(x => x.VisualData, (TimelineViewVisualDataBase)null);
		public static readonly DependencyProperty AppointmentsContainerStyleProperty = DependencyPropertyRegistrator.New<TimelineAutoHeightGroupPanelBase>()
		.Register(x => x.AppointmentsContainerStyle, (Style)null);
		public static readonly DependencyProperty DragAppointmentsContainerStyleProperty = DependencyPropertyRegistrator.New<TimelineAutoHeightGroupPanelBase>()
		.Register(x => x.DragAppointmentsContainerStyle, (Style)null);
		/// <summary>
		/// Both thicknesses default to 1.0, the same defaults GroupsPanelBase uses for its item
		/// container border thicknesses.
		/// </summary>
		public static readonly DependencyProperty ItemVerticalBorderThicknessProperty = DependencyPropertyRegistrator.New<TimelineAutoHeightGroupPanelBase>()
			.Register(x => x.ItemVerticalBorderThickness, 1d);
		public static readonly DependencyProperty ItemHorizontalBorderThicknessProperty = DependencyPropertyRegistrator.New<TimelineAutoHeightGroupPanelBase>()
			.Register(x => x.ItemHorizontalBorderThickness, 1d);
		public ViewBase View {
			get { return (ViewBase)GetValue(ViewProperty); }
			set { SetValue(ViewProperty, value); }
		}
		public TimelineViewVisualDataBase VisualData {
			get { return (TimelineViewVisualDataBase)GetValue(VisualDataProperty); }
			set { SetValue(VisualDataProperty, value); }
		}
		public Style AppointmentsContainerStyle {
			get { return (Style)GetValue(AppointmentsContainerStyleProperty); }
			set { SetValue(AppointmentsContainerStyleProperty, value); }
		}
		public Style DragAppointmentsContainerStyle {
			get { return (Style)GetValue(DragAppointmentsContainerStyleProperty); }
			set { SetValue(DragAppointmentsContainerStyleProperty, value); }
		}
		public double ItemVerticalBorderThickness {
			get { return (double)GetValue(ItemVerticalBorderThicknessProperty); }
			set { SetValue(ItemVerticalBorderThicknessProperty, value); }
		}
		public double ItemHorizontalBorderThickness {
			get { return (double)GetValue(ItemHorizontalBorderThicknessProperty); }
			set { SetValue(ItemHorizontalBorderThicknessProperty, value); }
		}
	}
}
