using System.Globalization;
using System.Windows.Forms;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Forms.Properties;
using SYVIRIO.UserControls.Dialogs;

namespace SYVIRIO.Forms;

public static class DataMigrationToolLauncher
{
    /// <summary>
    /// Shows the correct dialog can be shown to inform the user of a database error.
    /// </summary>
    /// <param name="owner">
    /// An <see cref="IWin32Window"/> implementation that will own any dialogs that are opened.
    /// </param>
    /// <param name="state">
    /// The state of the database indicating which dialog to show.
    /// </param>
    /// <returns>
    /// <c>false</c> if the migration tool should not be launched (e.g. cancel was clicked) or
    /// <c>true</c> if the migration tool should be launched.
    /// </returns>
    public static bool ShowDialog(IWin32Window? owner, DatabaseState state)
    {
        string primaryMessage;
        string secondaryMessage;
        bool migrationDialogOpened = false;

        switch (state)
        {
            // Location and schema errors ignore the dialog result and always report true, so the
            // caller treats them as launched even after Cancel.
            case DatabaseState.Missing: // Database required.
            {
                // Database is missing. Show error to indicate this and present the option to launch
                // the data migration tool. We can just show the error dialog initially. If the user
                // launches the migration tool, it will then show the settings screen.
                primaryMessage = Resources.DatabaseRequiredError;
                secondaryMessage = Resources.LaunchMigrator;
                ShowMigrationDialog(owner, primaryMessage, secondaryMessage);
                migrationDialogOpened = true;
                break;
            }
            case DatabaseState.NoVersions: // Database version has been uppdated.
            {
                // The installed business logic is newer. It may have changes made.
                // Run the setup/migration.
                primaryMessage = Resources.DatabaseVersionError;
                secondaryMessage = Resources.LaunchMigrator;
                ShowMigrationDialog(owner, primaryMessage, secondaryMessage);
                migrationDialogOpened = true;
                break;
            }
            // Only this state returns the actual dialog choice, so Cancel yields false.
            case DatabaseState.OldVersions:
            {
                primaryMessage = Resources.DatabaseVersionError;
                secondaryMessage = Resources.LaunchMigrator;
                migrationDialogOpened = ShowMigrationDialog(owner, primaryMessage, secondaryMessage);
                break;
            }
            // No migration is offered here; the only action is an upgrade warning, and the method
            // returns false.
            case DatabaseState.NewVersions: // Data code been updated.
            {
                // The version in the database is newer than the version in the installed business
                // logic. That means the console needs to be updated.
                primaryMessage = string.Format(CultureInfo.CurrentCulture, Resources.ProductVersionError_1, Branded.ShortProductName);
                secondaryMessage = string.Empty;
                ShowUpgradeDialog(owner, primaryMessage, secondaryMessage);
                break;
            }
            // The dialog result is discarded, so this state always returns false even when the
            // tool was launched.
            case DatabaseState.DataMigrationAvailable: // Upgrade from earlier version.
            {
                // A migration path is present. The settings can be migrated from the versions
                // prior to using the database. This offers to launch the migration tool.
                primaryMessage = Resources.CanMigrateSettings;
                secondaryMessage = Resources.LaunchMigrator;
                ShowMigrationDialog(owner, primaryMessage, secondaryMessage);
                break;
            }
        }

        // States not listed in the switch show nothing and return false.
        return migrationDialogOpened;
    }

    private static bool ShowMigrationDialog(IWin32Window? owner, string primaryMessage, string secondaryMessage)
    {
        bool launchedTool = false;

        var result = TaskDialog.ShowStandardButtons(
            owner,
            Resources.DatabaseErrorCaption,
            primaryMessage,
            secondaryMessage,
            new TaskDialogButton(ButtonId.OK, Resources.Launch),
            TaskDialogButtons.Cancel);
        // The OK button is relabelled as Launch; any other result, including closing the dialog,
        // counts as declined.
        if (result == ButtonId.OK)
        {
            DatabaseValidation.LaunchMigrationTool();
            launchedTool = true;
        }

        return launchedTool;
    }

    private static void ShowUpgradeDialog(IWin32Window? owner, string primaryMessage, string secondaryMessage)
    {
        TaskDialog.ShowOkWarning(
            owner,
            Resources.DatabaseErrorCaption,
            primaryMessage,
            secondaryMessage);
    }
}
