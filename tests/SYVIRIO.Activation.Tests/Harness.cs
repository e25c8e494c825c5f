using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using RefusingLicenseServer;

namespace SYVIRIO.Activation.Tests
{
    // What the tests share: a refusing licence server that the activation and licence-service addresses of the
    // settings point at, a local page at the catalog's address (so the network counts as reachable), the tool's
    // log lines, and one UI thread that runs each test's forms.
    internal static class Harness
    {
        internal static readonly RefusingServer LicenseServer = new RefusingServer(401);
        internal static readonly List<string> Log = new List<string>();
        private static readonly HttpListener _catalog = new HttpListener();
        private static readonly BlockingCollection<Action> _work = new BlockingCollection<Action>();

        static Harness()
        {
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _catalog.Prefixes.Add($"http://localhost:{port}/");
            _catalog.Start();
            Task.Run(async () =>
            {
                while (_catalog.IsListening)
                    (await _catalog.GetContextAsync().ConfigureAwait(false)).Response.Close();
            });

            // The settings are read once, from the config file beside SYVIRIO.Controllers.dll.
            string config = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYVIRIO.Controllers.dll.config");
            var document = new XmlDocument();
            document.Load(config);
            SetSetting(document, "ValidationUrl", $"{LicenseServer.Uri}/validation/");
            SetSetting(document, "IlsUri", $"{LicenseServer.Uri}/");
            SetSetting(document, "ManifestUrl", $"http://localhost:{port}/Manifest.cab");
            document.Save(config);

            Trace.Listeners.Add(new LogListener());
            var thread = new Thread(() =>
            {
                // A foreground thread while it works (the tool's event aggregator wants one), so the run can end.
                foreach (Action action in _work.GetConsumingEnumerable())
                {
                    Thread.CurrentThread.IsBackground = false;
                    action();
                    Thread.CurrentThread.IsBackground = true;
                }
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        // Where the activation tool keeps the licence (read after the settings are pointed here).
        internal static string LicensePath => Path.Combine(SYVIRIO.Controllers.PropertiesController.ApplicationDataPath, "License");

        // Runs the action on the UI thread, with a message loop while its forms are open.
        internal static void Run(Action action)
        {
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                _work.Add(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = e; }
                    done.Set();
                });
                if (!done.Wait(TimeSpan.FromMinutes(2)))
                    throw new TimeoutException("The forms did not close. " + string.Join(" | ", Log.Skip(Math.Max(0, Log.Count - 15))));
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        // Once a dialog whose controls hold the text is open: keeps their texts, then clicks its button.
        internal static System.Windows.Forms.Timer AnswerDialog(string text, string button, List<string> texts)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Text == text || Controls(f).Any(c => c.Text.Contains(text)));
                if (form == null)
                    return;
                timer.Dispose();
                texts.AddRange(Controls(form).Select(c => c.Text));
                Controls(form).OfType<Button>().First(b => b.Text.Replace("&", string.Empty) == button).PerformClick();
            };
            timer.Start();
            return timer;
        }

        // Runs the message loop until the condition holds (the forms' async handlers go on there).
        internal static void WaitUntil(Func<bool> condition)
        {
            for (var watch = Stopwatch.StartNew(); !condition() && watch.Elapsed < TimeSpan.FromSeconds(60);)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        internal static IEnumerable<Control> Controls(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));

        internal static T Get<T>(object owner, string field) =>
            (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

        internal static void Set(object owner, string field, object value) =>
            owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(owner, value);

        internal static object Call(object owner, string method, params object[] args) =>
            owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, args);

        internal static void Main(params string[] args) =>
            typeof(Launcher).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });

        private static void SetSetting(XmlDocument document, string name, string value) =>
            document.SelectSingleNode($"//setting[@name='{name}']/value").InnerText = value;

        private sealed class LogListener : TraceListener
        {
            public override void Write(string message) => WriteLine(message);

            public override void WriteLine(string message)
            {
                lock (Log)
                    Log.Add(message);
            }
        }
    }
}
