using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using Microsoft.ConfigurationManagement.AdminConsole;
using Microsoft.ConfigurationManagement.AdminConsole.Schema;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.UserControls.Tests;
using Xunit;

namespace SYVIRIO.Views.Tests
{
    /// <summary>
    /// The console's part, as AdminConsoleHost does it: a view made, initialized and configured, its page and controller
    /// made with the console's site connection, and a command of the controller run on the console's UI thread.
    /// </summary>
    public class ConsoleViewsTests
    {
        [Fact]
        public void AnUnregisteredConsoleIsToldSoAndASchedulerCommandWithoutTheDatabaseOffersTheMigrationTool()
        {
            var connectionSettings = new DatabaseConnectionSettings();
            string saved = File.Exists(connectionSettings.FilePath) ? File.ReadAllText(connectionSettings.FilePath) : null;
            File.Delete(connectionSettings.FilePath);
            try
            {
                string[] offered = null;
                bool told = false;
                Ui.Run(() =>
                {
                    // The unregistered console is told so once (OK); the command then offers the migration tool (Cancel).
                    var timer = new System.Windows.Forms.Timer { Interval = 100 };
                    timer.Tick += (s, e) =>
                    {
                        var controls = Application.OpenForms.Cast<Form>().SelectMany(Descendants).ToList();
                        var buttons = controls.OfType<Button>().ToList();
                        if (buttons.Any(button => button.Text == "Cancel"))
                        {
                            timer.Dispose();
                            offered = buttons.Select(button => button.Text).OrderBy(text => text).ToArray();
                            buttons.First(button => button.Text == "Cancel").PerformClick();
                        }
                        else if (buttons.Any(button => button.Text == "OK"))
                        {
                            told |= controls.Any(control => control.Text.Contains("not registered"));
                            buttons.First(button => button.Text == "OK").PerformClick();
                        }
                    };
                    timer.Start();
                    var connection = new WqlConnectionManager();
                    connection.Connect("views-" + Guid.NewGuid().ToString("N") + ".site.local");
                    IConsoleView2 view = new AutomationSchedulerView();
                    XmlElement persisted = null;
                    Assert.True(view.TryInitialize(new ScopeNode(), new AssemblyDescription(), new ViewAssemblyDescription()));
                    Assert.False(view.TryConfigure(ref persisted));
                    var controller = (AutomationSchedulerViewController)Activator.CreateInstance(view.TypeOfViewController, Activator.CreateInstance(view.TypeOfView), connection);

                    SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                    Task command = controller.PatchByCveAsync();
                    command.ContinueWith(_ => Application.ExitThread(), TaskScheduler.FromCurrentSynchronizationContext());
                    Application.Run();
                    command.GetAwaiter().GetResult();
                    Assert.Empty(Application.OpenForms);
                });

                Assert.True(told);
                Assert.Equal(new[] { "Cancel", "Launch" }, offered);
            }
            finally
            {
                if (saved != null)
                {
                    File.WriteAllText(connectionSettings.FilePath, saved);
                }
            }
        }

        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(control => new[] { control }.Concat(Descendants(control)));
    }
}
