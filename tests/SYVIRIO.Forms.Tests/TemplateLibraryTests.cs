/*
 * Adds and then edits an update template through the template library dialog inside a TestDatabase
 * scope, then reads it back with a fresh TemplateLookup. A Windows Forms timer is started before
 * the library is shown and ticks every 200 ms on the UI thread. On each tick it advances a step
 * counter from what it finds open: the visible library, the visible template editor and the number
 * of rows in the library's grid. It records that row count and what the editor showed when
 * editing, and it closes the forms when done; the timer is disposed after the library call
 * returns.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using SYVIRIO.Controllers.UpdateTemplate;
using SYVIRIO.Tests;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Tests;
using Xunit;

namespace SYVIRIO.Forms.Tests
{
    public class TemplateLibraryTests
    {
        /// <summary>
        /// A template added in the library (its name and pre-install script in the template editor) is saved in the
        /// database and listed; edited, the editor shows what was stored, and the rename is saved over it; another
        /// lookup reads it back.
        /// </summary>
        [Fact]
        public async Task ATemplateAddedAndEditedInTheLibraryIsSavedAndReadBack()
        {
            using (new TestDatabase())
            {
                int listed = 0;
                string shown = null;
                Ui.Run(() =>
                {
                    StateEventAggregator.InitDefault();
                    // step is 0 while waiting for the library, 1 after Add is clicked, 2 after the
                    // new template is saved, 3 after Edit is clicked and 4 after the rename is
                    // saved. ticks counts only ticks that reach the last condition, so the test
                    // gives up after at least 150 × 200 ms = 30 s.
                    int step = 0, ticks = 0;
                    var timer = new System.Windows.Forms.Timer { Interval = 200 };
                    timer.Tick += (s, e) =>
                    {
                        Form library = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form is TemplateLibrary && form.Visible);
                        Form editor = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form is EditTemplate && form.Visible);
                        var grid = library == null ? null : (GridControl)CveDialogTests.Find(library, "templateGrid");
                        int rows = grid == null ? 0 : ((GridView)grid.MainView).RowCount;
                        // && binds tighter than ||: either the library has just appeared, or the
                        // first save has closed the editor and one row is listed.
                        if (step == 0 && library != null || step == 2 && editor == null && rows == 1)
                        {
                            // Add, then (the row clicked) Edit.
                            if (step++ == 2)
                                typeof(TemplateLibrary).GetMethod("TemplateGridClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(library, new object[] { grid, EventArgs.Empty });
                            // BeginInvoke posts the click, so the tick handler returns before the
                            // editor opens; with step now 1 this clicks Add, and with step 3
                            // (step++ above moved it from 2) it clicks Edit after the grid click
                            // has picked the row.
                            library.BeginInvoke((MethodInvoker)((Button)CveDialogTests.Find(library, step == 1 ? "btnAddTemplate" : "btnEditTemplate")).PerformClick);
                        }
                        else if (step == 1 && editor != null)
                        {
                            step = 2;
                            CveDialogTests.Find(editor, "txtName").Text = "Silent install";
                            // Typed with \r\n; the script is expected to be stored as the lines
                            // "echo one" and "echo two", and shown on edit joined with
                            // Environment.NewLine.
                            CveDialogTests.Find(editor, "txtPreInstallScript").Text = "echo one\r\necho two";
                            ((Button)CveDialogTests.Find(editor, "btnSave")).PerformClick();
                        }
                        else if (step == 3 && editor != null)
                        {
                            step = 4;
                            // Captures the editor's fields as loaded for the edit, before the
                            // rename overwrites the name.
                            shown = CveDialogTests.Find(editor, "txtName").Text + ": " + CveDialogTests.Find(editor, "txtPreInstallScript").Text;
                            CveDialogTests.Find(editor, "txtName").Text = "Quiet install";
                            ((Button)CveDialogTests.Find(editor, "btnSave")).PerformClick();
                        }
                        else if (step == 4 && editor == null && rows == 1 || ++ticks > 150)
                        {
                            // Done, or given up after 30 seconds.
                            listed = rows;
                            timer.Stop();
                            // On the give-up path an editor may still be open, so both forms are
                            // closed, not only the library.
                            editor?.Close();
                            library?.Close();
                        }
                    };
                    timer.Start();
                    DialogPresenter.ShowTemplateLibrary();
                    timer.Dispose();
                });
                Assert.Equal(1, listed);
                Assert.Equal($"Silent install: echo one{Environment.NewLine}echo two", shown);

                var lookup = new TemplateLookup();
                await lookup.LoadTemplatesAndAssociationsAsync(true, CancellationToken.None);
                // Single throws unless exactly one template is stored, so the rename must have
                // replaced the first save rather than added another.
                UpdateTemplate stored = lookup.SelectAllTemplates().Single();
                Assert.Equal("Quiet install", stored.TemplateName);
                Assert.Equal(new[] { "echo one", "echo two" }, stored.PreInstallScript);
            }
        }
    }
}
