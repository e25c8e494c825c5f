/*
 * Settings page that shows and edits the local source folder path, the use-folder and
 * cache-all-downloads flags and the run-disconnected flag held in a SettingsData object. On Load,
 * Populate copies the stored values into the controls and sets which controls are enabled. The
 * user then edits the controls, the Browse button fills the path box and the offline link opens a
 * branded URL. ValidateSettings checks the path only when the folder option is checked and appends
 * any errors under the tab title. UpdateSettings writes every control value back and reports
 * LocalSourceConfiguration when a tracked value differs. Load, Browse and UpdateSettings
 * dereference _settingsData, so they rely on the two-argument constructor.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using MELRERO.Core;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Forms.Properties;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Dialogs;

namespace SYVIRIO.Forms.Settings
{
	public sealed partial class SettingsLocalSource : SettingsPageBase
	{
		readonly string _localSourceTabTitle;
		readonly SettingsData _settingsData;

		public SettingsLocalSource()
		{
			InitializeComponent();
		}

		public SettingsLocalSource(SettingsData settingsData, string localSourceTabTitle)
			: this()
		{
			_settingsData = settingsData;
			_localSourceTabTitle = localSourceTabTitle;
		}

		public bool RunDisconnected { get; set; }
		public bool UseLocalSourceFolder { get; set; } = false;

		public ChangeTypes UpdateSettings()
		{
			var retVal = new ChangeTypes();
			// Each comparison below ORs in 0 or 1, so any single difference leaves this at 1.
			var changed = 0;

			var localSource = txtLocalSourcePath.Text.Trim();

			// Case is ignored, so changing only letter case (e.g. "\\srv\a" to "\\SRV\A") stores
			// the new text but does not count as a change.
			changed |= (string.Equals(localSource, _settingsData.LocalSourceFolder, StringComparison.OrdinalIgnoreCase) ? 0 : 1);

			_settingsData.LocalSourceFolder = localSource;

			var useLocalSourceFolder = chkUseLocalSourceFolder.Checked;

			changed |= (useLocalSourceFolder == _settingsData.UseLocalSourceFolder ? 0 : 1);

			_settingsData.UseLocalSourceFolder = useLocalSourceFolder;

			var runDisconnected = chkRunDisconnected.Checked;

			changed |= (runDisconnected == _settingsData.RunDisconnected ? 0 : 1);

			_settingsData.RunDisconnected = runDisconnected;

			var copyAllDownloadsToLocalSource = chkCacheAllDownloads.Checked;

			// The cache flag counts as a change only while the folder checkbox is checked, though
			// it is stored either way.
			changed |= (chkUseLocalSourceFolder.Checked && copyAllDownloadsToLocalSource != _settingsData.CopyAllDownloadsToLocalSource ? 1 : 0);

			_settingsData.CopyAllDownloadsToLocalSource = copyAllDownloadsToLocalSource;

			if (changed == 0) return retVal;

			retVal |= ChangeTypes.LocalSourceConfiguration;

			return retVal;
		}

		public void ValidateSettings(System.Text.StringBuilder errors)
		{
			var validationErrors = new System.Text.StringBuilder();

			// With the folder option unchecked nothing is checked, and the two public properties
			// are not refreshed here.
			if (!chkUseLocalSourceFolder.Checked)
				return;

			if (string.IsNullOrWhiteSpace(txtLocalSourcePath.Text))
				validationErrors.AppendLine(string.Format(CultureInfo.CurrentCulture, Resources.LocalSourceFolderNotSpecified_1,
					_localSourceTabTitle));
			else if (!Directory.Exists(txtLocalSourcePath.Text.Trim()))
				validationErrors.AppendLine(string.Format(CultureInfo.CurrentCulture, Resources.LocalSourceFolderDoesNotExist_1,
					_localSourceTabTitle));
			// This check runs after either branch above, so an empty or missing path can add a
			// second message.
			if (!FileAndFolderUtilities.IsValidUncPath(txtLocalSourcePath.Text))
				validationErrors.AppendLine(string.Format(CultureInfo.CurrentCulture, Resources.SharedFolderMustBeUncFormat,
					_localSourceTabTitle));

			// Only a pass with no messages copies the checkbox states into the public properties.
			if (validationErrors.Length == 0)
			{
				RunDisconnected = chkRunDisconnected.Checked;
				UseLocalSourceFolder = chkUseLocalSourceFolder.Checked;
				return;
			}
			// A null errors builder drops the messages; otherwise they follow a heading line
			// naming this tab.
			errors?.AppendFormat(CultureInfo.CurrentCulture, Resources.ErrorTabLabel_1, _localSourceTabTitle);
			errors?.AppendLine();
			errors?.AppendLine(validationErrors.ToString());
		}

		void OnBrowseForLocalSourceFolderClick(object sender, EventArgs e)
		{
			using (var fb = new FolderBrowserDialog())
			{
				fb.ShowNewFolderButton = true;
				fb.Description = Resources.SelectLocalSourceFolder;

				// If there is a valid local source folder we need to set the starting folder to that location

				if (!string.IsNullOrWhiteSpace(_settingsData.LocalSourceFolder))
				{
					// The stored path is preselected only if that folder still exists; otherwise
					// the dialog keeps its default start.
					if (Directory.Exists(_settingsData.LocalSourceFolder))
					{
						fb.SelectedPath = _settingsData.LocalSourceFolder;
					}
				}

				if (fb.ShowDialog(Parent) != DialogResult.OK)
					return;

				var localSourcePath = fb.SelectedPath.Trim();

				var selectedDirectory = new Uri(localSourcePath);

				// A UNC path such as \\server\share gives a file Uri with IsUnc true and is kept
				// as chosen.
				if (!selectedDirectory.IsUnc)
				{
					// Need to convert to UNC so we can check the total length

					localSourcePath = FileAndFolderUtilities.ConvertToUnc(localSourcePath);
				}

				// The path box holds at most 219 characters, so longer converted paths show an
				// error and leave the text unchanged.
				if (localSourcePath.Length < 220)
					txtLocalSourcePath.Text = localSourcePath;
				else
				{
					TaskDialog.ShowOkError(this, Resources.FilenameTooLong);
				}
			}
		}

		void OnLocalSourceChanged(object sender, EventArgs e)
		{
			// The folder checkbox's CheckedChanged and the cache checkbox's Click both land here;
			// only the folder checkbox goes on.
			if (sender != chkUseLocalSourceFolder)
				return;

			UseLocalSourceFolder = chkUseLocalSourceFolder.Checked;
			RunDisconnected = chkRunDisconnected.Checked;

			// One chained assignment gives the same enabled state to all four dependent controls.
			chkCacheAllDownloads.Enabled = lblLocalSourceInstructions.Enabled = btnBrowseForLocalSource.Enabled = txtLocalSourcePath.Enabled = chkUseLocalSourceFolder.Checked;
		}

		void OnOfflineInstructionsClicked(object sender, DevExpress.XtraEditors.Controls.OpenLinkEventArgs e)
		{
			try
			{
				using (var cb = new Process())
				{
					cb.StartInfo.UseShellExecute = true;
					cb.StartInfo.FileName = Branded.OfflineInstructionsUrl.AbsoluteUri;
					cb.Start();
				}
			}
			catch (Exception exception)
			{
				// Critical exceptions propagate; any other launch failure is only logged, so the
				// page stays usable.
				if (exception.IsCritical())
					throw;

				Logging.WriteLog(exception);
			}
		}

		void Populate()
		{
			chkUseLocalSourceFolder.Text = Resources.UseLocalSourceFolder;
			chkCacheAllDownloads.Text = Resources.LocalSourceInstructions;

			lblUserSetting.Text = Resources.UserSettingHeader;

			txtLocalSourcePath.Text = _settingsData.LocalSourceFolder;

			UseLocalSourceFolder = _settingsData.UseLocalSourceFolder;
			// Setting Checked may raise CheckedChanged, but the explicit call below also covers a
			// value that did not change.
			chkUseLocalSourceFolder.Checked = _settingsData.UseLocalSourceFolder;

			chkCacheAllDownloads.Checked = _settingsData.CopyAllDownloadsToLocalSource;

			RunDisconnected = _settingsData.RunDisconnected;
			chkRunDisconnected.Checked = _settingsData.RunDisconnected;

			// Don't enable cache all downloads if local source folder isn't enabled

			OnLocalSourceChanged(chkUseLocalSourceFolder, null);

			linkOfflineInstructions.Text = Branded.OfflineInstructionsUrl.AbsoluteUri;
		}

		void SettingsLocalSourceLoad(object sender, EventArgs e)
		{
			Populate();
		}
    }
}
