/*
 * Chooses the WPF data template for each wizard page from its PageViewModel.Type, using the four
 * template properties assigned to the selector.
 */
using System.Windows;
using System.Windows.Controls;

namespace SYVIRIO.DataMigrationTool
{
    public sealed class ItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate CommonTemplate { get; set; }

        public DataTemplate DatabaseTemplate { get; set; }

        public DataTemplate SiteServerTemplate { get; set; }

        public DataTemplate TaskRescheduleTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Items that are not a PageViewModel get no template (null).
            if (!(item is PageViewModel pageViewModel)) { return null; }

            switch (pageViewModel.Type)
            {
                // Welcome, Common, Completion and Install pages share CommonTemplate. Any type not
                // listed falls through to the base selector.
                case PageType.Welcome:
                case PageType.Common:
                case PageType.Completion:
                case PageType.Install:
                    return CommonTemplate;

                case PageType.SiteServer:
                    return SiteServerTemplate;

                case PageType.Database:
                    return DatabaseTemplate;

                case PageType.TaskReschedule:
                    return TaskRescheduleTemplate;

                default:
                    return base.SelectTemplate(item, container);
            }
        }
    }
}
