/*
 * Builds a form from the application's ST controls on the shared UI thread, shows it and exercises
 * the controls' helper methods. These cover text setting with caret placement, combo filling and
 * selection by value, and XML editor initialisation. They also cover grid binding, default styling
 * and selection by key. Port and Server are the data for the combo and the grid; Server is also
 * used by the ConcurrentFastBindingList test.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraLayout;
using MELRERO.Core;
using SYVIRIO.UserControls.STControls;
using Xunit;

namespace SYVIRIO.UserControls.Tests
{
    public class ControlsFormTests
    {
        public enum Port
        {
            Http = 80,
            Https = 443,
        }

        /// <summary>
        /// The int key type matches the generic arguments given to grid.Select and
        /// GetSelectedEntities below, and the key function of the binding list test.
        /// </summary>
        public sealed class Server : IKeyedType<int>
        {
            public int UniqueId { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// An empty subclass, giving the test a form type of its own derived from STForm.
        /// </summary>
        private sealed class ServerForm : STForm
        {
        }

        [Fact]
        public void FormOfStControlsOpensAndItsControlsWork()
        {
            Ui.Run(() =>
            {
                using (var form = new ServerForm { Size = new Size(640, 480) })
                {
                    var layout = new STLayoutControl { Dock = DockStyle.Fill };
                    var status = new STLabel { Location = new Point(340, 10) };
                    var rules = new XmlEditor { Location = new Point(340, 40), Size = new Size(280, 90) };
                    var root = new STLayoutControlGroup();
                    var name = new STTextBox { Location = new Point(120, 10), Size = new Size(200, 20) };
                    var port = new STComboBox { Location = new Point(120, 40), Size = new Size(200, 20) };
                    var secure = new STCheckBox { Location = new Point(120, 70), Text = "Secure" };
                    var test = new STSimpleButton { Location = new Point(120, 100), Text = "Test" };
                    var grid = new STGridControl { Location = new Point(10, 140), Size = new Size(600, 280) };
                    layout.Controls.AddRange(new Control[] { name, port, secure, test, grid, status, rules });
                    layout.Root = root;
                    // Only name and port get layout items; the label with text "Server:" checked
                    // at the end is expected among the layout's controls.
                    root.Items.AddRange(new BaseLayoutItem[] { new LayoutControlItem { Control = name, Text = "Server:" }, new LayoutControlItem { Control = port, Text = "Port:" } });
                    form.Controls.Add(layout);

                    var view = grid.MainGridView;
                    view.Columns.AddVisible(nameof(Server.Name), "Name");
                    // Showing creates the window handles before the helpers are called.
                    form.Show();
                    status.ApplyErrorStyle();
                    rules.Initialize("<rule/>", false, true);
                    Assert.Equal("<rule/>", rules.XmlText);
                    Assert.False(rules.IsDirty);
                    Assert.Equal(new Size(24, 24), status.ImageOptions.SvgImageSize);

                    int changes = 0;
                    name.TextChanged += (s, e) => changes++;
                    // Expected: one TextChanged event, and the caret after the last of the 6
                    // characters of "wsus01".
                    name.SetTextAndFocusAtEnd("wsus01");
                    Assert.Equal(1, changes);
                    Assert.Equal(6, name.SelectionStart);

                    port.Fill(new[] { new ComboBoxItem<Port>("HTTP", Port.Http), new ComboBoxItem<Port>("HTTPS", Port.Https) });
                    // Filling selects the first item, here HTTP at index 0.
                    Assert.Equal(0, port.SelectedIndex);
                    port.SelectIndexWithValue(Port.Https);
                    Assert.Equal("HTTPS", port.Text);

                    var servers = new BindingList<Server> { new Server { UniqueId = 1, Name = "b" }, new Server { UniqueId = 2, Name = "a" } };
                    grid.Bind(servers);
                    grid.SetDefaultAppearance();
                    grid.SetDefaultColumnValues();
                    // Lets queued messages run before the row count and summaries are read.
                    Application.DoEvents();
                    Assert.Equal(2, view.RowCount);
                    Assert.Single(view.GroupSummary);

                    // Selects by key 2, the second row (Name "a"); it is expected to become the
                    // focused row and the only selected entity.
                    grid.Select<int, Server>(2);
                    Assert.Equal(2, grid.GetItem<Server>(view.FocusedRowHandle).UniqueId);
                    Assert.Equal(new[] { 2 }, grid.GetSelectedEntities<int, Server>().Select(s => s.UniqueId));
                    Assert.Contains(layout.Controls.OfType<Label>(), l => l.Text == "Server:");
                }
            });
        }
    }
}
