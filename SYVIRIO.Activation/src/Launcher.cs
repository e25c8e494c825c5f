/*
 * Entry point of the activation program. Main logs its own assembly identity, then hooks assembly
 * resolution and three unhandled-exception sources before anything else, so silent and interactive
 * runs are both covered. A first argument of -ACTIVATETRIAL, or -ACTIVATE followed by at least one
 * more argument, runs a blocking silent activation and returns without UI or admin check.
 * Otherwise a non-administrator gets an error and the program stops, while an administrator gets
 * the styled LaunchForm. IsDebugMode is fixed to false, so the exit-on-error and admin-check
 * branches always run.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.ProductImprovement;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Dialogs;
using SYVIRIO.UserControls.STControls;
using ActivationResources = SYVIRIO.Activation.Properties.Resources;

//// ReSharper disable LocalizableElement

namespace SYVIRIO.Activation
{
    internal static class Launcher
    {
        #region Constants and Fields

        internal static bool IsDebugMode => false;

        #endregion Constants and Fields

        #region Methods

        /// <summary>
        /// Main only calls this with two or more arguments, so the array passed on is never empty:
        /// ["-ACTIVATE", "a=1", "b=2"] becomes ["a=1", "b=2"]. The call blocks until the async
        /// activation finishes.
        /// </summary>
        private static void ActivateSTLicenseInSilentMode(string[] args)
        {
            // The first argument is "-ACTIVATE" and the arguments are considered to be key=value pairs
            var result = SilentActivation.ActivateSTOnlineAsync(args.Skip(1).Take(args.Length - 1).ToArray()).GetAwaiter().GetResult();
        }

        private static void ActivateTrialInSilentMode()
        {
            var result = SilentActivation.ActivateTrialAsync().GetAwaiter().GetResult();
            // Only success is logged here; any other error number produces no log line from this
            // method.
            if (result.ErrorNumber == MELRERO.Licensing.Common.ErrorNumber.Success)
            {
                Logging.WriteLog("Trial successfully activated.");
            }
        }

        private static void ApplicationThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // UI-thread exceptions are logged and shown but, unlike the other two handlers, not
            // published as telemetry.
            e.Exception.WriteLog();
            ShowGeneralErrorDialog();

            if (!IsDebugMode)
            {
                Application.Exit();
            }
        }

        private static void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject need not be an Exception; in that case only its text is logged and
            // no telemetry is sent.
            var exception = e.ExceptionObject as Exception;
            if (exception != null)
            {
                exception.WriteLog();
                StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.UnhandledException, exception.ToString()));
            }
            else
            {
                Logging.WriteLog(e.ExceptionObject.ToString());
            }

            ShowGeneralErrorDialog();

            if (!IsDebugMode)
            {
                Application.Exit();
            }
        }

        /// <summary>
        /// WinForms dialogs and Application.Run need a single-threaded apartment.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            Assembly activationAssembly = typeof(Launcher).Assembly;
            Logging.WriteLog(
                "'{0}' is starting, version: {1}, full name: {2}.",
                activationAssembly.Location,
                FileVersionInfo.GetVersionInfo(activationAssembly.Location)
                    .FileVersion,
                activationAssembly.FullName);
            // Attached before argument parsing so failures in the silent paths are handled too.
            AppDomain.CurrentDomain.AssemblyResolve += ConflictingAssemblyHandler.HandleConflictingAssembly;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;
            TaskScheduler.UnobservedTaskException += TaskSchedulerUnobservedTaskException;

            // Must precede creating any form or control, since WinForms rejects changing this mode
            // afterwards; it sends UI-thread exceptions to ThreadException.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += ApplicationThreadException;
            // Tested first and needs no further arguments; both switches compare ignoring case.
            if (args.Length != 0 && string.Equals(args[0], "-ACTIVATETRIAL", StringComparison.OrdinalIgnoreCase))
            {
                ActivateTrialInSilentMode();
                return;
            }

            // A bare -ACTIVATE with nothing after it fails this test and falls through to the
            // interactive path.
            if (args.Length > 1 && string.Equals(args[0], "-ACTIVATE", StringComparison.OrdinalIgnoreCase))
            {
                ActivateSTLicenseInSilentMode(args);
                return;
            }

            if (!IsDebugMode)
            {
                using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                {
                    WindowsPrincipal principal = new WindowsPrincipal(identity);
                    // Only the interactive path requires the Administrator role.
                    if (!principal.IsInRole(WindowsBuiltInRole.Administrator))
                    {
                        TaskDialog.ShowOkError(ActivationResources.NoAccessGranted);
                        return;
                    }
                }
            }

            // The interactive run exits with code 1 unless something changes it while the form
            // runs; silent paths return before this line.
            Environment.ExitCode = 1;

            // Look and feel and the event aggregator are set up before LaunchForm is constructed.
            STUserLookAndFeel.ApplyGraphicsSettings();
            STUserLookAndFeel.ApplyVisualStyle();
            StateEventAggregator.InitDefault();
            Application.Run(new LaunchForm());
        }

        private static void ShowGeneralErrorDialog()
        {
            TaskDialog.ShowOkError(
                string.Format(
                    CultureInfo.CurrentCulture,
                    ActivationResources.GeneralError_1,
                    string.Format(
                        CultureInfo.CurrentCulture,
                        ActivationResources.ActivationTitle_1,
                        Branded.ShortProductName)));
        }

        private static void TaskSchedulerUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            // Only logs and publishes telemetry; no dialog is shown and the program keeps running.
            e.Exception.WriteLog();
            StateEventAggregator.Publish(new TelemetryMessage(TelemetryCategory.UnhandledException, e.Exception.ToString()));
        }

        #endregion Methods
    }
}
