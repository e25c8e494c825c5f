/*
 * Installs, uninstalls, repairs or modifies a product by starting a child process and waiting for
 * it. The process exit code is mapped to a change state: 0 is success, the two reboot codes mean a
 * reboot is required, user exit means aborted, and anything else fails. Every result of Install
 * and Change passes through Finish, which raises ProductChanged before returning it, early
 * failures included. Driver updates instead go through the Windows Update Agent: it searches for
 * pending drivers, keeps the ones whose hardware id is among the products', then downloads and
 * installs them. That path reports through InstallResult and raises no event.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.Core.Base;
using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.Installer;
using Dalrotia.SoftwareUpdater.Core.Products;
using NLog;
using WUApiLib;

namespace Dalrotia.SoftwareUpdater.InstallManager
{
    /// <summary>
    /// Runs the downloaded installer of a product, and installs driver updates through the
    /// Windows Update Agent.
    /// </summary>
    public class InstallManager
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// These are standard Windows Installer exit codes; ChangeStateOf treats both reboot codes
        /// as RebootRequired and the user exit code as Aborted.
        /// </summary>
        private const int ErrorSuccessRebootInitiated = 1641;
        private const int ErrorInstallUserExit = 1602;
        private const int ErrorSuccessRebootRequired = 3010;

        /// <summary>
        /// Handlers run on the installing thread, before Install or Change returns.
        /// </summary>
        public event EventHandler<ProductEventArg> ProductChanged;

        /// <summary>
        /// Runs the product's downloaded package (msiexec for an .msi; InstallParameter is its file name, not
        /// its arguments) and waits for it; the exit code gives the change state.
        /// </summary>
        public ProductEventArg Install(Product product)
        {
            // A null product or a null InstallInfos gives the failure result; of the listed
            // packages, only the first one whose file exists is run.
            var info = product?.InstallInfos?.FirstOrDefault(i => File.Exists(i.LocalPath));
            if (info == null)
            {
                return Finish(new ProductEventArg { Product = product, Type = EJobType.InstallApplication, ChangeState = EProductChangeState.Failed, Error = "No downloaded package to install" });
            }
            var helper = new WindowsInstallerServiceHelper();
            // The start info is built inside the lambda, so Run's try block also catches errors
            // from IsMsi or from building the msiexec line.
            return Run(product, EJobType.InstallApplication, () => helper.IsMsi(info.LocalPath)
                ? helper.MakeMsiProcessStartInfo(info.LocalPath, null)
                : new ProcessStartInfo(info.LocalPath));
        }

        /// <summary>
        /// Uninstalls the product with its uninstall command, repairs or modifies it with its modify command, or
        /// installs it; the command's exit code gives the change state.
        /// </summary>
        public ProductEventArg Change(Product product, EProductModficationType type)
        {
            // Install uses the downloaded package and ignores the product's own commands.
            if (type == EProductModficationType.Install)
            {
                return Install(product);
            }
            // Repair and Modify both report as RepairApplication and both run ModifyPath.
            var jobType = type == EProductModficationType.Uninstall ? EJobType.UninstallApplication : EJobType.RepairApplication;
            var command = type == EProductModficationType.Uninstall ? product?.UninstallString : product?.ModifyPath;
            // An empty or whitespace command fails without starting anything; for Repair, for
            // example, the error reads "No command to Repair".
            if (string.IsNullOrWhiteSpace(command))
            {
                return Finish(new ProductEventArg { Product = product, Type = jobType, ChangeState = EProductChangeState.Failed, Error = "No command to " + type });
            }
            return Run(product, jobType, () =>
            {
                // A command that names an existing file as a whole, such as a path with spaces and
                // no arguments, is run as it is; any other command is split by CommandLine, and
                // its parameters are rejoined with single spaces.
                if (File.Exists(command))
                {
                    return new ProcessStartInfo(command);
                }
                var line = new CommandLine(command);
                return new ProcessStartInfo(line.Command, string.Join(" ", line.Parameters));
            });
        }

        private ProductEventArg Run(Product product, EJobType jobType, Func<ProcessStartInfo> makeStartInfo)
        {
            // The result starts as Failed, so an exception anywhere below leaves that state, with
            // the exception message as Error.
            var result = new ProductEventArg { Product = product, Type = jobType, ChangeState = EProductChangeState.Failed };
            try
            {
                var startInfo = makeStartInfo();
                // Without the shell, the file started must be a program; this is why an .msi is
                // run through msiexec.
                startInfo.UseShellExecute = false;
                using (var process = Process.Start(startInfo))
                {
                    // This blocks the calling thread with no time limit until the installer exits.
                    process.WaitForExit();
                    result.ErrorCode = process.ExitCode;
                }
                // For example, exit code 3010 gives RebootRequired with no Error, while exit code
                // 5 gives Failed with Error "Exit code 5".
                result.ChangeState = ChangeStateOf(result.ErrorCode);
                if (result.ChangeState == EProductChangeState.Failed)
                {
                    result.Error = "Exit code " + result.ErrorCode;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
                result.Error = e.Message;
            }
            return Finish(result);
        }

        private ProductEventArg Finish(ProductEventArg result)
        {
            ProductChanged?.Invoke(this, result);
            return result;
        }

        private static EProductChangeState ChangeStateOf(int exitCode)
        {
            switch (exitCode)
            {
                case 0:
                    return EProductChangeState.Succeeded;
                case ErrorSuccessRebootRequired:
                case ErrorSuccessRebootInitiated:
                    return EProductChangeState.RebootRequired;
                case ErrorInstallUserExit:
                    return EProductChangeState.Aborted;
                default:
                    return EProductChangeState.Failed;
            }
        }

        /// <summary>
        /// Installs the pending driver updates of Windows Update whose hardware id is one of the
        /// products' (a driver product's Guid is its hardware id).
        /// </summary>
        public InstallResult InstallDriverUpdate(List<Product> products)
        {
            // A null products list throws here. The hardware ids are compared without regard to
            // case, and duplicate Guids collapse into one entry.
            var hardwareIds = new HashSet<string>(products.Select(p => p.Guid), StringComparer.OrdinalIgnoreCase);
            var session = new UpdateSession();
            // The search for drivers not yet installed runs synchronously and can take long; a COM
            // error from it is not caught in this method.
            var found = session.CreateUpdateSearcher().Search("IsInstalled=0 and Type='Driver'").Updates;
            var updates = new UpdateCollection();
            foreach (IUpdate update in found)
            {
                // Updates that are not drivers, and drivers for other hardware, are left out.
                if (update is IWindowsDriverUpdate driver && hardwareIds.Contains(driver.DriverHardwareID))
                {
                    updates.Add(update);
                }
            }
            // With nothing to install, the default InstallResult has Result false, RebootNeeded
            // false and SuccesfulInstallIds null.
            if (updates.Count == 0)
            {
                Logger.Info("No driver update found for the {0} products", products.Count);
                return new InstallResult();
            }

            var downloader = session.CreateUpdateDownloader();
            downloader.Updates = updates;
            // The download runs first, because the installer needs the update files to be present.
            downloader.Download();
            var installer = session.CreateUpdateInstaller();
            installer.Updates = updates;
            var installation = installer.Install();

            var installed = new List<string>();
            // GetUpdateResult is indexed by position in the installer's Updates, which is this
            // same collection, so index i names the same update.
            for (var i = 0; i < updates.Count; i++)
            {
                if (installation.GetUpdateResult(i).ResultCode == OperationResultCode.orcSucceeded)
                {
                    installed.Add(((IWindowsDriverUpdate)updates[i]).DriverHardwareID);
                }
            }
            // orcSucceededWithErrors counts as overall success, so Result can be true while some
            // hardware ids are missing from SuccesfulInstallIds.
            return new InstallResult
            {
                Result = installation.ResultCode == OperationResultCode.orcSucceeded || installation.ResultCode == OperationResultCode.orcSucceededWithErrors,
                RebootNeeded = installation.RebootRequired,
                SuccesfulInstallIds = installed.ToArray()
            };
        }
    }
}
