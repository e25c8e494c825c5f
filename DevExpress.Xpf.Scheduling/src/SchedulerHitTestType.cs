/*
 * Hit-test target kinds, each a distinct bit from 1 to 4096, so composites can be masked.
 */
namespace DevExpress.Xpf.Scheduling {
	public enum SchedulerHitTestType {
		ResourceHeader = 1,
		DayHeader = 2,
		Cell = 4,
		AllDayArea = 8,
		Appointment = 16,
		Ruler = 32,
		NavigationButton = 64,
		MoreButton = 128,
		TimeRegion = 256,
		Control = 512,
		Splitter = 1024,
		NavigationButtons = 2048,
		HyperlinkButtons = 4096,
		/// <summary>
		/// CellLayoutPart is 12; AppointmentLayoutPart adds Ruler for 44; CanSelectCells adds
		/// TimeRegion for 268.
		/// </summary>
		CellLayoutPart = Cell | AllDayArea,
		AppointmentLayoutPart = CellLayoutPart | Ruler,
		CanSelectCells = CellLayoutPart | TimeRegion
	}
}
