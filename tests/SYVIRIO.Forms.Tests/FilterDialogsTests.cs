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
        private static SaveOption AskForSaveOption(FilterBuilderBaseController controller, string newName, string click, List<string> offered)
        {
            var ask = typeof(SmartFilter.FilterBuilder).Assembly.GetType("SYVIRIO.Forms.SmartFilter.FilterDialogs")
                .GetMethod("AskForSaveOptionAsync", BindingFlags.NonPublic | BindingFlags.Static);
            SaveOption result = SaveOption.None;
            Ui.Run(() =>
            {
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                int ticks = 0;
                timer.Tick += (s, e) =>
                {
                    var buttons = Application.OpenForms.Cast<Form>().SelectMany(Buttons).ToList();
                    // A prompt without the expected button is cancelled after five seconds.
                    Button button = buttons.FirstOrDefault(b => b.Text == click) ?? (++ticks > 50 ? buttons.FirstOrDefault(b => b.Text == "Cancel") : null);
                    if (button != null)
                    {
                        offered.AddRange(buttons.Select(b => b.Text));
                        timer.Dispose();
                        button.PerformClick();
                    }
                };
                timer.Start();
                result = ((Task<SaveOption>)ask.Invoke(null, new object[] { null, controller, newName, CancellationToken.None })).GetAwaiter().GetResult();
                timer.Dispose();
            });
            return result;
        }

        private static IEnumerable<Button> Buttons(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => c is Button b ? new[] { b } : Buttons(c));

        /// <summary>
        /// An edited filter saved under a new name: the user may copy it, which saves a new filter beside it; a name
        /// that a combined filter has is refused.
        /// </summary>
        [Fact]
        public void AnEditedFilterSavedUnderANewNameIsCopiedOrRefusedWhenACombinedFilterHasTheName()
        {
            var filters = new SmartFiltersController(GroupTypes.ViewFilter | GroupTypes.ViewComposite);
            var edited = new SmartFilterGroup(GroupTypes.ViewFilter, "Adobe updates", MatchStyle.Match_All, FilterCategory.Custom);
            var combined = new SmartFilterGroup(GroupTypes.ViewComposite, "Browsers", MatchStyle.Match_Any, FilterCategory.Custom);
            filters.SmartFilters.Add(edited);
            filters.SmartFilters.Add(combined);

            var offered = new List<string>();
            var copying = new SmartFilterBuilderController(edited, filters, GroupTypes.ViewFilter);
            Assert.Equal(SaveOption.SaveAsNew, AskForSaveOption(copying, "Adobe readers", "Copy", offered));
            Assert.Contains("Rename", offered);
            Assert.Null(copying.FilterToReplace);

            var overwriting = new SmartFilterBuilderController(edited, filters, GroupTypes.ViewFilter);
            offered.Clear();
            Assert.Equal(SaveOption.Canceled, AskForSaveOption(overwriting, "Browsers", "OK", offered));
            Assert.DoesNotContain("Rename", offered);
        }
    }
}
