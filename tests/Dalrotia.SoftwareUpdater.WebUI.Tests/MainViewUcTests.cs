using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using CefSharp.WinForms;
using Xunit;

namespace Dalrotia.SoftwareUpdater.WebUI.Tests
{
    public class MainViewUcTests
    {
        // The control as 013's MainWindow hosts it: loading it starts the engine with the custom:// scheme,
        // loads default.html into ChromBrowser and hands page script the object "external" (ScriptApiDefault).
        [Fact]
        public void Loading_shows_default_html_and_page_script_reaches_ScriptApiDefault()
        {
            RunOnSta(() =>
            {
                using (var form = new Form())
                {
                    var view = new MainViewUc { Dock = DockStyle.Fill };
                    form.Controls.Add(view);
                    form.Show();
                    Application.DoEvents();

                    var browser = All(view).OfType<ChromiumWebBrowser>().Single();
                    Assert.Contains("javascript/main.js", browser.Source);
                    Assert.StartsWith("custom://WebViews/default.html", browser.Address);

                    var table = (string)browser.InvokeBoundMethod("external", "GetCoreStringTableAsJson", "en-US", "global");
                    Assert.Contains("\"global.titel.error\"", table);
                    form.Close();
                }
            });
        }

        static System.Collections.Generic.IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        // Windows Forms wants an STA thread; the test runner's threads are not.
        static void RunOnSta(Action action)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                try { action(); }
                catch (Exception e) { error = e; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }
    }
}
