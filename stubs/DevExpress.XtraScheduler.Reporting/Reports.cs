// Stand-in for the scheduler's reports (DevExpress.XtraScheduler.Reporting and .Reporting.Native; outside code that
// no registry serves), written from 014's print helper, which creates them by type name: the base report and its five
// styles (daily, weekly, monthly, timeline, trifold). A report engine is a renderer: these reports keep the adapter
// they are given and a printing system whose services can be replaced, and lay out no pages.
using System.ComponentModel.Design;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports;

namespace DevExpress.XtraScheduler.Reporting {
	public class XtraSchedulerReport : ISchedulerReport, IReport, ILink {
		readonly ServiceContainer printingSystem = new ServiceContainer();
		public object SchedulerAdapter { get; set; }
		public object PrintingSystem { get { return printingSystem; } }
	}
}

namespace DevExpress.XtraScheduler.Reporting.Native {
	public class XtraSchedulerReportDailyStyle : XtraSchedulerReport { }
	public class XtraSchedulerReportWeeklyStyle : XtraSchedulerReport { }
	public class XtraSchedulerReportMonthlyStyle : XtraSchedulerReport { }
	public class XtraSchedulerReportTimelineStyle : XtraSchedulerReport { }
	public class XtraSchedulerReportTrifoldStyle : XtraSchedulerReport { }
}
