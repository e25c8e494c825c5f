/*
 * Chooses a WPF style for each wizard page item according to its PageViewModel.Type. It picks from
 * four style properties that must be set on the selector; an unset one yields null.
 */
using System.Windows;
using System.Windows.Controls;

namespace SYVIRIO.DataMigrationTool
{
    /// <summary>
    /// This is an implementation of StyleSelector to allow changing the UI of each page
    /// </summary>
    public sealed class PageStyleSelector : StyleSelector
    {
        public Style CommonPageStyle { get; set; }
        public Style CompletionPageStyle { get; set; }
        public Style TaskRescheduleStyle { get; set; }
        public Style WelcomePageStyle { get; set; }
       
      
        public override Style SelectStyle(object item, DependencyObject container)
        {
            // Items that are not a PageViewModel get no style at all, not the base selector's
            // choice.
            if (!(item is PageViewModel)) return null;

            switch ((item as PageViewModel).Type)
            {
                case PageType.Welcome:
                    return this.WelcomePageStyle;
                case PageType.Common:
                case PageType.Database:
                case PageType.Install:
                case PageType.SiteServer:
                    return this.CommonPageStyle;
                case PageType.TaskReschedule:
                    return this.TaskRescheduleStyle;
                case PageType.Completion:
                    return this.CompletionPageStyle;
                // Any PageType not listed above falls back to StyleSelector's default choice.
                default:
                    return base.SelectStyle(item, container);
            }
        }
        
    }
}
