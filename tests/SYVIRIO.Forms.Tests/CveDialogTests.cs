using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MELRERO.Wsus.Publisher;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Tests;
using Xunit;

namespace SYVIRIO.Forms.Tests
{
    public class CveDialogTests
    {
        internal static Control Find(Control parent, string name) =>
            parent.Controls.Find(name, true).FirstOrDefault() ?? throw new InvalidOperationException(name + " not found");

        [Fact]
        public void CvesReadFromAFileSelectTheUpdatesThatFixThem()
        {
            var fixing = new PackageInfo { PackageId = Guid.NewGuid(), Title = "Viewer 2.1", CveId = "CVE-2021-1234, CVE-2021-5678" };
            var other = new PackageInfo { PackageId = Guid.NewGuid(), Title = "Editor 9", CveId = "CVE-2020-0001" };
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            File.WriteAllText(file, "Report: cve-2021-5678 and CVE-2022-0042 were found.");
            try
            {
                Ui.Run(() =>
                {
                    // The console's view does this before it opens a dialog.
                    StateEventAggregator.InitDefault();
                    using (var dialog = new CveDialog(new[] { fixing, other }))
                    {
                        dialog.Shown += (s, e) => dialog.BeginInvoke((Action)(() =>
                        {
                            // The path typed in the box, then Enter.
                            Find(dialog, "txtFilePath").Text = file;
                            typeof(CveDialog).GetMethod("OnFilePathKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                                .Invoke(dialog, new object[] { null, new KeyEventArgs(Keys.Return) });
                            ((Button)Find(dialog, "btnSelectInMainGrid")).PerformClick();
                        }));
                        Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                        Assert.Equal(new[] { fixing.PackageId }, dialog.UniqueUpdateIds);
                    }
                });
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
