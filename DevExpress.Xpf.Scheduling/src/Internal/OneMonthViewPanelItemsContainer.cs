/*
 * Supplies the WPF panels that lay out the one-month view. The appointment panel exposes the view
 * as a View dependency property, and the drag panel defaults to a single column. The cells panel
 * creates one MonthCellControl per cell. The containers panels read each row's cells from a
 * OneMonthCellContainerViewModel, and each group's date headers from a WeeksGroupViewModel.
 */
using DevExpress.Mvvm;

using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Scheduling.Panels;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.Xpf.Scheduling.Visual;
using DevExpress.Xpf.Scheduling;
using DevExpress.Xpf.Scheduling.Native;
using static DevExpress.Xpf.Scheduling.Panels.ItemsContainerGridPanelData;

using DevExpress.Mvvm.UI.Native;
using DevExpress.XtraScheduler.Internal;
using System.Diagnostics.CodeAnalysis;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Internal {
	public class OneMonthAppointmentsContainerPanel : MonthAppointmentsContainerPanel {
		public static readonly DependencyProperty ViewProperty;
		/// <summary>
		/// Registers ViewProperty once per type, with a null default until a view is bound.
		/// </summary>
		static OneMonthAppointmentsContainerPanel() {
			DependencyPropertyRegistrator<OneMonthAppointmentsContainerPanel>.New()
				 .Register(x => x.View, out ViewProperty, (OneMonthView)null);
		}
		public OneMonthView View {
			get { return (OneMonthView)GetValue(ViewProperty); }
			set { SetValue(ViewProperty, value); }
		}
	}
	public class OneMonthDragAppointmentsContainerPanel : DragAppointmentsContainerPanelBase<MonthAppointmentDragControl> {
		static OneMonthDragAppointmentsContainerPanel() {
			// The ColumnsCount default becomes 1 only for this panel type; other drag panels keep
			// their own default.
			DependencyPropertyRegistrator<OneMonthDragAppointmentsContainerPanel>.New()
				.OverrideMetadata(ColumnsCountProperty, defaultValue: 1d);
		}
		public OneMonthDragAppointmentsContainerPanel()
			: this(null) {
		}
		/// <summary>
		/// The parameterless constructor passes null here; positions come from GetTimelinePosition
		/// and drag controls from CreateMonthDragAppointmentControl.
		/// </summary>
		public OneMonthDragAppointmentsContainerPanel(IItemsSourceManager itemsSourceManager)
			: base(GetTimelinePosition, itemsSourceManager, CreateMonthDragAppointmentControl) {
		}
	}
	public class OneMonthCellsContainerPanel : CellsContainerPanelBase<MonthCellControl> {
		protected override MonthCellControl CreateChildCore() {
			return new MonthCellControl();
		}
	}
	public class OneMonthCellsContainersPanel : CellItemsContainerPanel<OneMonthCellsContainerPanel> {
		/// <summary>
		/// Both selectors cast each item to OneMonthCellContainerViewModel, so any other item type
		/// throws InvalidCastException.
		/// </summary>
		public OneMonthCellsContainersPanel()
			: base(x => ((OneMonthCellContainerViewModel)x).Cells, x => ((OneMonthCellContainerViewModel)x).Cells) {
		}
		protected override OneMonthCellsContainerPanel CreateChildCore() {
			return new OneMonthCellsContainerPanel();
		}
	}
	public class OneMonthDateHeadersContainersPanel : HeadersContainersPanelBase<DateHeadersContainerPanel, DateHeaderControl> {
		/// <summary>
		/// Each item must be a WeeksGroupViewModel, and both selectors hand its DateHeaders
		/// collection to the base as an IList.
		/// </summary>
		public OneMonthDateHeadersContainersPanel()
			: base(x => (System.Collections.IList)((WeeksGroupViewModel)x).DateHeaders, x => (System.Collections.IList)((WeeksGroupViewModel)x).DateHeaders) {
		}
		protected override DateHeadersContainerPanel CreateChildCore() {
			return new DateHeadersContainerPanel();
		}
	}
}
