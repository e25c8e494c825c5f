/*
 * Holds two settable templates but does not override SelectTemplate, so the base selector's choice
 * applies.
 */
using System.Windows;
using System.Windows.Controls;

namespace MELRERO.Core.ViewModel
{
    public class ConColorTemplateSelector : DataTemplateSelector
    {
        public DataTemplate FirstTemplate { get; set; }

        public DataTemplate SecondTemplate { get; set; }

    }
}
