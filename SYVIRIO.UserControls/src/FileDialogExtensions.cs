/*
 * Wraps DevExpress open and save file dialogs. Each call creates a dialog, applies shared settings
 * through Configure, shows it modally and returns the chosen path, or an empty string when the
 * user doesn't confirm with OK. GetFilterItem builds one description-and-pattern filter entry,
 * falling back to all files.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Base;

namespace SYVIRIO.UserControls
{
    public static class FileDialogExtensions
    {
        /// <summary>
        /// E.g. ("Text", "*.txt") gives "Text|*.txt", and ("All", null) gives "All|*.*".
        /// </summary>
        public static string GetFilterItem(string description, string varItem) => String.IsNullOrEmpty(varItem) ? $"{description}|*.*" : $"{description}|{varItem}";

        public static string OpenFile(bool fileDoesNotExistWarning, string filter, int filterIndex, [Localizable(true)]string title, string initialDirectory, string initialFileName)
        {
            using var ofd = new XtraOpenFileDialog();

            Configure(ofd, fileDoesNotExistWarning, filter, filterIndex, title, initialDirectory, initialFileName);

            return ofd.ShowDialog() == DialogResult.OK ? ofd.FileName : String.Empty;
        }

        public static string SaveFile(string filter, int filterIndex, [Localizable(true)]string title, string initialDirectory, string initialFileName)
        {
            using var sfd = new XtraSaveFileDialog();

            // Passing true makes Configure switch on path checking for the save dialog as well.
            Configure(sfd, true, filter, filterIndex, title, initialDirectory, initialFileName);

            sfd.CheckFileExists = false;    //This has to be set AFTER the configuration to avoid overwriting the expected behavior (when fileDoesNotExistWarning is false)

            return sfd.ShowDialog() == DialogResult.OK ? sfd.FileName : String.Empty;
        }

        private static void Configure(FileDialogBase ofd, bool fileDoesNotExistWarning, string filter, int filterIndex, string title, string initialDirectory, string initialFileName)
        {
            ofd.ShowHelp = false;
            // One flag drives both checks: when false, the dialog accepts names whose file or
            // folder doesn't exist.
            ofd.CheckFileExists = fileDoesNotExistWarning;
            ofd.CheckPathExists = fileDoesNotExistWarning;
            ofd.Filter = filter;
            ofd.FilterIndex = filterIndex;
            ofd.Title = title;
            ofd.InitialDirectory = initialDirectory;
            ofd.FileName = initialFileName;
            // Puts the process's current directory back after the dialog closes, so browsing
            // doesn't change it for the rest of the program.
            ofd.RestoreDirectory = true;
            ofd.StartPosition = FormStartPosition.CenterParent;
        }
    }
}
