/*
 * A WPF search bar that lets the user trigger a quick search and keeps a list of recent searches
 * in application settings. The start button is enabled only while the entered text differs,
 * ignoring case, from the last committed search. Button clicks, Enter and the clear button all go
 * through the same check before QuickSearch is raised. ContainerName chooses which of two stored
 * lists is used: setting it loads that list, and each UpdateMruList call writes it back.
 */
namespace SYVIRIO.Views
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using MELRERO.Core;

    using SYVIRIO.Views.Properties;

    public partial class SearchBar
    {
        public static readonly DependencyProperty ContainerNameProperty =
            DependencyProperty.Register("ContainerName", typeof(string), typeof(SearchBar));

        private string _originalText;

        private ObservableMruCollection<string> _recentSearchCollection;

        private string _searchText;

        public SearchBar()
        {
            this.InitializeComponent();
            // Binding paths in the XAML resolve against this control's own properties, such as
            // SearchText.
            this.DataContext = this;

            // The recent list is loaded whenever ContainerName gets a new value, not in the
            // constructor.
            DependencyPropertyDescriptor.FromProperty(ContainerNameProperty, typeof(SearchBar)).AddValueChanged(this, this.OnContainerNameChanged);
        }

        public event EventHandler QuickSearch;

        public string ComboText => this.searchBox.ComboText;

        public string ContainerName
        {
            get
            {
                return (string)this.GetValue(ContainerNameProperty);
            }

            set
            {
                this.SetValue(ContainerNameProperty, value);
            }
        }

        /// <summary>
        /// Created on first access and compares entries with a case-insensitive ordinal comparer.
        /// </summary>
        public ObservableMruCollection<string> RecentSearchCollection => this._recentSearchCollection ?? (this._recentSearchCollection = new ObservableMruCollection<string>(11, StringComparer.OrdinalIgnoreCase));

        public string SearchText
        {
            get
            {
                return this._searchText;
            }

            set
            {
                this._searchText = value;
                // The button's state is recomputed on every assignment through this setter.
                this.btnStartSearch.IsEnabled = this.TextChanged;
            }
        }

        /// <summary>
        /// Example: after UpdateMruList("abc"), typing "ABC" gives false, so the button stays
        /// disabled. A null search text never equals an empty original text, so that case counts as
        /// changed.
        /// </summary>
        private bool TextChanged => string.Compare(this._searchText, this._originalText, StringComparison.CurrentCultureIgnoreCase) != 0;

        public void UpdateMruList(string lastSearch)
        {
            // Both texts get the same value, so TextChanged is false until the user edits the text
            // again.
            this._originalText = lastSearch;

            this.SearchText = lastSearch;

            this.searchBox.SaveMru(lastSearch);
            this.searchBox.Text = lastSearch;

            this.SaveRecentSearchList();
        }

        private void BtnClearSearchClick(object sender, RoutedEventArgs e)
        {
            this.SearchText = string.Empty;
            this.searchBox.Text = string.Empty;

            // QuickSearch is raised only if the last committed search was not already empty.
            this.BtnStartSearchClick(null, null);
        }

        private void BtnStartSearchClick(object sender, RoutedEventArgs e)
        {
            if (this.TextChanged)
            {
                this.OnQuickSearch();
            }
        }

        private void ComboBoxSelectionChanged(object sender, EventArgs e)
        {
            // This writes the field directly, so the start button's enabled state is not
            // recomputed here.
            this._searchText = ((ComboBox)sender).SelectedItem as string;
        }

        private void OnContainerNameChanged(object sender, EventArgs e)
        {
            this.RestoreRecentSearchList();
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                this.BtnStartSearchClick(null, null);
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The text fields are reset on load, and the button is disabled until the user types
            // something.
            this._searchText = string.Empty;

            this._originalText = string.Empty;

            this.btnStartSearch.IsEnabled = false;
        }

        private void OnQuickSearch()
        {
            this.QuickSearch.Raise(this, EventArgs.Empty);
        }

        private void RestoreRecentSearchList()
        {
            // "Main" selects the main list; any other name, including null, uses the published
            // list.
            var items = this.ContainerName == "Main" ? Settings.Default.RecentSearchListMain : Settings.Default.RecentSearchListPublished;

            if (items == null)
            {
                items = new StringCollection();
            }

            // The stored list is added from its last entry to its first.
            for (var i = items.Count - 1; i >= 0; i--)
            {
                this.RecentSearchCollection.Add(items[i]);
            }
        }

        private void SaveRecentSearchList()
        {
            if (this.ContainerName == "Main")
            {
                if (Settings.Default.RecentSearchListMain == null)
                {
                    Settings.Default.RecentSearchListMain = new StringCollection();
                }

                // The stored list is replaced with the whole current collection, in its current
                // order.
                Settings.Default.RecentSearchListMain.Clear();
                Settings.Default.RecentSearchListMain.AddRange(this.RecentSearchCollection.ToArray());
            }
            else
            {
                if (Settings.Default.RecentSearchListPublished == null)
                {
                    Settings.Default.RecentSearchListPublished = new StringCollection();
                }

                Settings.Default.RecentSearchListPublished.Clear();
                Settings.Default.RecentSearchListPublished.AddRange(this.RecentSearchCollection.ToArray());
            }

            // The change is written to the user settings store.
            Settings.Default.Save();
        }
    }
}
