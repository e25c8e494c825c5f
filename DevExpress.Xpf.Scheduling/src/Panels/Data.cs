/*
 * Lays out scheduler header panels and decides which header draws a leading border. A generic
 * panel holds one container per item of a day group's header list (date or resource headers). Two
 * concrete subclasses only pick that list and create the container. The generic panel pushes a
 * left-border flag to each container when it is created, when the property changes and again
 * before each measure, so the first visible container can use a separate flag. A grid panel places
 * timeline date headers by row and column and likewise overrides left and top borders for the
 * first column and row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Linq.Expressions;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.Xpf.Scheduling.Visual;

namespace DevExpress.Xpf.Scheduling.Panels {
	public abstract class HeadersContainersPanelBase<TChildContainer, TChild> : ItemsContainersPanel<TChildContainer>
		where TChildContainer : HeadersContainerPanelBase<TChild>
		where TChild : HeaderControl {
		/// <summary>
		/// Border flag passed to every container's first item; null leaves the choice to the
		/// container. A change is pushed at once to existing containers through the property
		/// callback below.
		/// </summary>
		public static readonly DependencyProperty ItemContainerFirstItemShowLeftBorderProperty;
		/// <summary>
		/// When set, overrides ItemContainerFirstItemShowLeftBorder for containers whose source
		/// index is at or before the scroll offset, which includes the leading visible one; null
		/// turns the override off.
		/// </summary>
		public static readonly DependencyProperty FirstItemContainerFirstItemShowLeftBorderProperty;
		/// <summary>The panel's scroll position, in containers (the horizontal offset of the scroll info it shares with its containers).</summary>
		protected double ScrollOffset { get { return ((IScrollPanel)this).HScrollInfo.Offset; } }
		static HeadersContainersPanelBase() {
			DependencyPropertyRegistrator<HeadersContainersPanelBase<TChildContainer, TChild>>.New()
				 .Register(x => x.ItemContainerFirstItemShowLeftBorder, out ItemContainerFirstItemShowLeftBorderProperty, null, (x, oldValue, newValue) => {
					 x.UpdateChildProperties((item) => {
						 item.FirstItemShowLeftBorder = newValue;
					 });
				 })
				.Register(x => x.FirstItemContainerFirstItemShowLeftBorder, out FirstItemContainerFirstItemShowLeftBorderProperty, null);
		}
		protected HeadersContainersPanelBase(Func<object, IList> getItemsSource, Expression<Func<object, IList>> itemsSourcePropertyName)
			: base(getItemsSource, itemsSourcePropertyName) {
		}
		public Boolean? ItemContainerFirstItemShowLeftBorder {
			get { return (Boolean?)GetValue(ItemContainerFirstItemShowLeftBorderProperty); }
			set { SetValue(ItemContainerFirstItemShowLeftBorderProperty, value); }
		}
		public Boolean? FirstItemContainerFirstItemShowLeftBorder {
			get { return (Boolean?)GetValue(FirstItemContainerFirstItemShowLeftBorderProperty); }
			set { SetValue(FirstItemContainerFirstItemShowLeftBorderProperty, value); }
		}
		protected override void InitChildProperties(TChildContainer child) {
			base.InitChildProperties(child);
			// New containers start with the general flag; MeasureChild later applies the
			// first-container override.
			child.FirstItemShowLeftBorder = ItemContainerFirstItemShowLeftBorder;
		}
		protected override void MeasureChild(FrameworkElement child, Size size) {
			// Runs before measuring so the border flag, which depends on the current scroll
			// offset, is in place when the container sizes itself.
			UpdateShowBorder(child as TChildContainer);
			base.MeasureChild(child, size);
		}
		void UpdateShowBorder(TChildContainer child) {
			if (child == null)
				return;
			var itemData = ItemData.GetItemData(child);
			if (itemData == null)
				return;
			// Example: with ScrollOffset 2.0, containers with SourceIndex 0, 1 and 2 take
			// FirstItemContainerFirstItemShowLeftBorder, while SourceIndex 3 takes
			// ItemContainerFirstItemShowLeftBorder. Children that are not containers, or that have
			// no item data, were skipped above.
			if (FirstItemContainerFirstItemShowLeftBorder.HasValue && itemData.SourceIndex <= this.ScrollOffset) {
				child.FirstItemShowLeftBorder = FirstItemContainerFirstItemShowLeftBorder.Value;
			} else {
				child.FirstItemShowLeftBorder = ItemContainerFirstItemShowLeftBorder;
			}
		}
	}
	public class DateHeadersContainersPanel : HeadersContainersPanelBase<DateHeadersContainerPanel, DateHeaderControl> {
		/// <summary>
		/// Both delegates read the DateHeaders list of the data item, which must be a
		/// DayGroupViewModel for the casts to succeed.
		/// </summary>
		public DateHeadersContainersPanel()
			: base(x => (IList)((DayGroupViewModel)x).DateHeaders, x => (IList)((DayGroupViewModel)x).DateHeaders) {
		}
		protected override DateHeadersContainerPanel CreateChildCore() {
			return new DateHeadersContainerPanel();
		}
	}
	public class ResourceHeadersContainersPanel : HeadersContainersPanelBase<ResourceHeadersContainerPanel, ResourceHeaderControl> {
		/// <summary>
		/// Same as the date panel, but over the group's ResourceHeaders list.
		/// </summary>
		public ResourceHeadersContainersPanel()
			: base(x => (IList)((DayGroupViewModel)x).ResourceHeaders, x => (IList)((DayGroupViewModel)x).ResourceHeaders) {
		}
		protected override ResourceHeadersContainerPanel CreateChildCore() {
			return new ResourceHeadersContainerPanel();
		}
	}
	public class TimelineDateHeadersPanel : ItemsContainerGridPanel<DateHeaderControl> {
		static TimelineDateHeadersPanel() {
			DependencyPropertyRegistrator<TimelineDateHeadersPanel>.New()
				.Register(x => x.FirstColumnItemShowLeftBorder, out FirstColumnItemShowLeftBorderProperty, null)
				.Register(x => x.FirstRowItemShowTopBorder, out FirstRowItemShowTopBorderProperty, null);
		}
		/// <summary>
		/// Each item's grid position comes from its TimelineDateHeaderViewModel: row and row span,
		/// column and column span, and column count, with NaN as the last value.
		/// </summary>
		public TimelineDateHeadersPanel()
			: base((x) => new ItemsContainerGridPanelData.Position((x as TimelineDateHeaderViewModel).Row, (x as TimelineDateHeaderViewModel).RowSpan, (x as TimelineDateHeaderViewModel).Column, (x as TimelineDateHeaderViewModel).ColumnSpan, (x as TimelineDateHeaderViewModel).ColumnsCount, Double.NaN), null) {
		}
		public static readonly DependencyProperty FirstColumnItemShowLeftBorderProperty;
		public bool? FirstColumnItemShowLeftBorder {
			get { return (Boolean?)GetValue(FirstColumnItemShowLeftBorderProperty); }
			set { SetValue(FirstColumnItemShowLeftBorderProperty, value); }
		}
		public static readonly DependencyProperty FirstRowItemShowTopBorderProperty;
		public bool? FirstRowItemShowTopBorder {
			get { return (Boolean?)GetValue(FirstRowItemShowTopBorderProperty); }
			set { SetValue(FirstRowItemShowTopBorderProperty, value); }
		}
		protected override DateHeaderControl CreateChildCore() {
			return new DateHeaderControl();
		}
		/// <summary>
		/// Empty, so opacity changes the base panel requests have no effect on date headers.
		/// </summary>
		protected override void SetOpacity(DateHeaderControl child, double value) {
		}
		protected override void MeasureChild(FrameworkElement child, Size size) {
			UpdateShowBorder(child as DateHeaderControl);
			base.MeasureChild(child, size);
		}
		void UpdateShowBorder(DateHeaderControl child) {
			if (child == null)
				return;
			var itemData = ItemData.GetItemData(child);
			var timelineDateHeader = itemData?.Data as TimelineDateHeaderViewModel;
			if (timelineDateHeader == null)
				return;
			// Headers in column 0 or lower use FirstColumnItemShowLeftBorder when it is set; all
			// others take the ShowLeftBorder value attached to this panel. Row 0 is handled the
			// same way for the top border below.
			if (FirstColumnItemShowLeftBorder.HasValue && timelineDateHeader.Column <= 0) {
				child.ShowLeftBorder = FirstColumnItemShowLeftBorder.Value;
			} else {
				child.ShowLeftBorder = HeaderControl.GetShowLeftBorder(this);
			}
			if (FirstRowItemShowTopBorder.HasValue && timelineDateHeader.Row <= 0) {
				child.ShowTopBorder = FirstRowItemShowTopBorder.Value;
			} else {
				child.ShowTopBorder = HeaderControl.GetShowTopBorder(this);
			}
		}
	}
}
