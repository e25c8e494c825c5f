/*
 * Drives the sideload dialog on the shared UI thread. Each test writes an installer to a temporary
 * folder and computes its Base64 SHA-1 digest as the package's InstallationFile.Digest. It then
 * hands the dialog the file list through the private VerifyFilesAndUpdateGridAsync, as a drop on
 * the grid would. Buttons are pressed from the dialog's Shown handler. The outcome is read from
 * ShowDialog's result, the private SuccessfulSideload list and the files left in the local source
 * folder. Each test deletes its temporary folder in finally, also when an assertion fails.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows.Forms;
using MELRERO.Wsus.Publisher;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Tests;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace SYVIRIO.Forms.Tests
{
    public class SideloadUpdatesTests
    {
        /// <summary>
        /// Reads the non-public SuccessfulSideload property by reflection; if the property is
        /// renamed, GetProperty returns null and this call throws NullReferenceException.
        /// </summary>
        private static System.Collections.Generic.IReadOnlyList<SideloadItem> Sideloaded(SideloadUpdates dialog) =>
            (System.Collections.Generic.IReadOnlyList<SideloadItem>)typeof(SideloadUpdates)
                .GetProperty("SuccessfulSideload", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);

        /// <summary>
        /// Close with a verified file not yet copied asks first: Continue working keeps the dialog open, Close closes it.
        /// </summary>
        [Fact]
        public void CloseWithAnUncopiedFileKeepsTheDialogOpenUnlessCloseIsConfirmed()
        {
            // A fresh GUID-named folder for each run, so runs never share files; here it is also
            // the local source folder, with the supplied installer directly in it.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string supplied = Path.Combine(folder, "downloaded-by-hand.exe");
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(supplied, new byte[] { 6, 7, 8 });
            string digest;
            using (var sha1 = SHA1.Create())
            {
                // The same digest form the package carries, SHA-1 over the file's bytes Base64
                // encoded, so the supplied file matches viewer.
                digest = Convert.ToBase64String(sha1.ComputeHash(File.ReadAllBytes(supplied)));
            }

            var viewer = new PackageInfo { PackageId = Guid.NewGuid(), Title = "Viewer 2.1", InstallationFile = new InstallationFile { FileName = "viewer-2.1.exe", Digest = digest } };
            var settings = new SettingsData("tester") { UseLocalSourceFolder = true, LocalSourceFolder = folder };
            // Set on the UI thread inside Ui.Run and read after Run returns, which it does only
            // once the action has finished.
            bool keptOpen = false;
            try
            {
                Ui.Run(() =>
                {
                    StateEventAggregator.InitDefault();
                    using (var dialog = new SideloadUpdates(new[] { viewer }, () => { }, settings))
                    {
                        // Counts FormClosing events; still zero after the first click means the
                        // dialog did not start closing.
                        int closings = 0;
                        dialog.FormClosing += (s, e) => closings++;
                        // Presses the button of that text in the warning, the form other than the dialog.
                        void Answer(string text)
                        {
                            // A Windows Forms timer ticks on the UI thread, also while the
                            // warning's message loop runs, and polls every 100 ms until the button
                            // exists; it disposes itself before clicking, so it fires no more.
                            var timer = new Timer { Interval = 100 };
                            timer.Tick += (s, e) =>
                            {
                                // The dialog is left out so that its own buttons, which may carry
                                // the same text, are never pressed instead of the warning's.
                                Button button = Application.OpenForms.Cast<Form>().Where(form => form != dialog).SelectMany(Ui.Descendants).OfType<Button>().FirstOrDefault(b => b.Text == text);
                                if (button != null)
                                {
                                    timer.Dispose();
                                    button.PerformClick();
                                }
                            };
                            timer.Start();
                        }

                        // Runs once the dialog is visible, inside ShowDialog's loop; the private
                        // async method is invoked by reflection, and its Task is awaited before
                        // any button is pressed.
                        dialog.Shown += async (s, e) =>
                        {
                            await (Task)typeof(SideloadUpdates).GetMethod("VerifyFilesAndUpdateGridAsync", BindingFlags.NonPublic | BindingFlags.Instance)
                                .Invoke(dialog, new object[] { new[] { supplied } });
                            var close = (Button)CveDialogTests.Find(dialog, "btnClose");
                            // Armed before the click, so the timer is already polling when the
                            // warning opens.
                            Answer("Continue working");
                            close.PerformClick();
                            // Read after the first click has come back, that is after Continue
                            // working was pressed.
                            keptOpen = closings == 0;
                            Answer("Close");
                            close.PerformClick();
                        };
                        // Closing without a copy is expected to end the dialog with Cancel.
                        Assert.Equal(DialogResult.Cancel, dialog.ShowDialog());
                    }
                });

                Assert.True(keptOpen);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Of two packages, only viewer, whose digest is that of the supplied file, is expected to
        /// be matched: after Copy the file lies in the local source under the package's own file
        /// name, the sideload list holds viewer alone, and the dialog closes with OK.
        /// </summary>
        [Fact]
        public void AnInstallerSuppliedByHandIsMatchedByItsDigestAndCopiedIntoTheLocalSource()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string localSource = Path.Combine(folder, "source");
            string supplied = Path.Combine(folder, "downloaded-by-hand.exe");
            Directory.CreateDirectory(localSource);
            File.WriteAllBytes(supplied, new byte[] { 1, 2, 3, 4, 5 });
            string digest;
            using (var sha1 = SHA1.Create())
            {
                digest = Convert.ToBase64String(sha1.ComputeHash(File.ReadAllBytes(supplied)));
            }

            var viewer = new PackageInfo { PackageId = Guid.NewGuid(), Title = "Viewer 2.1", InstallationFile = new InstallationFile { FileName = "viewer-2.1.exe", Digest = digest } };
            // No file is supplied for editor, so nothing is expected to be copied for it.
            var editor = new PackageInfo { PackageId = Guid.NewGuid(), Title = "Editor 9", InstallationFile = new InstallationFile { FileName = "editor-9.msi", Digest = "AAAAAAAAAAAAAAAAAAAAAAAAAAA=" } };
            var settings = new SettingsData("tester") { UseLocalSourceFolder = true, LocalSourceFolder = localSource };
            try
            {
                Ui.Run(() =>
                {
                    StateEventAggregator.InitDefault();
                    using (var dialog = new SideloadUpdates(new[] { viewer, editor }, () => { }, settings))
                    {
                        dialog.Shown += async (s, e) =>
                        {
                            // The file as the user drops it on the grid, then Copy.
                            await (Task)typeof(SideloadUpdates).GetMethod("VerifyFilesAndUpdateGridAsync", BindingFlags.NonPublic | BindingFlags.Instance)
                                .Invoke(dialog, new object[] { new[] { supplied } });
                            ((Button)CveDialogTests.Find(dialog, "btnCopy")).PerformClick();
                            // Waits up to 10 seconds, checking every 50 ms, for the copy to be
                            // recorded in SuccessfulSideload; on timeout Close is still pressed
                            // and the assertions below fail.
                            DateTime deadline = DateTime.Now.AddSeconds(10);
                            while (Sideloaded(dialog).Count == 0 && DateTime.Now < deadline)
                            {
                                await Task.Delay(50);
                            }

                            ((Button)CveDialogTests.Find(dialog, "btnClose")).PerformClick();
                        };
                        Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                        // Comparing the whole sequence also checks that editor is absent and that
                        // viewer is listed once.
                        Assert.Equal(new[] { viewer }, Sideloaded(dialog).Select(item => item.Package));
                    }
                });

                // Copied under InstallationFile.FileName, not under the supplied name, with its
                // five bytes intact.
                Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, File.ReadAllBytes(Path.Combine(localSource, "viewer-2.1.exe")));
                Assert.False(File.Exists(Path.Combine(localSource, "editor-9.msi")));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
