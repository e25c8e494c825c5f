/*
 * A title bar that collapses and expands one row of a host Grid, the details row, and remembers
 * that row's last expanded pixel height. The host passes the grid to ConfigureNewGrid, which seeds
 * the remembered height at 35% of the grid's height. ShowDetailsPanel hides the row at zero height
 * or shows it again. A click on the title switches between the remembered height and a height
 * equal to this control's own. ThisSplitterMoved, attached to SplitterMoved, treats a drag that
 * leaves the row near its minimum as a collapse and otherwise keeps the dragged height.
 * _detailsExpanded and _savedDetailsHeight are the state all of these share.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using SYVIRIO.Controllers;
using SYVIRIO.UserControls;
using SYVIRIO.Views.Converters;

namespace SYVIRIO.Views
{
    ///  <summary>
    ///  Interaction logic for DetailsTitleControl.xaml
    ///  </summary>
    internal sealed partial class DetailsTitleControl : UserControl
    {
        public DetailsTitleControl()
        {
            InitializeComponent();

            // Binding to itself lets the XAML read this control's own properties, such as Image
            // and TitleText.
            DataContext = this;

            SplitterMoved += ThisSplitterMoved;
            // This call only has an effect if MainOuterGrid is already set; otherwise
            // ShowDetailsPanel returns at once.
            ShowDetailsPanel(true);
        }

        /// <summary>
        /// Index into MainOuterGrid.RowDefinitions of the row this control collapses and expands;
        /// the property metadata makes it 4 unless set.
        /// </summary>
        [System.ComponentModel.Category("Quamenia Properties")]
        public int DetailRow
        {
            get { return (int) GetValue(DetailRowProperty); }
            set { SetValue(DetailRowProperty, value); }
        }

        /// <summary>
        /// Scroller for the details content. DetailsTitleClicked uses it without a null check, so
        /// it must be set before the title can be clicked.
        /// </summary>
        [System.ComponentModel.Category("Quamenia Properties")]
        public ScrollViewer DetailsScrollViewer
        {
            get { return (ScrollViewer) GetValue(DetailsScrollViewerProperty); }
            set { SetValue(DetailsScrollViewerProperty, value); }
        }

        /// <summary>
        /// Always the down arrow, whatever the expand state; the visible icon is switched by
        /// setting XDetailsExpandIcon.Source directly.
        /// </summary>
        public ImageSource Image => _arrowDown;

        [System.ComponentModel.Category("Quamenia Properties")]
        private Grid MainOuterGrid
        {
            get { return (Grid) GetValue(MainOuterGridProperty); }
            set { SetValue(MainOuterGridProperty, value); }
        }

        /// <summary>
        /// The setter also writes XDetailsTitle.Text, but WPF bindings and XAML set the dependency
        /// property without calling this setter, so that extra write only happens when code assigns
        /// TitleText.
        /// </summary>
        public string TitleText
        {
            get { return (string) GetValue(TitleTextProperty); }
            set {
                SetValue(TitleTextProperty, value);
                XDetailsTitle.Text = value;
            }
        }

        /// <summary>
        /// Resets to the expanded state and seeds the saved height from the grid's current
        /// ActualHeight; for example, a 600-pixel grid gives 210 pixels. A grid not yet laid out
        /// has ActualHeight 0, which gives a zero height that ShowDetailsPanel later recomputes.
        /// </summary>
        internal void ConfigureNewGrid(Grid g)
        {
            MainOuterGrid = g;
            _detailsExpanded = true;
            _savedDetailsHeight = new GridLength(MainOuterGrid.ActualHeight * 0.35, GridUnitType.Pixel);
        }

        /// <summary>
        /// Hiding forces the row to zero height. Showing pins MinHeight to this control's height so
        /// the title stays visible and, if expanded, restores the saved height. A collapsed row is
        /// held at title height by that MinHeight alone.
        /// </summary>
        internal void ShowDetailsPanel(bool show)
        {
            try {
                if (MainOuterGrid == null)
                    return;

                if (!show)
                {
                    // The height is saved only while expanded and more than one pixel tall, so
                    // hiding an already collapsed or hidden row cannot overwrite a good saved
                    // height with a tiny one.
                    if (_detailsExpanded && MainOuterGrid.RowDefinitions[DetailRow].ActualHeight > 1)
                        _savedDetailsHeight = CurrentDetailsHeight();

                    // MinHeight is cleared first; otherwise it would keep the row taller than the
                    // zero Height set next.
                    MainOuterGrid.RowDefinitions[DetailRow].MinHeight = 0;
                    MainOuterGrid.RowDefinitions[DetailRow].Height = new GridLength(0);
                    return;
                }
                
                MainOuterGrid.RowDefinitions[DetailRow].MinHeight = ActualHeight;
                if (_detailsExpanded)
                {
                    // A zero saved height, as ConfigureNewGrid gives for an unmeasured grid, is
                    // replaced by 35% of the grid's present height.
                    if (_savedDetailsHeight == GridLengthZero)
                        _savedDetailsHeight = new GridLength(MainOuterGrid.ActualHeight * 0.35, GridUnitType.Pixel);

                    MainOuterGrid.RowDefinitions[DetailRow].Height = _savedDetailsHeight;
                }
                
            }
            catch (Exception ex) {
                // Logged and rethrown, so callers still see the failure.
                Logging.WriteLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Reads the row's rendered height, not its declared Height, so star or auto sizes come
        /// back as a concrete pixel length.
        /// </summary>
        private GridLength CurrentDetailsHeight()
        {
            return new GridLength(MainOuterGrid.RowDefinitions[DetailRow].ActualHeight, GridUnitType.Pixel);
        }

        /// <summary>
        /// Collapsing saves the current height, pins the row to this control's height, shows the up
        /// arrow and resets the details scroller to the top with its bar hidden. Expanding restores
        /// the saved height and the bar. ThisSplitterMoved also calls this with null event args,
        /// which are never read.
        /// </summary>
        private void DetailsTitleClicked(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try {
                if (_detailsExpanded)
                {
                    _savedDetailsHeight = CurrentDetailsHeight();
                    MainOuterGrid.RowDefinitions[DetailRow].MinHeight = ActualHeight;
                    MainOuterGrid.RowDefinitions[DetailRow].Height = new GridLength(ActualHeight, GridUnitType.Pixel);
                    XDetailsExpandIcon.Source = _arrowUp;

                    DetailsScrollViewer.ScrollToVerticalOffset(0);
                    DetailsScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
                }
                else
                {
                    MainOuterGrid.RowDefinitions[DetailRow].Height = _savedDetailsHeight;
                    XDetailsExpandIcon.Source = _arrowDown;
                    DetailsScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                }
                // Forces a layout pass now, so ActualHeight values read right after this call
                // already reflect the new row height.
                MainOuterGrid.UpdateLayout();
                // The flag flips only after the layout change has succeeded; an exception above
                // leaves it unchanged.
                _detailsExpanded = !_detailsExpanded;
            }
            catch (Exception ex) {
                Logging.WriteLog(ex);
                throw;
            }
        }

        private void DetailsTitleMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            XDetailsTitleGrid.DetailsTitleMouseEnter();
        }
        private void DetailsTitleMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            XDetailsTitleGrid.DetailsTitleMouseLeave();
        }

        #region Implementation specifics
        /// <summary>
        /// Compared with _savedDetailsHeight to detect the zero-pixel height that ConfigureNewGrid
        /// produces for an unmeasured grid.
        /// </summary>
        private static readonly GridLength GridLengthZero = new GridLength(0, GridUnitType.Pixel);

        public static readonly DependencyProperty DetailRowProperty = DependencyProperty.Register(
          "DetailRow", typeof(int), typeof(DetailsTitleControl),
          new PropertyMetadata(4));

        public static readonly DependencyProperty DetailsScrollViewerProperty = DependencyProperty.Register(
            "DetailsScrollViewer", typeof(ScrollViewer), typeof(DetailsTitleControl));

        public static readonly DependencyProperty MainOuterGridProperty = DependencyProperty.Register(
          "MainOuterGrid", typeof(Grid), typeof(DetailsTitleControl));

        public static readonly DependencyProperty TitleTextProperty = DependencyProperty.Register(
          "TitleText", typeof(string), typeof(DetailsTitleControl));

        /// <summary>
        /// Invoked by the host when its splitter moves; the constructor attaches ThisSplitterMoved
        /// to it.
        /// </summary>
        internal readonly EventHandler SplitterMoved;

        private readonly ImageSource _arrowDown = SvgImages.ArrowDown.CreateImageSource();
        private readonly ImageSource _arrowUp = SvgImages.ArrowUp.CreateImageSource();
        /// <summary>
        /// True while the row shows at the saved height; false while it is pinned at title height.
        /// </summary>
        private bool _detailsExpanded = true;
        /// <summary>
        /// Height to restore on the next expand or show; it is updated on collapse, on hide and
        /// after splitter drags.
        /// </summary>
        private GridLength _savedDetailsHeight;

        /// <summary>
        /// Example: with MinHeight 30, an expanded row dragged below 45 pixels is collapsed, and
        /// the saved height is put back because the click handler overwrote it with the small
        /// dragged size. Any other drag keeps the new height as saved, and a collapsed row is then
        /// expanded to it.
        /// </summary>
        private void ThisSplitterMoved(object o, EventArgs e)
        {
            if (_detailsExpanded && CurrentDetailsHeight().Value < 1.5 * MainOuterGrid.RowDefinitions[DetailRow].MinHeight)
            {
                GridLength saved = _savedDetailsHeight;
                DetailsTitleClicked(this, null);
                _savedDetailsHeight = saved;
            }
            else
            {
                _savedDetailsHeight = CurrentDetailsHeight();
                if (!_detailsExpanded)
                   DetailsTitleClicked(this, null);
            }
        }
        #endregion
    }
}
