using System;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace SYVIRIO.UserControls.Tests
{
    // Windows Forms wants a foreground STA thread; the test runner's threads are neither.
    internal static class Ui
    {
        internal static void Run(Action action)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    error = e;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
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
                Button button = Application.OpenForms.Cast<Form>().SelectMany(Buttons).FirstOrDefault(b => b.Text == buttonText);
                if (button != null)
                {
                    timer.Dispose();
                    button.PerformClick();
                }
            };
            timer.Start();
        }

        private static System.Collections.Generic.IEnumerable<Button> Buttons(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => c is Button b ? new[] { b } : Buttons(c));
    }
}
