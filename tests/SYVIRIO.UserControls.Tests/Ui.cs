using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace SYVIRIO.UserControls.Tests
{
    // Windows Forms wants a foreground STA thread, and Mono's Windows Forms one UI thread for the whole run: every test's
    // UI work runs on the same thread, which is a foreground thread only while it works.
    internal static class Ui
    {
        private static readonly BlockingCollection<Action> _work = new BlockingCollection<Action>();

        static Ui()
        {
            var thread = new Thread(() =>
            {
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

        internal static void Run(Action action)
        {
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                _work.Add(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    done.Set();
                });
                done.Wait();
            }
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        // Clicks the button with the given text in the first dialog that opens, as a person would.
        internal static void ClickInNextDialog(string buttonText)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Button button = Application.OpenForms.Cast<Form>().SelectMany(Descendants).OfType<Button>().FirstOrDefault(b => b.Text == buttonText);
                if (button != null)
                {
                    timer.Dispose();
                    button.PerformClick();
                }
            };
            timer.Start();
        }

        // Every control under the parent, depth first.
        internal static System.Collections.Generic.IEnumerable<Control> Descendants(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
    }
}
