/*
 * Builds and prints scheduler reports by loading the scheduler reporting and utility assemblies at
 * runtime and creating the report types by reflection. The static constructor resolves the report
 * types once, plus the private trace-level field and its `Disable` value, and stores them in
 * shared static fields. `CreateReport` and `CreateEmptyReport` instantiate a resolved type, bind
 * it to the scheduler's print adapter and replace its page-build strategy. `Print`, `PrintDirect`
 * and `ShowPrintPreview` build a new report on each call and hand it to `PrintHelper`.
 * `DisableErrorsInPaintApiTraceWhileDoing` switches the shared trace level off around a caller's
 * action.
 */
using System;
using System.ComponentModel.Design;
using System.Windows;
using System.Reflection;
using DevExpress.Data.Utils;
using DevExpress.Xpf.Printing;
using DevExpress.XtraPrinting.Native;
using DevExpress.XtraReports;
using DevExpress.XtraScheduler.Reporting;
using DevExpress.Utils;
using ISchedulerReport = DevExpress.XtraScheduler.Reporting.ISchedulerReport;
namespace DevExpress.Xpf.Scheduling.Reporting
{
	internal static class SchedulerPrintHelper
	{
		/// <summary>
		/// Full type names used to look up types through `Assembly.GetType` on the loaded
		/// assemblies, not through compile-time references.
		/// </summary>
		static readonly string XtraSchedulerReportTypeName = "DevExpress.XtraScheduler.Reporting.XtraSchedulerReport";
		static readonly string XtraSchedulerReportDailyTypeName = "DevExpress.XtraScheduler.Reporting.Native.XtraSchedulerReportDailyStyle";
		static readonly string XtraSchedulerReportWeeklyTypeName = "DevExpress.XtraScheduler.Reporting.Native.XtraSchedulerReportWeeklyStyle";
		static readonly string XtraSchedulerReportMonthlyTypeName = "DevExpress.XtraScheduler.Reporting.Native.XtraSchedulerReportMonthlyStyle";
		static readonly string XtraSchedulerReportTimelineTypeName = "DevExpress.XtraScheduler.Reporting.Native.XtraSchedulerReportTimelineStyle";
		static readonly string XtraSchedulerReportTrifoldTypeName = "DevExpress.XtraScheduler.Reporting.Native.XtraSchedulerReportTrifoldStyle";
		static readonly string PaintApiTraceTypeName = "DevExpress.Utils.Internal.PaintApiTrace";
		static readonly string PaintApiDiagnosticsLevelTypeName = "DevExpress.Utils.Diagnostics.PaintApiDiagnosticsLevel";
		static readonly string PaintApiTrace_traceLevelName = "traceLevel";
		static readonly string PaintApiDiagnosticsLevel_DisableName = "Disable";
		/// <summary>
		/// Set once by the static constructor and shared by all callers; a field stays null when
		/// its assembly was not loaded or `GetType` finds no type of that name.
		/// </summary>
		internal static Type xtraSchedulerReportType;
		internal static Type xtraSchedulerReportDailyType;
		internal static Type xtraSchedulerReportWeeklyType;
		internal static Type xtraSchedulerReportMonthlyType;
		internal static Type xtraSchedulerReportTimelineType;
		internal static Type xtraSchedulerReportTrifoldType;
		internal static Type paintApiTraceType;
		internal static Type paintApiDiagnosticsLevelType;
		internal static FieldInfo paintApiTrace_traceLevel;
		internal static object paintApiDiagnosticsLevel_Disable;
		static SchedulerPrintHelper()
		{
			// Tries the DevExpress assembly loader first and falls back to a partial-name load;
			// when both return null, every report type field keeps its null default.
			var rep20_2 = AssemblyHelper.LoadDXAssembly("DevExpress.XtraScheduler.v20.1.Reporting") ?? Helpers.LoadWithPartialName("DevExpress.XtraScheduler.v20.1.Reporting, Version=20.1.8.0");
			if (rep20_2 != null)
			{
				xtraSchedulerReportType = rep20_2.GetType(XtraSchedulerReportTypeName);
				xtraSchedulerReportDailyType = rep20_2.GetType(XtraSchedulerReportDailyTypeName);
				xtraSchedulerReportWeeklyType = rep20_2.GetType(XtraSchedulerReportWeeklyTypeName);
				xtraSchedulerReportMonthlyType = rep20_2.GetType(XtraSchedulerReportMonthlyTypeName);
				xtraSchedulerReportTimelineType = rep20_2.GetType(XtraSchedulerReportTimelineTypeName);
				xtraSchedulerReportTrifoldType = rep20_2.GetType(XtraSchedulerReportTrifoldTypeName);
			}
			var util20_2 = AssemblyHelper.LoadDXAssembly("DevExpress.Utils.v20.1") ?? Helpers.LoadWithPartialName("DevExpress.Utils.v20.1, Version=20.1.8.0");
			if (util20_2 != null)
			{
				paintApiTraceType = util20_2.GetType(PaintApiTraceTypeName);
				paintApiDiagnosticsLevelType = util20_2.GetType(PaintApiDiagnosticsLevelTypeName);
				// `traceLevel` is a private static field, so it needs `NonPublic | Static` and is
				// read and written later with a null target.
				paintApiTrace_traceLevel = paintApiTraceType.GetField(PaintApiTrace_traceLevelName, BindingFlags.NonPublic | BindingFlags.Static);
				// Parses the enum member by name, giving a boxed enum value that can be passed to
				// `FieldInfo.SetValue`.
				paintApiDiagnosticsLevel_Disable = Enum.Parse(paintApiDiagnosticsLevelType, PaintApiDiagnosticsLevel_DisableName);
			}
		}
		/// <summary>
		/// Creates the base report type, which has no template layout. It binds the report to the
		/// scheduler's data through `AssignToReport`, then swaps the printing system's
		/// `BackgroundPageBuildEngineStrategy` service for a `DispatcherPageBuildStrategy`.
		/// </summary>
		public static ISchedulerReport CreateEmptyReport(SchedulerControl scheduler)
		{
			var report = (ISchedulerReport)Activator.CreateInstance(xtraSchedulerReportType);
			scheduler.SchedulerPrintAdapter.AssignToReport(report);
			((IServiceContainer)((DevExpress.XtraPrinting.ILink)report).PrintingSystem).ReplaceService(typeof(BackgroundPageBuildEngineStrategy), new DevExpress.Xpf.Printing.Native.DispatcherPageBuildStrategy());
			return report;
		}
		/// <summary>
		/// Maps each of the five templates to its own resolved style type; any other value throws
		/// `ArgumentOutOfRangeException` before a report is created.
		/// </summary>
		public static ISchedulerReport CreateReport(SchedulerControl scheduler, ReportTemplate template)
		{
			ISchedulerReport report;
			switch (template)
			{
				case ReportTemplate.DailyStyle:
					report = (ISchedulerReport)Activator.CreateInstance(xtraSchedulerReportDailyType);
					break;
				case ReportTemplate.WeeklyStyle:
					report = (ISchedulerReport)Activator.CreateInstance(xtraSchedulerReportWeeklyType);
					break;
				case ReportTemplate.MonthlyStyle:
					report = (ISchedulerReport)Activator.CreateInstance(xtraSchedulerReportMonthlyType);
					break;
				case ReportTemplate.TimelineStyle:
					report = (ISchedulerReport)Activator.CreateInstance(xtraSchedulerReportTimelineType);
					break;
				case ReportTemplate.TrifoldStyle:
					report = (ISchedulerReport)Activator.CreateInstance(xtraSchedulerReportTrifoldType);
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(template));
			}
			// Applies the same adapter binding and page-build strategy swap as
			// `CreateEmptyReport`, so both kinds of report are set up alike.
			scheduler.SchedulerPrintAdapter.AssignToReport(report);
			((IServiceContainer)((DevExpress.XtraPrinting.ILink)report).PrintingSystem).ReplaceService(typeof(BackgroundPageBuildEngineStrategy), new DevExpress.Xpf.Printing.Native.DispatcherPageBuildStrategy());
			return report;
		}
		public static void Print(SchedulerControl scheduler, ReportTemplate reportTemplate)
		{
			// Each call builds a fresh report from the scheduler's current state; reports are not
			// cached.
			PrintHelper.Print((IReport)CreateReport(scheduler, reportTemplate));
		}
		public static void PrintDirect(SchedulerControl scheduler, ReportTemplate reportTemplate, string printerName = null)
		{
			// A null printer name selects the overload without a printer argument.
			if (printerName == null)
				PrintHelper.PrintDirect((IReport)CreateReport(scheduler, reportTemplate));
			else
				PrintHelper.PrintDirect((IReport)CreateReport(scheduler, reportTemplate), printerName);
		}
		/// <summary>
		/// The `ribbon` and `dialog` flags choose one of four preview calls, and a null title
		/// selects the overload without a title. For example, `ribbon=true, dialog=false` calls
		/// `ShowRibbonPrintPreview(owner, report)`.
		/// </summary>
		public static void ShowPrintPreview(SchedulerControl scheduler, FrameworkElement owner, ReportTemplate reportTemplate, string title, bool dialog, bool ribbon)
		{
			var report = (IReport)CreateReport(scheduler, reportTemplate);
			// The dialog variants take a `Window`, so this resolves the window that hosts the
			// owner element; a null owner yields a null window.
			Func<FrameworkElement, Window> getWindow = x => x != null ? Window.GetWindow(x) : null;
			if (!ribbon)
			{
				if (!dialog)
				{
					if (title == null)
						PrintHelper.ShowPrintPreview(owner, report);
					else
						PrintHelper.ShowPrintPreview(owner, report, title);
				}
				else
				{
					if (title == null)
						PrintHelper.ShowPrintPreviewDialog(getWindow(owner), report);
					else
						PrintHelper.ShowPrintPreviewDialog(getWindow(owner), report, title);
				}
			}
			else
			{
				if (!dialog)
				{
					if (title == null)
						PrintHelper.ShowRibbonPrintPreview(owner, report);
					else
						PrintHelper.ShowRibbonPrintPreview(owner, report, title);
				}
				else
				{
					if (title == null)
						PrintHelper.ShowRibbonPrintPreviewDialog(getWindow( owner), report);
					else
						PrintHelper.ShowRibbonPrintPreviewDialog(getWindow(owner), report, title);
				}
			}
		}
		/// <summary>
		/// Saves the current static trace level, sets it to `Disable`, runs the action, then writes
		/// back the saved value. The setting is shared static state, so it affects any trace output
		/// made while the action runs.
		/// </summary>
		internal static void DisableErrorsInPaintApiTraceWhileDoing(Action action)
		{
			object savedTraceLevel = paintApiTrace_traceLevel.GetValue(null);
			paintApiTrace_traceLevel.SetValue(null, paintApiDiagnosticsLevel_Disable);
			action();
			paintApiTrace_traceLevel.SetValue(null, savedTraceLevel);
		}
	}
}
