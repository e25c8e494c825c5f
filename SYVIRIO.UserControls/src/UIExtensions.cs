using System;
using System.Windows.Forms;
using MELRERO.Core;
using System.Globalization;
using System.Linq;

namespace SYVIRIO.UserControls
{
    public static class UIExtensions
    {
        /// <summary>
        /// Invokes a delegate if access to the control requires invocation, otherwise executes the item
        /// </summary>
        /// <param name="control">Control requiring invoking</param>
        /// <param name="action">Action to execute</param>
        public static void InvokeIfRequired(Control control, Action<Control> action)
        {
            Argument.NotNull(control, "control");

            if (control.InvokeRequired)
            {
                control.Invoke(new Action(() => action(control)));
            } // end if
            else
            {
                action(control);
            } // end else
        }

        /// <summary>
        /// Selects the index of an item with the value requested, assumes ComboBoxItem items
        /// </summary>
        /// <typeparam name="T">Type of value to compare against, must be a struct</typeparam>
        /// <param name="comboBox">ComboBox control to manipulate</param>
        /// <param name="value">Value to compare against</param>
        public static void SelectIndexWithValue<T>(this ComboBox comboBox, T value) where T : struct
        {
            Argument.NotNull(comboBox, "comboBox");
            // ReSharper disable PossibleNullReferenceException
            var found = comboBox.Items
                .OfType<ComboBoxItem<T>>()
                .FirstOrDefault(item => item.Value.Equals(value));
            // ReSharper restore PossibleNullReferenceException
            if (found != null)
            {
                comboBox.SelectedIndex = comboBox.Items.IndexOf(found);
            } // end if
        }

        /// <summary>
        /// Uses the local long date and time to get a general date string
        /// </summary>
        public static string ToGeneralDateString(this DateTime value)
        {
            // "G" gives the short date plus the long time in the current culture, so the output
            // differs from one machine locale to another.
            return value.ToString("G", DateTimeFormatInfo.CurrentInfo);
        }
    }
}
