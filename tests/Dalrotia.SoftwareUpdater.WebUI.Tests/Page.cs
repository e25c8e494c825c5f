using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CefSharp;
using CefSharp.WinForms;
using Dalrotia.SoftwareUpdater.Core.Interfaces;
using Xunit;

namespace Dalrotia.SoftwareUpdater.WebUI.Tests
{
    /// <summary>
    /// MainViewUc as 013's MainWindow hosts it, in a form on a UI thread of its own that runs for the whole test run (Mono's
    /// Windows Forms wants one UI thread). The tests call the page's object "external" from their own thread, as the
    /// browser engine does, and read what reaches the page (the scripts the program runs in it) and the window.
    /// </summary>
    internal sealed class Page : IMainForm
    {
        private static readonly Lazy<Page> Shown = new Lazy<Page>(() => new Page());
        private readonly ConcurrentQueue<string> windowCalls = new ConcurrentQueue<string>();

        public static Page Instance => Shown.Value;

        public MainViewUc View { get; private set; }
        public ChromiumWebBrowser Browser { get; private set; }

        private Page()
        {
            Exception error = null;
            using (var loaded = new ManualResetEventSlim())
            {
                var thread = new Thread(() =>
                {
                    try
                    {
                        var form = new Form();
                        View = new MainViewUc { Dock = DockStyle.Fill, MainWindowController = this };
                        form.Controls.Add(View);
                        form.Shown += (s, e) => loaded.Set();
                        Application.Run(form);
                    }
                    catch (Exception e)
                    {
                        error = e;
                        loaded.Set();
                    }
                }) { IsBackground = true };
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                loaded.Wait();
            }
            if (error != null)
                throw new InvalidOperationException("The page did not load", error);
            Browser = OnUi(() => All(View).OfType<ChromiumWebBrowser>().Single());
            // The service is not running here: the program's check of it (every 10 s) shows the page's error state once.
            ServiceCheck = WaitForScript(0, "ExternalSetErrorState", 40);
        }

        public string ServiceCheck { get; }

        /// <summary>A page script call: <c>external.method(args)</c>.</summary>
        public object Call(string method, params object[] args) => Browser.InvokeBoundMethod("external", method, args);

        public T OnUi<T>(Func<T> func) => (T)View.Invoke(func);

        public int ScriptCount => OnUi(() => Browser.ExecutedScripts.Count);

        public string[] ScriptsFrom(int from) => OnUi(() => Browser.ExecutedScripts.Skip(from).ToArray());

        /// <summary>The first script run in the page after the first <paramref name="from"/> that starts with <paramref name="start"/>.</summary>
        public string WaitForScript(int from, string start, int seconds = 30)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (true)
            {
                var script = OnUi(() => Browser.ExecutedScripts.Skip(from).FirstOrDefault(s => s.StartsWith(start, StringComparison.Ordinal)));
                if (script != null)
                    return script;
                if (DateTime.UtcNow > until)
                    throw new TimeoutException(start + " never reached the page; it got: " + string.Join(" | ", ScriptsFrom(from)));
                Thread.Sleep(50);
            }
        }

        public string WaitForWindowCall(string name, int seconds = 10)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < until)
            {
                string call;
                while (windowCalls.TryDequeue(out call))
                    if (call == name)
                        return call;
                Thread.Sleep(50);
            }
            throw new TimeoutException(name + " never reached the window");
        }

        private static System.Collections.Generic.IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        // IMainForm: what the page's window actions reach in 013's MainWindow.
        public void SetTitle(string title) => windowCalls.Enqueue(nameof(SetTitle));
        public void CloseMe() => windowCalls.Enqueue(nameof(CloseMe));
        public void MoveMe() => windowCalls.Enqueue(nameof(MoveMe));
        public void ResizeMe() => windowCalls.Enqueue(nameof(ResizeMe));
        public void UpdateWidth(bool isPro) => windowCalls.Enqueue(nameof(UpdateWidth));
        public void UpdateWidthAd() => windowCalls.Enqueue(nameof(UpdateWidthAd));
        public void MinimizeMe() => windowCalls.Enqueue(nameof(MinimizeMe));
        public void ChildFrameLoaded() => windowCalls.Enqueue(nameof(ChildFrameLoaded));
    }

    /// <summary>A page function handed to the program as a callback: it keeps what the program answers.</summary>
    internal sealed class PageCallback : IJavascriptCallback
    {
        private readonly TaskCompletionSource<object[]> answered = new TaskCompletionSource<object[]>();

        public Task ExecuteAsync(params object[] parms)
        {
            answered.TrySetResult(parms);
            return Task.CompletedTask;
        }

        public object Answer(int seconds = 30)
        {
            Assert.True(answered.Task.Wait(TimeSpan.FromSeconds(seconds)), "the program never answered the page");
            return answered.Task.Result[0];
        }
    }
}
