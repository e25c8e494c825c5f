/*
 * Extension helpers for DevExpress GridControls. They reload a binding list in one batch, check
 * items in bulk, describe bound columns, and persist layout and search history. They also block
 * context menus and keys while the loading panel shows, and count checked rows. Settings and
 * search-history paths are chosen from the grid's DataContext type name, so restore and save read
 * and write the same pair of files for a given view. UpdateCounts gathers row handles through
 * GetDataRowHandles, which descends into collapsed groups through GetDataRowHandlesInGroup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using MELRERO.Core;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.UserControls;
using SYVIRIO.Views.Converters;
using SYVIRIO.Views.Properties;
using ColumnDescriptor = SYVIRIO.Forms.ColumnDescriptor;
using MELRERO.Wsus.Publisher;

namespace SYVIRIO.Views
{
    internal static class DevExpressGridExtensions
    {
        /// <summary>
        /// File names under the per-user application data folder; one pair is used for the main
        /// view and the other pair for every other DataContext.
        /// </summary>
        private const string MainViewSettingsConfigLocation = "MainViewGridControlSettings.xml";
        private const string MainViewSettingsMruLocation = "MainViewGridControlMRU.xml";
        private const string WsusViewSettingsConfigLocation = "WSUSViewGridControlSettings.xml";
        private const string WsusViewSettingsMruLocation = "WSUSViewGridControlMRU.xml";

        /// <summary>
        /// Change notifications stay off while the list is cleared and refilled, so the grid is not
        /// told about each item; RefreshData then reloads the grid once.
        /// </summary>
        public static void SetBindingValues<TKey, TValue>(this GridControl grid,
            ConcurrentFastBindingList<TKey, TValue> bindingList, IReadOnlyCollection<TValue> values)
        {
            Argument.NotNull(grid, nameof(grid));
            Argument.NotNull(bindingList, nameof(bindingList));

            bindingList.RaiseListChangedEvents = false;
            bindingList.Clear();
            bindingList.AddOrUpdate(values);
            bindingList.RaiseListChangedEvents = true;
            grid.RefreshData();
        }

        /// <summary>
        ///     Checks all IChecked items that are in "changeable" state.
        /// </summary>
        /// <typeparam name="T">INPUT</typeparam>
        /// <param name="items">items.</param>
        /// <param name="desiredState">The desired state to create.</param>
        /// <param name="caller">The caller</param>
        internal static void CheckIfChanged<T>(this IEnumerable<T> items, bool desiredState,
            [CallerMemberName] string caller = "") where T : IChecked
        {
            // ToList materialises the sequence before any setter runs, and the setter is called
            // only on items whose value differs. PackageInfo items that are not Publishable are
            // never changed.
            items.ToList().ForEach(item =>
            {
                if (item is PackageInfo {Publishable: false}) return;
                if (item.Checked != desiredState)
                {
                    item.Checked = desiredState;
                }
            });
        }

        /// <summary>
        /// Only columns with a Binding are described. A path such as "RowData.Row.Name" becomes
        /// "Name", and each descriptor gets -1 as its third argument. Any non-critical exception is
        /// logged with the caller's location, and an empty list is returned, because results is
        /// only replaced when the whole query succeeds.
        /// </summary>
        internal static IReadOnlyList<ColumnDescriptor> GetColumnDescriptors(this GridControl gridControl,
            bool visibleOnly = false, [CallerFilePath] string filePath = "Do Not Use",
            [CallerMemberName] string caller = "", [CallerLineNumber] int lineNumber = 99999)
        {
            var results = new List<ColumnDescriptor>();
            try
            {
                results = gridControl.Columns.Where(col =>
                        col.Binding != null && (!visibleOnly || col.Visible))
                    .Select(column =>
                    {
                        var caption = column.ColumnChooserHeaderCaption.ToString();
                        var rawPath = ((System.Windows.Data.Binding) column.Binding).Path.Path;
                        rawPath = rawPath.Replace("RowData.Row.", string.Empty);
                        return new ColumnDescriptor(caption, rawPath, -1);
                    })
                    .ToList();
            }
            catch (Exception ex)
            {
                if (ex.IsCritical())
                    throw;
                Logging.WriteLog(ex, filePath, caller, lineNumber);
            }
            return results;
        }

        /// <summary>
        /// Example: a DataContext whose ToString contains "MainViewControl" maps to
        /// MainViewGridControlMRU.xml in ApplicationData under the company and product folders.
        /// ToString is called directly, so DataContext must not be null.
        /// </summary>
        internal static string GetMruPath(this GridControl ctl)
        {
            var where = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                Branded.CompanyFolderName, Branded.ProductFolderName);

            if (ctl.DataContext.ToString().Contains("MainViewControl"))
                return Path.Combine(where, MainViewSettingsMruLocation);

            return Path.Combine(where, WsusViewSettingsMruLocation);
        }

        /// <summary>
        /// Uses the same DataContext test as GetMruPath, so a view's layout file and MRU file
        /// always come in a matching pair.
        /// </summary>
        internal static string GetSettingsPath(this GridControl ctl)
        {
            var where = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                Branded.CompanyFolderName, Branded.ProductFolderName);

            // Determine file name based on control DataContext
            if (ctl.DataContext.ToString().Contains("MainViewControl"))
                return Path.Combine(where, MainViewSettingsConfigLocation);
            
            return Path.Combine(where, WsusViewSettingsConfigLocation);
        }

        /// <summary>
        /// Returns true after closing any open context menu and marking the event handled if the
        /// grid is loading; the caller can then skip its own menu work. Returns false and changes
        /// nothing otherwise.
        /// </summary>
        internal static bool OnContextMenuOpeningAlreadyLoading(this GridControl gridControl, ContextMenuEventArgs e)
        {
            if (!gridControl.ShowLoadingPanel)
                return false;

            var menu = gridControl.ContextMenu;
            if (menu != null)
                menu.IsOpen = false;
            e.Handled = true;
            return true;
        }

        /// <summary>
        ///     Attempts to handle PreviewKeyDown if the current control focused on
        ///     is a Checkbox or inline editor.
        ///     This logic won't be required if DevEx solves the issue described here:
        ///     https://www.devexpress.com/Support/Center/Question/Details/T333087
        /// </summary>
        /// <typeparam name="T">Checkable type</typeparam>
        /// <param name="gridControl">Grid control.</param>
        /// <param name="currentItem">The current item - if not current, ignore the event.</param>
        /// <param name="e">The key event.</param>
        internal static void OnPreviewKeyDown<T>(this DataControlBase gridControl, T currentItem, KeyEventArgs e)
            where T : IChecked
        {
            // Every key is swallowed while the grid shows its loading panel.
            if (gridControl.ShowLoadingPanel)
            {
                e.Handled = true;
                return;
            }
            // only handle space bar clicks while target is editable item
            if (e.Key != Key.Space)
                return;

            // Acts only when the current item's runtime type is exactly T, not a subtype, and
            // focus is on a CheckBox or one of the two inline editor types.
            Type focusedElementType = Keyboard.FocusedElement.GetType();
            if (currentItem == null || currentItem.GetType() != typeof(T) || focusedElementType != typeof(CheckBox) &&
                focusedElementType != typeof(InplaceBaseEdit) && focusedElementType != typeof(LightweightCellEditor))
                return;

            // Example: for an unchecked current item, desiredState is true from an inline editor
            // but false from a CheckBox.
            var desiredState = !currentItem.Checked;
            // For CheckBox click action is automatically performed - toggle desired state.
            if (focusedElementType == typeof(CheckBox))
                desiredState = !desiredState;

            (gridControl.SelectedItems as IList<T>).CheckIfChanged(desiredState);
        }

        /// <summary>
        /// Does nothing if no layout file exists. Otherwise it restores the layout first and then
        /// the search history. A non-critical failure is logged with a resource message, and the
        /// grid keeps whatever state it had reached.
        /// </summary>
        internal static void RestoreGridControlSettings(this GridControl gridControl)
        {
            var path = gridControl.GetSettingsPath();
            if (!File.Exists(path))
                return;

            try {
                gridControl.RestoreLayoutFromXml(path);
                gridControl.RestoreSearchMru();
            }
            catch (Exception ex) {
                if (ex.IsCritical())
                    throw;
                Logging.WriteLog(Resources.ConfigurationNotRestored);
                Logging.WriteLog(ex);
            }
        }

        /// <summary>
        /// Creates the settings folder on first save. The MRU file is written after the layout, in
        /// the same folder.
        /// </summary>
        internal static void SaveGridControlSettings(this GridControl gridControl)
        {
            try {
                var path = gridControl.GetSettingsPath();
                string directory = Path.GetDirectoryName(path);
                if (!Directory.Exists(directory))
                    Directory.CreateDirectory(directory);
                
                gridControl.SaveLayoutToXml(path);
                gridControl.SaveSearchMru();
            }
            catch (Exception ex) {
                if (ex.IsCritical())
                    throw;
                Logging.WriteLog(Resources.ConfigurationNotSaved);
                Logging.WriteLog(ex);
            }
        }

        /// <summary>
        /// Dispatcher.Invoke lets background threads call this; it blocks the caller until the UI
        /// thread has applied the value.
        /// </summary>
        internal static void ShowLoadingPanel(this GridControl gridControl, bool show) =>
            gridControl.Dispatcher.Invoke(() => { gridControl.ShowLoadingPanel = show; });

        /// <summary>
        /// The overall counts cover allItems; the other two cover the grid's data rows, including
        /// rows hidden in collapsed groups. Example: 100 items with 20 checked, and a filter
        /// showing 30 rows of which 5 are checked, give (5, 30, 20, 100). countEstimate only sets
        /// the list capacity.
        /// </summary>
        internal static (int selected, int selectable, int overallSelected, int overallSelectable) UpdateCounts<T>(
            this GridControl grid, int countEstimate, IEnumerable<T> allItems) where T : IChecked
        {
            var allItemsList = allItems.ToList();
            int overallSelected = allItemsList.Count(i => i.Checked);
            int overallSelectable = allItemsList.Count;
            var handles = GetDataRowHandles(grid, countEstimate);
            int selectable = handles.Count;
            int selected = 0;

            foreach (int rowHandle in handles)
            {
                // Gets rows from DevExpress that have been created in memory (therefore loaded).
                // This will periodically be fewer than the full set of rows when Virtual Rows are in use 
                //  (i.e. when the expected number of rows is pretty high).
                var currentItem = (IChecked) grid.GetRow(rowHandle);
                if (currentItem.Checked)
                    selected++;
            }
            return (selected, selectable, overallSelected, overallSelectable);
        }

        /// <summary>
        /// Expanded group rows are skipped because their children appear as visible rows of their
        /// own. Collapsed groups are opened through GetDataRowHandlesInGroup so their hidden data
        /// rows still count.
        /// </summary>
        private static List<int> GetDataRowHandles(GridControl grid, int countEstimate)
        {
            var result = new List<int>(countEstimate);
            for (int i = 0; i < grid.VisibleRowCount; i++)
            {
                int rowHandle = grid.GetRowHandleByVisibleIndex(i);
                if (grid.IsGroupRowHandle(rowHandle))
                {
                    if (!grid.IsGroupRowExpanded(rowHandle))
                        result.AddRange(GetDataRowHandlesInGroup(grid, rowHandle));
                }
                else
                {
                    result.Add(rowHandle);
                }
            }
            return result;
        }

        /// <summary>
        /// Recurses through nested groups whatever their expansion state, since everything under a
        /// collapsed parent is hidden anyway.
        /// </summary>
        private static List<int> GetDataRowHandlesInGroup(GridControl grid, int groupRowHandle)
        {
            var result = new List<int>();
            for (int i = 0; i < grid.GetChildRowCount(groupRowHandle); i++)
            {
                int rowHandle = grid.GetChildRowHandle(groupRowHandle, i);
                if (grid.IsGroupRowHandle(rowHandle))
                    result.AddRange(GetDataRowHandlesInGroup(grid, rowHandle));
                else
                    result.Add(rowHandle);
            }
            return result;
        }

        /// <summary>
        /// Blank lines are skipped and at most 10 entries are kept. SaveSearchMru writes from the
        /// last index to the first, and this method adds lines in file order.
        /// </summary>
        private static void RestoreSearchMru(this GridControl gridControl)
        {
            if (gridControl.View.SearchControl == null)
                return;

            // DevEx doesn't allow us to omit the MRU from xml parsing
            // Will preemptively clear the MRU first from being init/loaded.
            gridControl.View.SearchControl.MRU.Clear();
            // The length is set before entries are added, so the limit applies while the file is
            // read.
            gridControl.View.SearchControl.MRULength = 10;

            var mruPath = gridControl.GetMruPath();
            if (File.Exists(mruPath))
            {
                using (StreamReader reader = new StreamReader(mruPath))
                {
                    while (reader.Peek() >= 0)
                    {
                        var line = reader.ReadLine();
                        if (!string.IsNullOrWhiteSpace(line))
                            gridControl.View.SearchControl.MRU.Add(line);
                    }
                }
            }
            // Set now to clear editor.
            gridControl.View.SearchControl.SearchText = null;
        }

        /// <summary>
        /// Overwrites the MRU file each time. Does nothing when the view has no search control,
        /// matching the check in RestoreSearchMru.
        /// </summary>
        private static void SaveSearchMru(this GridControl gridControl)
        {
            if (gridControl.View.SearchControl == null)
                return;

            using (StreamWriter outputFile = new StreamWriter(gridControl.GetMruPath()))
            {
                for (int i = gridControl.View.SearchControl.MRU.Count - 1; i >= 0; i--)
                    outputFile.WriteLine(gridControl.View.SearchControl.MRU[i]);
            }
        }
    }
}
