/*
 * Connects the updater service to the launcher through an AcpHandler. Initialize registers a Scan
 * quick action that starts a background scan. StatusMessageHandler turns status events into
 * app-status updates and enables or disables that action. Stop marks the app stopped and removes
 * all quick actions. Initialize must run before status events arrive, because most states read the
 * shared scanAction.
 */
using Dalrotia.SoftwareUpdater.CommunicationManager.Acp;
using Dalrotia.SoftwareUpdater.Core.Base;
using Dalrotia.SoftwareUpdater.Core.Utils;
using NLog;
using System;

namespace Dalrotia.SoftwareUpdater.ServiceLibrary
{
    public class LauncherGuiController
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly AcpHandler acpHandler;
        private readonly SoftwareUpdater softwareUpdaterService;
        /// <summary>
        /// Created by Initialize and then changed in place; the same instance goes to
        /// ActionHandler.Update each time, so the launcher sees its Enabled flag change.
        /// </summary>
        private ActionWrapper scanAction;

        public LauncherGuiController(SoftwareUpdater srv, AcpHandler acp)
        {
            softwareUpdaterService = srv;
            acpHandler = acp;
        }

        public void StatusMessageHandler(object sender, StatusEventArg e)
        {
            try
            {
                // Any exception, including a null scanAction when Initialize has not run, is
                // logged and not rethrown, so the event source never sees a failure.
                UpdateLauncherGui(e.State, e.Message);
            }            
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void Initialize()
        {
            try
            {
                DateTime now = DateTime.Now;
                // The label includes the time at which Initialize ran and is not refreshed later;
                // a blank localized result falls back to "Scan".
                string scanActionName = Invoker.InvokeLocalizedMessage("global.appquickaction.Scan", now.ToShortTimeString());
                if (string.IsNullOrWhiteSpace(scanActionName))
                {
                    scanActionName = "Scan";
                }
                scanAction = new ActionWrapper
                {
                    Id = "1",
                    Text = scanActionName,
                    Command = "scan",
                    Action = new Action<string>(s => { 
                        // The string argument from the launcher is ignored; every call just starts
                        // a background scan.
                        softwareUpdaterService.StartBackgroundScan();
                    })
                };
                acpHandler.ActionHandler.Add(scanAction);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void Stop()
        {
            try
            {
                //update status to stopped
                acpHandler.AppStatusRepository.Update("stopped", string.Empty);
                //remove all quick actions 
                acpHandler.QuickActionRepository.DeleteAll(string.Empty);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private void UpdateLauncherGui(AppState state, string message)
        {
            var handler = acpHandler.ActionHandler;
            var healthRepo = acpHandler.AppStatusRepository;
            // FoundUpdates, AllProductsUpdated and Error change only the status. Initializing and
            // Scanning disable Scan, Stopped enables it, and Idle enables it. Other states are
            // ignored.
            switch (state)
            {
                case AppState.FoundUpdates:
                case AppState.AllProductsUpdated:
                case AppState.Error:
                    // The status text is the enum name, e.g. AppState.Error becomes "Error".
                    healthRepo.Update(state.ToString(), message);
                    break;
                case AppState.Initializing:
                case AppState.Scanning:
                    scanAction.Enabled = false;
                    healthRepo.Update(state.ToString(), message);
                    handler.Update(scanAction);
                    break;
                case AppState.Stopped:
                    scanAction.Enabled = true;
                    healthRepo.Update(state.ToString(), message);
                    handler.Update(scanAction);
                    break;
                case AppState.Idle:
                    // Idle sends the action again only if it was disabled, so repeated Idle events
                    // do not resend an unchanged action.
                    if (!scanAction.Enabled)
                    {
                        scanAction.Enabled = true;
                        handler.Update(scanAction);
                    }
                    healthRepo.Update(state.ToString(), message);
                    break;
                default:
                    // nothing to do
                    break;
            }
        }
    }
}
