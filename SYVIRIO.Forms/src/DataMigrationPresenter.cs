using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Forms.Properties;
using SYVIRIO.UserControls.Dialogs;

namespace SYVIRIO.Forms;

public static class DataMigrationPresenter
{
    /// <summary>
    /// Determines if the mini console should show a database error before proceeding to load the
    /// plug-in.
    /// </summary>
    /// <param name="owner">
    /// An <see cref="IWin32Window"/> implementation that will own any dialogs that are opened.
    /// </param>
    /// <returns>
    /// A value indicating whether or not the software and migrator are compatible and database is
    /// present.
    /// </returns>
    public static async Task<(bool, bool, bool)> PresentMigrationDialogsAsync(
        IWin32Window? owner,
        CancellationToken cancellationToken)
    {
        // Use this to help diagnose problems on
        // customer machines.
        Logging.WriteLog(Resources.StartUp_2, Branded.FullProductDisplayName, PluginInfo.ProductVersion);

        var databaseVersionMismatch = false;
        var disable = false;
        var (dbStatus, message) = await DatabaseValidation
            .IsDatabaseValidAsync(cancellationToken)
            .ConfigureAwait(true);

        // Any state other than Valid starts out as proceed = true; the branches below clear it for
        // the cases that get a dialog here, so only the remaining states return true.
        var proceed = dbStatus != DatabaseState.Valid;
        if (proceed)
        {
            Logging.WriteLog(message);

            // When the user chooses to launch the migration tool, the result is (true, false,
            // true) regardless of state, and no further dialog is shown.
            if (DataMigrationToolLauncher.ShowDialog(owner, dbStatus))
                return (true, false, true);

            // DataMigrationAvailable and the two version-range states each show a second dialog after
            // the launcher's, because the user declined the tool.
            if (dbStatus == DatabaseState.DataMigrationAvailable)
            {
                proceed = false;
                TaskDialog.ShowOkInformational(owner, Resources.CanMigrateSettings, Resources.PrivateSettingsUnavailable);
            }
            else if (dbStatus == DatabaseState.OldVersions || dbStatus == DatabaseState.NewVersions)
            {
                proceed = false;
                databaseVersionMismatch = true;
                // Only these two states set the version-mismatch flag; the caller receives it
                // alongside proceed = false.
                TaskDialog.ShowOkWarning(owner, Resources.DatabaseErrorCaption, Resources.FucntionalityWillBeDisabled, string.Empty);
            }
            else
            {
                // Remaining invalid states keep proceed = true but mark features as disabled.
                disable = true;
            }
        }

        // Tuple order is (proceed, databaseVersionMismatch, disable); callers depend on this
        // position.
        return (proceed, databaseVersionMismatch, disable);
    }

    /// <summary>
    /// Overload for callers without an owner window; dialogs open unowned.
    /// </summary>
    public static Task<(bool, bool, bool)> PresentMigrationDialogsAsync(CancellationToken cancellationToken)
    {
        return PresentMigrationDialogsAsync(null, cancellationToken);
    }
}
