/*
 * Chooses a WPF data template for each item. Translation items marked as a secondary source get
 * SecondTemplate, and other Translation items get FirstTemplate.
 */
using System.Windows;
using System.Windows.Controls;

namespace MELRERO.Core.ViewModel
{
    using MELRERO.Common.Models;

    public class ColorTemplateSelector : DataTemplateSelector
    {
        public DataTemplate FirstTemplate { get; set; }

        public DataTemplate SecondTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var translation1 = item as Translation;

            if (translation1 != null)
            {
                if (translation1.IsSecondarySource)
                {
                    return this.SecondTemplate;    
                }
                else
                {
                    return this.FirstTemplate;
                }
                
            }

            // Items that are not a Translation, including null, get no template here, so WPF uses
            // its default lookup.
            return null;
        }
    }
}
