/*
 * Drives the smart-filter dialogs on a UI thread, using a WinForms timer that finds and clicks
 * controls while a blocking call waits. One test calls the save-option prompt through reflection
 * and answers it by clicking a named button. The other opens the combined-filter builder over a
 * test database, enters a name and saves. It then reloads the filters to check the stored rule.
 * Results are captured in locals and asserted once the UI thread ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using SYVIRIO.Controllers.SmartFilter;
using SYVIRIO.UserControls.Tests;
using Xunit;

namespace SYVIRIO.Forms.Tests
{
    public class FilterDialogsTests
    {
        /// <summary>
        /// Invokes the non-public FilterDialogs.AskForSaveOptionAsync with a null first argument,
        /// the controller and the new name. It clicks the button whose text equals click and
        /// returns the chosen SaveOption. The texts of all buttons open at the moment of the click
        /// are appended to offered, so callers can check which choices the prompt showed.
        /// </summary>
        private static SaveOption AskForSaveOption(FilterBuilderBaseController controller, string newName, string click, List<string> offered)
        {
            var ask = typeof(SmartFilter.FilterBuilder).Assembly.GetType("SYVIRIO.Forms.SmartFilter.FilterDialogs")
                .GetMethod("AskForSaveOptionAsync", BindingFlags.NonPublic | BindingFlags.Static);
            SaveOption result = SaveOption.None;
            Ui.Run(() =>
            {
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                // Ticks are 100 ms apart, so the Cancel fallback starts after 50 ticks, that is
                // five seconds.
                int ticks = 0;
                timer.Tick += (s, e) =>
                {
                    var buttons = Application.OpenForms.Cast<Form>().SelectMany(Ui.Descendants).OfType<Button>().ToList();
                    // A prompt without the expected button is cancelled after five seconds.
                    Button button = buttons.FirstOrDefault(b => b.Text == click) ?? (++ticks > 50 ? buttons.FirstOrDefault(b => b.Text == "Cancel") : null);
                    if (button != null)
                    {
                        offered.AddRange(buttons.Select(b => b.Text));
                        // Disposing before the click stops the timer from pressing a button in any
                        // later prompt.
                        timer.Dispose();
                        button.PerformClick();
                    }
                };
                timer.Start();
                // The task is awaited synchronously on the UI thread. The timer can only answer
                // the prompt because the prompt pumps messages while this call blocks.
                result = ((Task<SaveOption>)ask.Invoke(null, new object[] { null, controller, newName, CancellationToken.None })).GetAwaiter().GetResult();
                timer.Dispose();
            });
            return result;
        }

        /// <summary>
        /// An edited filter saved under a new name: the user may copy it, which saves a new filter beside it; a name
        /// that a combined filter has is refused.
        /// </summary>
        [Fact]
        public void AnEditedFilterSavedUnderANewNameIsCopiedOrRefusedWhenACombinedFilterHasTheName()
        {
            // The controller holds both a plain and a combined filter, so a new name can clash
            // with either.
            var filters = new SmartFiltersController(GroupTypes.ViewFilter | GroupTypes.ViewComposite);
            var edited = new SmartFilterGroup(GroupTypes.ViewFilter, "Adobe updates", MatchStyle.Match_All, FilterCategory.Custom);
            var combined = new SmartFilterGroup(GroupTypes.ViewComposite, "Browsers", MatchStyle.Match_Any, FilterCategory.Custom);
            filters.SmartFilters.Add(edited);
            filters.SmartFilters.Add(combined);

            var offered = new List<string>();
            // Copy under a name no filter has must yield SaveAsNew, with Rename among the buttons
            // offered. FilterToReplace must stay null, so nothing is overwritten.
            var copying = new SmartFilterBuilderController(edited, filters, GroupTypes.ViewFilter);
            Assert.Equal(SaveOption.SaveAsNew, AskForSaveOption(copying, "Adobe readers", "Copy", offered));
            Assert.Contains("Rename", offered);
            Assert.Null(copying.FilterToReplace);

            // A fresh controller is used for the clash: OK on the combined filter's name must end
            // in Canceled, and no Rename button may be offered.
            var overwriting = new SmartFilterBuilderController(edited, filters, GroupTypes.ViewFilter);
            offered.Clear();
            Assert.Equal(SaveOption.Canceled, AskForSaveOption(overwriting, "Browsers", "OK", offered));
            Assert.DoesNotContain("Rename", offered);
        }

        /// <summary>
        /// A new combined filter, as the console's smart-filter bar opens the builder: its row keeps the default action
        /// (filter again) and Save stores it in the database.
        /// </summary>
        [Fact]
        public void ANewCombinedFilterIsSavedWithItsRowsAction()
        {
            // All reads and writes below go to this test database, which the using block disposes
            // at the end.
            using (new SYVIRIO.Tests.TestDatabase())
            {
                // A plain publication filter is saved first so the builder has a filter to nest.
                // The controller below loads AllWsus so it can see that filter.
                new SmartFiltersController(GroupTypes.WsusPublication).SaveFilterAsync(new SmartFilterGroup(GroupTypes.WsusPublication, "Adobe updates", MatchStyle.Match_All, FilterCategory.Custom), CancellationToken.None).GetAwaiter().GetResult();
                var filters = new SmartFiltersController(GroupTypes.AllWsus);
                filters.LoadFiltersAsync(CancellationToken.None).GetAwaiter().GetResult();
                Ui.Run(() =>
                {
                    // The console's views make the aggregator that the dialogs report to.
                    UserControls.StateEventAggregator.InitDefault();
                    using (var builder = new SmartFilter.CompositeBuilder(filters, GroupTypes.WsusComposite))
                    {
                        // Every 200 ms the tick acts once the builder is visible and idle. The
                        // saved flag stops it from typing and clicking Save twice. After one
                        // minute it closes the builder so ShowDialog returns.
                        var timer = new System.Windows.Forms.Timer { Interval = 200 };
                        var watch = System.Diagnostics.Stopwatch.StartNew();
                        bool saved = false;
                        timer.Tick += (s, e) =>
                        {
                            if (watch.Elapsed > TimeSpan.FromMinutes(1))
                            {
                                // A save that fails leaves the dialog open.
                                builder.Close();
                            }
                            else if (!saved && builder.Visible && builder.WaitForInputIdle(0))
                            {
                                saved = true;
                                builder.Controls.Find("txtFilterName", true)[0].Text = "Adobe again";
                                ((Button)builder.Controls.Find("btnSave", true)[0]).PerformClick();
                            }
                        };
                        timer.Start();
                        builder.ShowDialog();
                        timer.Dispose();
                    }
                });

                // A separate controller reloads from the database, so the assertions see what Save
                // stored rather than in-memory state.
                var saved = new SmartFiltersController(GroupTypes.AllWsus);
                saved.LoadFiltersAsync(CancellationToken.None).GetAwaiter().GetResult();
                SmartFilterGroup combined = saved.FindFilterByName("Adobe again");
                Assert.NotNull(combined);
                // The last rule must name the nested filter, and its SearchText holds a
                // CompositeType name that is parsed and expected to be FilterAgain.
                SmartFilterRule row = combined.Rules.Last();
                Assert.Equal(("Adobe updates", CompositeType.FilterAgain), (row.NestedFilterName, (CompositeType)Enum.Parse(typeof(CompositeType), row.SearchText)));
            }
        }
    }
}
