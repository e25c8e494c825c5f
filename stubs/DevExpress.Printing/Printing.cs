// Stand-in for the DevExpress report and print engine (DevExpress.XtraPrinting, DevExpress.XtraReports,
// DevExpress.Xpf.Printing; outside code that no registry serves), written from 014's callers. A report engine is a
// renderer: this plain stand-in lets 014's print calls run. A report hands over its printing system, whose services
// can be replaced; PrintHelper builds no pages, sends nothing to a printer and opens no preview.
using System;
using System.Windows;
using DevExpress.XtraReports;

namespace DevExpress.XtraReports {
	public interface IReport { }
}

namespace DevExpress.XtraPrinting {
	public interface ILink {
		/// <summary>The report's printing system; it is a service container (014 replaces its page build strategy).</summary>
		object PrintingSystem { get; }
	}
}

namespace DevExpress.XtraPrinting.Native {
	/// <summary>How a printing system builds its pages; the service key 014 replaces.</summary>
	public abstract class BackgroundPageBuildEngineStrategy { }
}

namespace DevExpress.Xpf.Printing.Native {
	/// <summary>Builds pages on the WPF dispatcher rather than in the background.</summary>
	public class DispatcherPageBuildStrategy : XtraPrinting.Native.BackgroundPageBuildEngineStrategy { }
}

namespace DevExpress.Xpf.Printing {
	/// <summary>Print, print direct and the four preview forms; with no renderer here each call only checks its report.</summary>
	public static class PrintHelper {
		static void Render(IReport report) {
			if(report == null) throw new ArgumentNullException(nameof(report));
		}
		public static void Print(IReport report) { Render(report); }
		public static void PrintDirect(IReport report) { Render(report); }
		public static void PrintDirect(IReport report, string printerName) { Render(report); }
		public static void ShowPrintPreview(FrameworkElement owner, IReport report) { Render(report); }
		public static void ShowPrintPreview(FrameworkElement owner, IReport report, string documentName) { Render(report); }
		public static void ShowPrintPreviewDialog(Window owner, IReport report) { Render(report); }
		public static void ShowPrintPreviewDialog(Window owner, IReport report, string documentName) { Render(report); }
		public static void ShowRibbonPrintPreview(FrameworkElement owner, IReport report) { Render(report); }
		public static void ShowRibbonPrintPreview(FrameworkElement owner, IReport report, string documentName) { Render(report); }
		public static void ShowRibbonPrintPreviewDialog(Window owner, IReport report) { Render(report); }
		public static void ShowRibbonPrintPreviewDialog(Window owner, IReport report, string documentName) { Render(report); }
	}
}
