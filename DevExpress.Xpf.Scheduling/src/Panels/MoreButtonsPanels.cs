/*
 * Defines more-buttons panels for day, month and timeline cells. Each container panel creates
 * MoreButtonsControl children and binds each one through MoreButtonsBinderBase with a delegate
 * that copies the go-up and go-down commands and maps the two Show flags to Visible or Collapsed,
 * together with the names of those same four properties, so a change to any of them reapplies the
 * whole delegate. The month and timeline outer panels have these container panels as children and
 * read cells from the container view models.
 */
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Panels {
    public class DayMoreButtonsPanel : ItemsContainerPanel<Visual.MoreButtonsControl> {
        protected override Visual.MoreButtonsControl CreateChildCore() {
            return new Visual.MoreButtonsControl();
        }
        /// <summary>
        /// Called per item; each binder creates its own BindingController, so subscriptions are
        /// held per control.
        /// </summary>
        protected override ItemDataBinder CreateItemDataBinder(Visual.MoreButtonsControl child, IItemData data) {
            // The type argument must match the item's data, since the binder casts data.Data to it
            // directly.
            return new MoreButtonsBinderBase<DayCellContainerViewModel>(child, data,
                (control, vm) => {
                    control.GoUpCommand = vm.GoUpCommand;
                    control.GoDownCommand = vm.GoDownCommand;
                    // A false flag collapses the button rather than hiding it, so it takes no
                    // layout space.
                    control.UpButtonVisibility = vm.ShowUpMoreButton ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                    control.DownButtonVisibility = vm.ShowDownMoreButton ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                },
                new[] {
                    SR.DayCellContainerViewModel.GoUpCommand,
                    SR.DayCellContainerViewModel.GoDownCommand,
                    SR.DayCellContainerViewModel.ShowUpMoreButton,
                    SR.DayCellContainerViewModel.ShowDownMoreButton,
                });
        }
    }
    /// <summary>
    /// Same binding as the day panel but for MonthCellViewModel items; it is the child type created
    /// by MonthMoreButtonsPanel.
    /// </summary>
    public class MonthMoreButtonsContainerPanel : ItemsContainerPanel<Visual.MoreButtonsControl> {
        protected override Visual.MoreButtonsControl CreateChildCore() {
            return new Visual.MoreButtonsControl();
        }
        protected override ItemDataBinder CreateItemDataBinder(Visual.MoreButtonsControl child, IItemData data) {
            return new MoreButtonsBinderBase<MonthCellViewModel>(child, data,
                (control, vm) => {
                    control.GoUpCommand = vm.GoUpCommand;
                    control.GoDownCommand = vm.GoDownCommand;
                    control.UpButtonVisibility = vm.ShowUpMoreButton ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                    control.DownButtonVisibility = vm.ShowDownMoreButton ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                },
                new[] {
                    SR.MonthCellViewModel.GoUpCommand,
                    SR.MonthCellViewModel.GoDownCommand,
                    SR.MonthCellViewModel.ShowUpMoreButton,
                    SR.MonthCellViewModel.ShowDownMoreButton,
                });
        }
    }
    public class MonthMoreButtonsPanel : ItemsContainersPanel<MonthMoreButtonsContainerPanel> {
        /// <summary>
        /// Both selectors cast the item to MonthCellContainerViewModel and return its Cells, so any
        /// other item type fails with an invalid cast.
        /// </summary>
        public MonthMoreButtonsPanel()
            : base(x => ((MonthCellContainerViewModel)x).Cells,
                x => ((MonthCellContainerViewModel)x).Cells) { }
        protected override MonthMoreButtonsContainerPanel CreateChildCore() {
            return new MonthMoreButtonsContainerPanel();
        }
    }
    /// <summary>
    /// Timeline counterpart of the month container, binding TimelineCellViewModel items.
    /// </summary>
    public class TimelineMoreButtonsContainerPanel : ItemsContainerPanel<Visual.MoreButtonsControl> {
        protected override Visual.MoreButtonsControl CreateChildCore() {
            return new Visual.MoreButtonsControl();
        }
        protected override ItemDataBinder CreateItemDataBinder(Visual.MoreButtonsControl child, IItemData data) {
            return new MoreButtonsBinderBase<TimelineCellViewModel>(child, data,
                (control, vm) => {
                    control.GoUpCommand = vm.GoUpCommand;
                    control.GoDownCommand = vm.GoDownCommand;
                    control.UpButtonVisibility = vm.ShowUpMoreButton ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                    control.DownButtonVisibility = vm.ShowDownMoreButton ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                },
                new[] {
                    SR.TimelineCellViewModel.GoUpCommand,
                    SR.TimelineCellViewModel.GoDownCommand,
                    SR.TimelineCellViewModel.ShowUpMoreButton,
                    SR.TimelineCellViewModel.ShowDownMoreButton,
                });
        }
    }
    public class TimelineMoreButtonsPanel : ItemsContainersPanel<TimelineMoreButtonsContainerPanel> {
        /// <summary>
        /// Items must derive from TimelineCellContainerViewModelBase; both selectors return the
        /// same Cells collection.
        /// </summary>
        public TimelineMoreButtonsPanel()
            : base(x => ((TimelineCellContainerViewModelBase)x).Cells,
                x => ((TimelineCellContainerViewModelBase)x).Cells) { }
        protected override TimelineMoreButtonsContainerPanel CreateChildCore() {
            return new TimelineMoreButtonsContainerPanel();
        }
    }
}
