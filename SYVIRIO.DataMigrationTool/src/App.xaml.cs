using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading.Tasks;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

using SYVIRIO.Controllers;
using SYVIRIO.Controllers.ProductImprovement;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.DataMigrationTool.Properties;
using SYVIRIO.Forms;
using SYVIRIO.UserControls;

using DevExpress.Xpf.Core;

namespace SYVIRIO.DataMigrationTool {
	public sealed partial class App : IDisposable {

		internal static bool IsDebugMode {

			get {

#if DEBUG
				return true;
#else
				return false;
#endif
			}
		}

		protected override void OnStartup(StartupEventArgs e) {

			ApplicationThemeHelper.ApplicationThemeName = Theme.Office2019Colorful.Name;

			base.OnStartup(e);
		}

		public void Dispose() {

			_telemetryReceiver?.Dispose();
			_telemetryReceiver = null;
		}

		static void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e) {

			if (e.ExceptionObject is Exception exception) {
				Logging.WriteLog(exception);
			}
			else {
				Logging.WriteLog(e.ExceptionObject.ToString());
			}

			LogGeneralError();

			if (!IsDebugMode) {
				Environment.Exit(1);
			}
		}

		static void DispatcherUnhandledExceptionEventHandler(object sender, DispatcherUnhandledExceptionEventArgs e) {

			Logging.WriteLog(e.Exception);

			LogGeneralError();

			if (!IsDebugMode) {
				Environment.Exit(1);
			}
		}

		static void LogGeneralError() {

			Logging.WriteLog(string.Format(CultureInfo.CurrentCulture, SYVIRIO.DataMigrationTool.Properties.Resources.GeneralError_1, SYVIRIO.DataMigrationTool.Properties.Resources.DataMigrationTool));
		}

		void Main(object sender, StartupEventArgs e) {

			var assembly = typeof(App).Assembly;

			var fileVersionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);

			Logging.WriteLog(@"'{0}' is starting, version: {1}, full name: {2}.", assembly.Location, fileVersionInfo.FileVersion, assembly.FullName);

			AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;

			TaskScheduler.UnobservedTaskException += TaskSchedulerUnobservedTaskException;

			Current.DispatcherUnhandledException += DispatcherUnhandledExceptionEventHandler;

			StateEventAggregator.InitDefault();

			_telemetryReceiver = TelemetryReceiver.Acquire();

			_sccmConnection = _connectionFactory.GetSccmConnection();

			if (e.Args.Length == 0) {
				using var mainWindow = new MainWindow(_sccmConnection);
				mainWindow.ShowDialog();
				return;
			}

			using var migrator = new ConsoleMigrator(e.Args, _sccmConnection);

			StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.Usage, "dmt.Console.Launch"));

			if (!migrator.ProcessCommandLineArguments()) {
				ConsoleMigrator.PrintUsage();
				Environment.Exit(1);
				return;
			}

			if (!migrator.ValidateParameters()) {
				ConsoleMigrator.PrintUsage();
				Environment.Exit(1);
				return;
			}

			if (!migrator.TrySetSiteServer()) {
				Environment.Exit(1);
				return;
			}

			Task.Run(() => migrator.DetermineVersionAsync(CancellationToken.None)).ConfigureAwait(false).GetAwaiter().GetResult();
			Task.Run(() => migrator.PerformMigrationAsync()).ConfigureAwait(false).GetAwaiter().GetResult();

			Environment.Exit(0);
		}

		static void TaskSchedulerUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e) {

			Logging.WriteLog(e.Exception);
		}

		private readonly ISccmConnectionFactory _connectionFactory = new SccmConnectionFactory();
		private ISccmConnection _sccmConnection;
		private TelemetryReceiver _telemetryReceiver;
	}
}
