/*
 * Opens each of the application's modal Windows Forms dialogs through one static method per
 * dialog. Every method checks its arguments with the Argument helpers, builds the form, shows it
 * with ShowDialog, which blocks the caller until the user closes it, and disposes it through a
 * using block. A few methods turn the DialogResult or a form property into a return value; the
 * others return nothing and ignore how the dialog was closed. The class keeps no state, so calls
 * are independent. Overloads that take a ScheduledTask hand that task to the same form type that
 * the task-less overload uses to create a new one.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.ApplicationManagement;
using SYVIRIO.Controllers.ApplicationManagement.Intune;
using SYVIRIO.Controllers.AutoUpdate;
using SYVIRIO.Controllers.Scheduler;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.SmartFilter;
using SYVIRIO.Controllers.Wmi;
using SYVIRIO.Forms.Properties;
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.Forms
{
    public static class DialogPresenter
    {
        /// <summary>
        /// Shows the catalog chooser for the given connection and returns once the user closes it,
        /// whatever button was used.
        /// </summary>
        public static void ShowCatalogChooser(ISccmConnection sccmConnection)
        {
            // Fails fast before any form is built, so a null connection never reaches the form
            // constructor.
            Argument.NotNull(sccmConnection, nameof(sccmConnection));

            // A form shown with ShowDialog is not disposed when it closes, so this using block is
            // what releases its window handle and controls. Every method below repeats the
            // pattern.
            using (var catalogChooser = new CatalogChooser(sccmConnection))
            {
                catalogChooser.ShowDialog();
            }
        }

        public static void ShowCertificateWarning(SettingsData settingsData, CertificateChecker checker)
        {
            Argument.NotNull(settingsData, nameof(settingsData));
            Argument.NotNull(checker, nameof(checker));

            using (var certificateWarning = new CertificateWarning(settingsData, checker))
            {
                certificateWarning.ShowDialog();
            }
        }

        /// <summary>
        /// Lets the user pick updates from the given packages and returns the unique IDs of the
        /// chosen updates.
        /// </summary>
        public static IReadOnlyCollection<Guid> ShowCveDialog(IReadOnlyCollection<PackageInfo> packages)
        {
            Argument.NotNull(packages, nameof(packages));
            using (var dialog = new CveDialog(packages))
            {
                // Only OK counts as a confirmed choice. Cancel, or closing the window, falls
                // through to the empty result.
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Read inside the using block, so the property is taken from the form before
                    // it is disposed.
                    return dialog.UniqueUpdateIds;
                }
            }

            // Returns a shared empty array rather than null, so callers can iterate the result
            // without a null check.
            return Array.Empty<Guid>();
        }

        public static void ShowDeploymentPackageCreator(ISccmCommandsFactory sccmCommandsFactory, ISccmConnection sccmConnection)
        {
            Argument.NotNull(sccmCommandsFactory, nameof(sccmCommandsFactory));
            Argument.NotNull(sccmConnection, nameof(sccmConnection));

            using (var deploymentPackageWindow = new NewDeploymentPackage(sccmCommandsFactory, sccmConnection))
            {
                deploymentPackageWindow.ShowDialog();
            }
        }

        /// <summary>
        /// Uses the same EditDeploymentProfile form as the editor below, built without an existing
        /// profile.
        /// </summary>
        public static void ShowDeploymentProfileCreator(
            ISccmCommandsFactory sccmCommandsFactory,
            ISccmConnection sccmConnection)
        {
            Argument.NotNull(sccmCommandsFactory, nameof(sccmCommandsFactory));
            Argument.NotNull(sccmConnection, nameof(sccmConnection));

            using (var editDeploymentProfileForm = new EditDeploymentProfile(sccmCommandsFactory, sccmConnection))
            {
                editDeploymentProfileForm.ShowDialog();
            }
        }

        /// <summary>
        /// Passes the existing profile as the first constructor argument, which sets the form up to
        /// edit it rather than create a new one.
        /// </summary>
        public static void ShowDeploymentProfileEditor(
            DeploymentProfile deploymentProfile,
            ISccmCommandsFactory sccmCommandsFactory,
            ISccmConnection sccmConnection)
        {
            Argument.NotNull(deploymentProfile, nameof(deploymentProfile));
            Argument.NotNull(sccmCommandsFactory, nameof(sccmCommandsFactory));
            Argument.NotNull(sccmConnection, nameof(sccmConnection));

            using (var editDeploymentProfileForm =
                new EditDeploymentProfile(deploymentProfile, sccmCommandsFactory, sccmConnection))
            {
                editDeploymentProfileForm.ShowDialog();
            }
        }

        public static void ShowDeploymentProfileLibrary(
            ISccmCommandsFactory sccmCommandsFactory,
            ISccmConnection sccmConnection)
        {
            Argument.NotNull(sccmCommandsFactory, nameof(sccmCommandsFactory));
            Argument.NotNull(sccmConnection, nameof(sccmConnection));

            using (var deploymentProfileLibrary = new DeploymentProfileLibrary(sccmCommandsFactory, sccmConnection))
            {
                deploymentProfileLibrary.ShowDialog();
            }
        }

        /// <summary>
        /// The cancellation token is a struct and cannot be null, so it is passed to the form
        /// without a check while the four reference arguments are checked.
        /// </summary>
        public static void ShowImportApplications(
            SettingsData settingsData,
            IReadOnlyCollection<ApplicationData> applications,
            ISccmConnection sccmConnection,
            GraphCommands graphCommands,
            CancellationToken cancellationToken)
        {
            Argument.NotNull(applications, nameof(applications));
            Argument.NotNull(settingsData, nameof(settingsData));
            Argument.NotNull(graphCommands, nameof(graphCommands));
            Argument.NotNull(sccmConnection, nameof(sccmConnection));

            // The constructor takes applications first and settings second, the reverse of this
            // method's parameter order.
            using (var importApplications = new ImportApplications(
                       applications,
                       settingsData,
                       sccmConnection,
                       graphCommands,
                       cancellationToken))
            {
                importApplications.ShowDialog();
            }
        }

        public static void ShowInventoryScan(
            IReadOnlyCollection<PackageInfo> packages,
            SmartFiltersController smartFiltersController,
            Action<SmartFilterGroup> refreshComboBox,
            ISccmCommandsFactory sccmCommandsFactory,
            ISccmConnection sccmConnection)
        {
            Argument.NotNull(packages, nameof(packages));
            Argument.NotNull(smartFiltersController, nameof(smartFiltersController));
            Argument.NotNull(sccmCommandsFactory, nameof(sccmCommandsFactory));
            Argument.NotNull(sccmConnection, nameof(sccmConnection));

            using (var inventoryPopup =
                new InventoryScan(packages, smartFiltersController, refreshComboBox, sccmCommandsFactory, sccmConnection))
            {
                inventoryPopup.ShowDialog();
            }
        }

        public static void ShowOfflineDownloads(DownloadCollection downloadItems)
        {
            Argument.NotNull(downloadItems, nameof(downloadItems));

            using (var offlineDownloads = new OfflineDownloads(downloadItems))
            {
                offlineDownloads.ShowDialog();
            }
        }

        /// <summary>
        /// Opens the one-time deployment form for the selected updates, checked against the full
        /// catalog list.
        /// </summary>
        public static void ShowOnetimeDeploy(
            IReadOnlyList<WsusUpdate> updates,
            IReadOnlyList<WsusUpdate> catalog,
            string wsusServerName,
            ISccmConnection sccmConnection)
        {
            Argument.NotNull(updates, nameof(updates));
            Argument.NotNull(catalog, nameof(catalog));
            // The server name must be neither null nor empty, a stricter check than the null
            // checks used for the two lists.
            Argument.NotNullOrEmpty(wsusServerName, nameof(wsusServerName));

            using (var onetimeDeploy = new OnetimeDeploy(updates, catalog, wsusServerName, sccmConnection))
            {
                onetimeDeploy.ShowDialog();
            }
        }

        /// <summary>
        /// Opens the custom-filter scheduling wizard for a new task.
        /// </summary>
        public static void ShowPatchByCustomFilter(
            SettingsData settingsData,
            ISccmConnection sccmConnection,
            ISmartFiltersController smartFiltersController)
        {
            Argument.NotNull(settingsData, nameof(settingsData));
            Argument.NotNull(smartFiltersController, nameof(smartFiltersController));
            Argument.NotNull(sccmConnection, nameof(sccmConnection));

            using (var wizard = new AutomationSchedulerCustom(settingsData, sccmConnection, smartFiltersController))
            {
                wizard.ShowDialog();
            }
        }

        /// <summary>
        /// Opens the same custom-filter wizard for an existing scheduled task.
        /// </summary>
        public static void ShowPatchByCustomFilter(
            SettingsData settingsData,
            ISccmConnection sccmConnection,
            ISmartFiltersController smartFiltersController,
            ScheduledTask task)
        {
            Argument.NotNull(settingsData, nameof(settingsData));
            Argument.NotNull(smartFiltersController, nameof(smartFiltersController));
            Argument.NotNull(sccmConnection, nameof(sccmConnection));
            Argument.NotNull(task, nameof(task));

            // This constructor takes the task first, then null, then connection, settings and
            // controller, an order unlike the task-less overload's.
            using (var wizard = new AutomationSchedulerCustom(task, null, sccmConnection, settingsData, smartFiltersController))
            {
                wizard.ShowDialog();
            }
        }

        /// <summary>
        /// Opens the CVE scheduling wizard for a new task.
        /// </summary>
        public static void ShowPatchByCve(
            SettingsData settingsData,
            ISccmConnection sccmConnection,
            ISmartFiltersController smartFiltersController)
        {
            Argument.NotNull(settingsData, nameof(settingsData));
            Argument.NotNull(sccmConnection, nameof(sccmConnection));
            Argument.NotNull(smartFiltersController, nameof(smartFiltersController));

            using (var wizard = new AutomationSchedulerCve(settingsData, sccmConnection, smartFiltersController))
            {
                wizard.ShowDialog();
            }
        }
        
        /// <summary>
        /// Opens the CVE wizard for an existing task, which is passed as the last constructor
        /// argument.
        /// </summary>
        public static void ShowPatchByCve(
            SettingsData settingsData,
            ISccmConnection sccmConnection,
            ISmartFiltersController smartFiltersController,
            ScheduledTask task)
        {
            Argument.NotNull(settingsData, nameof(settingsData));
            Argument.NotNull(sccmConnection, nameof(sccmConnection));
            Argument.NotNull(task, nameof(task));

            using (var wizard = new AutomationSchedulerCve(settingsData, sccmConnection, smartFiltersController, task))
            {
                wizard.ShowDialog();
            }
        }

        /// <summary>
        /// Opens the recommended-products scheduling wizard. The smart filter list is passed to the
        /// form as given.
        /// </summary>
        public static void ShowPatchInstalledProducts(
            SettingsData settingsData,
            IList<SmartFilterGroup> smartFilters,
            ISccmConnection sccmConnection)
        {
            Argument.NotNull(settingsData, nameof(settingsData));
            Argument.NotNull(sccmConnection, nameof(sccmConnection));

            using (var wizard = new AutomationSchedulerRecommendedProducts(settingsData, sccmConnection, smartFilters))
            {
                wizard.ShowDialog();
            }
        }

        /// <summary>
        /// Same wizard for an existing task, passed after the filter list.
        /// </summary>
        public static void ShowPatchInstalledProducts(
            SettingsData settingsData,
            IList<SmartFilterGroup> smartFilters,
            ISccmConnection sccmConnection,
            ScheduledTask task)
        {
            Argument.NotNull(settingsData, nameof(settingsData));
            Argument.NotNull(sccmConnection, nameof(sccmConnection));
            Argument.NotNull(task, nameof(task));

            using (var wizard = new AutomationSchedulerRecommendedProducts(settingsData, sccmConnection, smartFilters, task))
            {
                wizard.ShowDialog();
            }
        }

        /// <summary>
        /// Asks whether to publish the given number of revisions and whether to keep that answer.
        /// The first tuple element is the answer and the second is whether to remember it.
        /// </summary>
        public static (bool result, bool remember) ShowQueryPublishRevisions(int numRevisions)
        {
            using (var queryPublishRevisions = new QueryPublishRevisions(numRevisions))
            {
                // Tuple elements are evaluated left to right, so ShowDialog has returned before
                // RetainChoice is read. The first element is true only for Yes, so No, Cancel or
                // closing the window all give false, while the second still reports the form's
                // RetainChoice value.
                return (queryPublishRevisions.ShowDialog() == System.Windows.Forms.DialogResult.Yes, queryPublishRevisions.RetainChoice);
            }
        }

        /// <summary>
        /// Opens settings at the given page and returns nothing. Its outcome is visible only
        /// through the log.
        /// </summary>
        public static void ShowSettingsDialog(string initialPage, ISccmConnection sccmConnection)
        {
            Argument.NotNull(sccmConnection, nameof(sccmConnection));

            using (var settingsDialog = new SettingsDialog(initialPage, sccmConnection))
            {
                // Any result other than OK, including the user cancelling, writes the
                // SettingsLoadError resource text to the log.
                if (settingsDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    Logging.WriteLog(Resources.SettingsLoadError);
                }
            }
        }
        
        /// <summary>
        /// Settings variant for a WSUS server that reports its outcome to the caller instead of
        /// logging it.
        /// </summary>
        public static bool ShowSettingsDialog(WsusServer wsusServer, ISccmConnection sccmConnection)
        {
            Argument.NotNull(wsusServer, nameof(wsusServer));
            Argument.NotNull(sccmConnection, nameof(sccmConnection));

            using (var settingsDialog = new SettingsDialog(wsusServer, sccmConnection))
            {
                // True only when the dialog closes with OK. Cancel or closing the window gives
                // false.
                return settingsDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK;
            }
        }

        /// <summary>
        /// Opens the sideload form for the given packages. The openSettings callback is passed to
        /// the form as given.
        /// </summary>
        public static void ShowSideloadUpdates(
            SettingsData settingsData,
            IList<PackageInfo> validPackages,
            Action openSettings)
        {
            Argument.NotNull(validPackages, nameof(validPackages));
            Argument.NotNull(settingsData, nameof(settingsData));

            // The constructor takes packages first and settings last, the reverse of this method's
            // parameter order.
            using (var sideloadUpdates = new SideloadUpdates(validPackages, openSettings, settingsData))
            {
                sideloadUpdates.ShowDialog();
            }
        }

        /// <summary>
        /// Shows the template library in its normal browsing mode and returns nothing.
        /// </summary>
        public static void ShowTemplateLibrary()
        {
            using (var templateLibrary = new TemplateLibrary())
            {
                templateLibrary.ShowDialog();
            }
        }
        
        /// <summary>
        /// Reuses the TemplateLibrary form to let the user pick a template and returns its ID.
        /// </summary>
        public static Guid? ShowTemplateLibraryForSelection()
        {
            using (var templateLibrary = new TemplateLibrary())
            {
                // Runs before ShowDialog because ShowDialog blocks until the form closes, so the
                // buttons must already be in associate mode when the user first sees it.
                templateLibrary.ChangeButtonsForAssociate();
                templateLibrary.ShowDialog();
                // The ShowDialog result is ignored, so this returns whatever SelectedTemplateId
                // holds when the form closes, read before the form is disposed.
                return templateLibrary.SelectedTemplateId;
            }
        }

        /// <summary>
        /// Opens the update-applications scheduling wizard for a new task.
        /// </summary>
        public static void ShowUpdateImportedApplications(SettingsData settingsData, ISccmConnection sccmConnection)
        {
            Argument.NotNull(settingsData, nameof(settingsData));
            Argument.NotNull(sccmConnection, nameof(sccmConnection));

            using (var importApplications = new AutomationSchedulerUpdateApplications(settingsData, sccmConnection))
            {
                importApplications.ShowDialog();
            }
        }
        
        /// <summary>
        /// Same wizard for an existing task, passed as the last constructor argument.
        /// </summary>
        public static void ShowUpdateImportedApplications(
            SettingsData settingsData,
            ISccmConnection sccmConnection,
            ScheduledTask task)
        {
            Argument.NotNull(settingsData, nameof(settingsData));
            Argument.NotNull(sccmConnection, nameof(sccmConnection));

            using (var importApplications = new AutomationSchedulerUpdateApplications(settingsData, sccmConnection, task))
            {
                importApplications.ShowDialog();
            }
        }

        /// <summary>
        /// Shows an upgrade notification and returns whether it should be hidden from now on.
        /// </summary>
        public static bool ShowUpgradeNotification(Notification notification, bool allowDisable)
        {
            Argument.NotNull(notification, nameof(notification));
            using (var upgradeNotification = new UpgradeNotification(notification))
            {
                // & binds tighter than &&, so this reads as (result is OK & allowDisable) &&
                // IsHideNotificationChecked. It is true only when the user pressed OK, the caller
                // allows disabling and the form's hide option is checked. For example, OK with
                // allowDisable false gives false whatever the hide option says. ShowDialog sits on
                // the left, so it runs first in every case.
                return (upgradeNotification.ShowDialog() == System.Windows.Forms.DialogResult.OK) &
                       allowDisable && upgradeNotification.IsHideNotificationChecked;
            }
        }
    }
}
