/*
 * Supplies default values for several scheduler panels, one nested static class per panel name,
 * each made of static readonly fields. Because the fields are readonly rather than const, they are
 * read at run time, and the internal outer class keeps them inside this assembly. Several names
 * repeat across groups with equal values, such as Orientation.Vertical in three groups and
 * ItemMinSize 20 in two, so each copy has to be changed separately.
 */
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Scheduling.Panels;

namespace DevExpress.Xpf.Scheduling.Panels {
	internal static class DefaultValues {
		public static class ItemsContainerPanel {
			public static readonly Orientation Orientation = Orientation.Vertical;
			public static readonly double ItemMinSize = 20d;
			public static readonly bool AutoSize = false;
			public static readonly double AutoSizeMaxViewport = -1d;
			public static readonly double ScrollOffset = 0d;
			public static readonly int ItemsCountInGroup = 1;
			public static readonly bool ShowGroupSeparators = false;
			public static readonly double GroupSeparatorSize = 3d;
		}
		public static class ItemsContainerGridPanel {
			public static readonly Orientation Orientation = Orientation.Vertical;
			public static readonly double ItemMinSize = 20d;
			public static readonly bool AutoSize = false;
			public static readonly double ScrollOffset = 0d;
			/// <summary>
			/// RowsCount and ColumnsCount default to NaN; NaN is unequal to every value, itself
			/// included, so only double.IsNaN detects it, as Position.RowsCountIsNaN does.
			/// </summary>
			public static readonly double RowsCount = double.NaN;
			public static readonly double ColumnsCount = double.NaN;
			public static readonly bool DeferredRendering = false;
			/// <summary>
			/// The same range of 3 is used for AppointmentsDeferredRenderingRange in both group
			/// panels.
			/// </summary>
			public static readonly int DeferredRenderingRange = 3;
			public static readonly bool GenerateAllChildren = true;
			public static readonly bool IsOpacityAnimationEnabled = false;
		}
		public static class SingleItemContainerPanel {
			public static readonly Orientation Orientation = Orientation.Vertical;
			public static readonly double CellsCount = 0d;
			public static readonly double CellMinSize = 20d;
			public static readonly bool CellsAutoSize = false;
			public static readonly double PositionInCells = 0d;
			public static readonly double ScrollOffset = 0d;
			public static readonly bool IsChildVisible = true;
		}
		public static class DayGroupPanel {
			public static readonly double CellContainersPerPage = 2d;
			public static readonly int CellContainersPerGroup = 1;
			/// <summary>
			/// NaN here, while SingleItemContainerPanel uses 0 and MonthGroupPanel uses 7 for the
			/// same name.
			/// </summary>
			public static readonly double CellsCount = double.NaN;
			public static readonly double CellMinHeight = 20d;
			public static readonly bool AppointmentsDeferredRendering = false;
			public static readonly int AppointmentsDeferredRenderingRange = 3;
			public static readonly bool ShowSeparators = true;
			public static readonly double SeparatorSize = 3d;
			public static readonly bool IsAppointmentsOpacityAnimationEnabled = false;
			public static readonly bool ShowTimeIndicator = true;
			public static readonly bool ShowTimeIndicatorOverAppointment = false;
			/// <summary>
			/// The int literal 0 converts implicitly to the double 0.0.
			/// </summary>
			public static readonly double TimeIndicatorPosition = 0;
		}
		public static class MonthGroupPanel {
			public static readonly double CellContainersPerPage = 5d;
			public static readonly double CellsCount = 7d;
			public static readonly double AppointmentMinHeight = 40d;
			public static readonly bool AppointmentsDeferredRendering = false;
			public static readonly int AppointmentsDeferredRenderingRange = 3;
			public static readonly bool IsAppointmentsOpacityAnimationEnabled = false;
		}
	}
}
