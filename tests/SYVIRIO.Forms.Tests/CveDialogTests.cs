/*
 * Loads a text report of CVE identifiers into the CVE dialog and checks that the returned
 * selection holds exactly the packages whose CveId lists an identifier from the report. A timer
 * finds the dialog, types the path, calls its private Enter handler through reflection and presses
 * the select button, after which ShowCveDialog returns the chosen package IDs.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MELRERO.Wsus.Publisher;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Tests;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace SYVIRIO.Forms.Tests
{
    public class CveDialogTests
    {
        /// <summary>
        /// Searches all descendants by Name and throws with the missing name, so a renamed control
        /// fails with a clear message.
        /// </summary>
        internal static Control Find(Control parent, string name) =>
            parent.Controls.Find(name, true).FirstOrDefault() ?? throw new InvalidOperationException(name + " not found");

        [Fact]
        public void CvesReadFromAReportWhoseCvesAllHaveUpdatesSelectTheUpdatesThatFixThem()
        {
            // Lists two CVEs in one comma-separated string; the report names only the second, in
            // lower case, and this package must still be chosen.
            var fixing = new PackageInfo { PackageId = Guid.NewGuid(), Title = "Viewer 2.1", CveId = "CVE-2021-1234, CVE-2021-5678" };
            var other = new PackageInfo { PackageId = Guid.NewGuid(), Title = "Editor 9", CveId = "CVE-2020-0001" };
            // Its CVE is not in the report, so it must stay unselected.
            var unrelated = new PackageInfo { PackageId = Guid.NewGuid(), Title = "Player 3", CveId = "CVE-2019-0002" };
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            File.WriteAllText(file, "Report: cve-2021-5678 and CVE-2020-0001 were found.");
            try
            {
                Guid[] chosen = null;
                Ui.Run(() =>
                {
                    // The console's view does this before it opens a dialog.
                    StateEventAggregator.InitDefault();
                    var timer = new Timer { Interval = 200 };
                    timer.Tick += (s, e) =>
                    {
                        Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form is CveDialog && form.Visible);
                        if (dialog == null)
                        {
                            return;
                        }

                        timer.Stop();
                        // The path typed in the box, then Enter.
                        Find(dialog, "txtFilePath").Text = file;
                        // The handler is non-public, so it is invoked through reflection with a
                        // null sender and a Return key.
                        typeof(CveDialog).GetMethod("OnFilePathKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                            .Invoke(dialog, new object[] { null, new KeyEventArgs(Keys.Return) });
                        ((Button)Find(dialog, "btnSelectInMainGrid")).PerformClick();
                    };
                    timer.Start();
                    chosen = DialogPresenter.ShowCveDialog(new[] { fixing, other, unrelated }).ToArray();
                    timer.Dispose();
                });
                // Both sides are sorted, so the order of the selection does not matter.
                Assert.Equal(new[] { fixing.PackageId, other.PackageId }.OrderBy(id => id), chosen.OrderBy(id => id));
            }
            finally
            {
                // Deleted in finally, so the report file is removed even when an assertion fails.
                File.Delete(file);
            }
        }
    }
}
