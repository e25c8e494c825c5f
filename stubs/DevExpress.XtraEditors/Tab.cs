// Stand-in for DevExpress.XtraTab and DevExpress.XtraSplashScreen (DevExpress WinForms): the tab control
// on TabControl, and an overlay that covers a control while it is busy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace DevExpress.XtraTab
{
    public class PageAppearance
    {
        public AppearanceObject Header { get; } = new AppearanceObject();
        public AppearanceObject HeaderActive { get; } = new AppearanceObject();
        public AppearanceObject PageClient { get; } = new AppearanceObject();
    }

    /// <summary>A tab page standing on TabPage; PageVisible hides it by taking it out of its control.</summary>
    public class XtraTabPage : TabPage
    {
        private bool _pageVisible = true;
        private XtraTabControl _hiddenFrom;

        public PageAppearance Appearance { get; } = new PageAppearance();
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public bool PageEnabled { get => Enabled; set => Enabled = value; }
        public string Tooltip { get; set; }
        public int MaxTabPageWidth { get; set; }

        /// <summary>
        /// DevExpress only hides the page's header and keeps the page in TabPages. Here a hidden
        /// page is removed from its control, so Count and page indexes shift while it is hidden,
        /// and it returns at the end rather than at its old index. A page hidden before it is
        /// placed in an XtraTabControl is still shown once added.
        /// </summary>
        public bool PageVisible
        {
            get => _pageVisible;
            set
            {
                if (_pageVisible == value) return;
                _pageVisible = value;
                if (!value && Parent is XtraTabControl owner)
                {
                    _hiddenFrom = owner;
                    owner.TabPages.Remove(this);
                }
                else if (value && _hiddenFrom != null)
                {
                    _hiddenFrom.TabPages.Add(this);
                    _hiddenFrom = null;
                }
            }
        }
    }

    /// <summary>The pages of a tab control, kept in the TabControl's own page collection.</summary>
    public class XtraTabPageCollection : IEnumerable<XtraTabPage>
    {
        private readonly TabControl.TabPageCollection _pages;
        internal XtraTabPageCollection(TabControl.TabPageCollection pages) { _pages = pages; }
        public int Count => _pages.Count;
        public XtraTabPage this[int index] => (XtraTabPage)_pages[index];
        public void Add(XtraTabPage page) => _pages.Add(page);
        public void AddRange(XtraTabPage[] pages) => _pages.AddRange(pages);
        public void Insert(int index, XtraTabPage page) => _pages.Insert(index, page);
        public void Remove(XtraTabPage page) => _pages.Remove(page);
        public void RemoveAt(int index) => _pages.RemoveAt(index);
        public void Clear() => _pages.Clear();
        public bool Contains(XtraTabPage page) => _pages.Contains(page);
        public int IndexOf(XtraTabPage page) => _pages.IndexOf(page);
        public IEnumerator<XtraTabPage> GetEnumerator() => _pages.OfType<XtraTabPage>().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page) { PrevPage = prevPage; Page = page; }
        public XtraTabPage PrevPage { get; }
        public XtraTabPage Page { get; }
    }

    public class TabPageCancelEventArgs : CancelEventArgs
    {
        public TabPageCancelEventArgs(XtraTabPage page, int pageIndex, bool cancel) : base(cancel) { Page = page; PageIndex = pageIndex; }
        public XtraTabPage Page { get; }
        public int PageIndex { get; }
    }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);
    public delegate void TabPageCancelEventHandler(object sender, TabPageCancelEventArgs e);

    /// <summary>A tab control standing on TabControl.</summary>
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        private XtraTabPage _previous;

        public XtraTabControl() { TabPages = new XtraTabPageCollection(base.TabPages); }

        public new XtraTabPageCollection TabPages { get; }

        public PageAppearance AppearancePage { get; } = new PageAppearance();
        public DefaultBoolean ShowHeaderFocus { get; set; }
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();
        public XtraTabPage SelectedTabPage { get => SelectedTab as XtraTabPage; set => SelectedTab = value; }
        public int SelectedTabPageIndex { get => SelectedIndex; set => SelectedIndex = value; }
        public event TabPageChangedEventHandler SelectedPageChanged;
        public event TabPageCancelEventHandler SelectedPageChanging;
        public new event TabPageCancelEventHandler Deselecting;
        public int MaxTabPageWidth { get; set; }

        public void BeginInit() { }
        public void EndInit() { _previous = SelectedTabPage; }

        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            base.OnSelecting(e);
            var args = new TabPageCancelEventArgs(e.TabPage as XtraTabPage, e.TabPageIndex, e.Cancel);
            SelectedPageChanging?.Invoke(this, args);
            e.Cancel = args.Cancel;
        }

        protected override void OnDeselecting(TabControlCancelEventArgs e)
        {
            base.OnDeselecting(e);
            var args = new TabPageCancelEventArgs(e.TabPage as XtraTabPage, e.TabPageIndex, e.Cancel);
            Deselecting?.Invoke(this, args);
            e.Cancel = args.Cancel;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            XtraTabPage page = SelectedTabPage;
            SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(_previous, page));
            _previous = page;
        }
    }
}

namespace DevExpress.XtraSplashScreen
{
    public class OverlayWindowOptions
    {
        public OverlayWindowOptions() { }
        /// <summary>
        /// Only backColor is kept from these arguments. Opacity, fadeIn, fadeOut and useDirectX are
        /// dropped, so Opacity stays 0.5, unlike DevExpress, which applies each one given.
        /// </summary>
        public OverlayWindowOptions(bool? useDirectX = null, bool? fadeIn = null, bool? fadeOut = null, Color? backColor = null, double? opacity = null) { BackColor = backColor ?? Color.Gray; }
        public Color BackColor { get; set; } = Color.Gray;
        public double Opacity { get; set; } = 0.5;
    }

    public interface IOverlaySplashScreenHandle : IDisposable
    {
        void Close();
    }

    /// <summary>Covers a control with a "busy" panel and disables it until the handle is closed.</summary>
    public static class SplashScreenManager
    {
        public static IOverlaySplashScreenHandle ShowOverlayForm(Control owner) => ShowOverlayForm(owner, new OverlayWindowOptions());

        public static IOverlaySplashScreenHandle ShowOverlayForm(Control owner, OverlayWindowOptions options) => new OverlayHandle(owner, options);

        public static void CloseOverlayForm(IOverlaySplashScreenHandle handle) => handle?.Close();

        private sealed class OverlayHandle : IOverlaySplashScreenHandle
        {
            private readonly Control _owner;
            private Cursor _cursor;

            /// <summary>
            /// This only swaps in the wait cursor and does not read the options. The owner stays
            /// enabled and nothing is drawn over it, whereas DevExpress shows a translucent overlay
            /// window with a loading indicator above the control.
            /// </summary>
            internal OverlayHandle(Control owner, OverlayWindowOptions options)
            {
                _owner = owner;
                _cursor = owner.Cursor;
                owner.Cursor = Cursors.WaitCursor;
                owner.UseWaitCursor = true;
            }

            public void Close()
            {
                if (_cursor == null) return;
                _owner.UseWaitCursor = false;
                _owner.Cursor = _cursor;
                _cursor = null;
            }

            public void Dispose() => Close();
        }
    }
}
