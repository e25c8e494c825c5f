using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MELRERO.Wsus.Publisher;
using SYVIRIO.Controllers.SmartFilter;

namespace SYVIRIO.Views
{
    /// <summary>
    /// The catalog's (main) view: the smart-filter bar (its header), one grid of packages for each vendor, and the
    /// details of a package.
    /// </summary>
    internal sealed class MainViewControl : UserControl
    {
        private readonly SmartFilterControl _smartFilter = new SmartFilterControl();
        private readonly StackPanel _vendorPanel = new StackPanel();
        private readonly List<Expander> _vendors = new List<Expander>();
        private IReadOnlyList<PackageInfo> _packages = Array.Empty<PackageInfo>();

        internal MainViewControl()
        {
            // The grid's settings files are chosen by the text of its DataContext (see DevExpressGridExtensions).
            DataContext = this;
            _smartFilter.MainViewControl = this;

            var outer = new Grid();
            outer.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            outer.RowDefinitions.Add(new RowDefinition());
            outer.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var vendors = new ScrollViewer { Content = _vendorPanel };
            Grid.SetRow(vendors, 1);
            Grid.SetRow(Details, 2);
            outer.Children.Add(_smartFilter);
            outer.Children.Add(vendors);
            outer.Children.Add(Details);
            Details.MainOuterGrid = outer;
            // The details pane's title bar folds the pane's row of this grid.
            Details.XDetailsTitle.DetailRow = 2;
            Details.XDetailsTitle.DetailsScrollViewer = Details.XDetailsScrollViewer;
            Details.XDetailsTitle.ConfigureNewGrid(outer);
            Content = outer;
            MainViewController.Register(this);
        }

        internal FrameworkElement Header => _smartFilter;

        internal MainViewDetailsControl Details { get; } = new MainViewDetailsControl();

        internal int DisplayedPackageCount => _vendors.Sum(vendor => ((DataGridExt)vendor.Content).Items.Count);

        internal IEnumerable<DataGridExt> ExpandedVendorGrids => _vendors.Where(vendor => vendor.IsExpanded).Select(vendor => (DataGridExt)vendor.Content);

        /// <summary>Shows the catalog's packages, through the smart filter chosen.</summary>
        internal void ShowPackages(IReadOnlyList<PackageInfo> packages)
        {
            _packages = packages;
            OnSmartFilterChanged();
        }

        /// <summary>
        /// Groups the packages that the chosen smart filter lets through by vendor, one grid each; called on any thread.
        /// </summary>
        internal void OnSmartFilterChanged()
        {
            Dispatcher.InvokeAsync(() =>
            {
                _vendorPanel.Children.Clear();
                _vendors.Clear();
                foreach (var vendor in _smartFilter.PerformSmartFilterQuery(GroupTypes.PackageComposite, _packages).GroupBy(package => package.VendorName))
                {
                    var grid = new DataGridExt { Name = "vendorPackages", ItemsSource = vendor.ToList() };
                    var expander = new Expander { Header = vendor.Key, Content = grid, IsExpanded = true };
                    _vendors.Add(expander);
                    _vendorPanel.Children.Add(expander);
                    grid.RestoreGridSettings();
                }
            });
        }
    }
}
