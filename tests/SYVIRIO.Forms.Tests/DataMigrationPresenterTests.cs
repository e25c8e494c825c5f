/*
 * Checks the prompt that appears when the connection-settings file is absent. The test deletes the
 * file and runs the presenter on a UI thread. Meanwhile a timer watches the open forms for the
 * prompt, records whether a Launch button was offered, and cancels it. The test then compares the
 * presenter's three-flag result, and the file's earlier contents are written back afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.UserControls.Tests;
using Xunit;

namespace SYVIRIO.Forms.Tests
{
    public class DataMigrationPresenterTests
    {
        /// <summary>
        /// With no database configured, the console offers to launch the migration tool; declined, it goes on with
        /// its features disabled.
        /// </summary>
        [Fact]
        public void AConsoleWithoutItsDatabaseOffersTheMigrationToolAndGoesOnDisabled()
        {
            var connectionSettings = new DatabaseConnectionSettings();
            // The earlier contents are kept so the finally block can restore them; null means
            // there was no file, so nothing is written back.
            string saved = File.Exists(connectionSettings.FilePath) ? File.ReadAllText(connectionSettings.FilePath) : null;
            File.Delete(connectionSettings.FilePath);
            try
            {
                bool launchOffered = false;
                (bool, bool, bool) result = default;
                Ui.Run(() =>
                {
                    // GetResult blocks this thread, so the prompt is answered from a WinForms
                    // timer instead. Its ticks arrive only while the open dialog pumps messages.
                    // Every 100 ms it gathers the buttons of all open forms and their descendants.
                    var timer = new System.Windows.Forms.Timer { Interval = 100 };
                    timer.Tick += (s, e) =>
                    {
                        var buttons = Application.OpenForms.Cast<Form>().SelectMany(Ui.Descendants).OfType<Button>().ToList();
                        Button cancel = buttons.FirstOrDefault(button => button.Text == "Cancel");
                        // A Cancel button means the prompt is up. The timer is disposed before the
                        // click so it cannot act on any dialog that follows.
                        if (cancel != null)
                        {
                            launchOffered = buttons.Any(button => button.Text == "Launch");
                            timer.Dispose();
                            cancel.PerformClick();
                        }
                    };
                    timer.Start();
                    result = DataMigrationPresenter.PresentMigrationDialogsAsync(CancellationToken.None).GetAwaiter().GetResult();
                    timer.Dispose();
                });

                Assert.True(launchOffered);
                // After Launch is declined, the first and third items are expected true and the
                // second false.
                Assert.Equal((true, false, true), result);
            }
            finally
            {
                if (saved != null)
                {
                    File.WriteAllText(connectionSettings.FilePath, saved);
                }
            }
        }
    }
}
