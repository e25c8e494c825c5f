/*
 * Code-behind for a WPF control that lists the saved smart filters in a combo box and lets the
 * user create, edit, delete and select them. A SmartFiltersController holds the loaded filters;
 * LoadSmartFiltersCombo rebuilds the sorted combo items from it after every load or dialog save
 * and picks the selection. Selection changes go through OnSmartFilterChanged, which stores the
 * chosen filter in CurrentSmartFilter and then tells whichever host view is set (MainViewControl,
 * else WsusViewControl) to refresh. That view then calls PerformSmartFilterQuery to filter its
 * rows. The handler only runs after StartSmartFilterChangedEvents has been called.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.DatabaseSchema;
using SYVIRIO.Controllers.Licensing;
using SYVIRIO.Controllers.SmartFilter;
using SYVIRIO.Forms.SmartFilter;
using SYVIRIO.UserControls;
using SYVIRIO.UserControls.Dialogs;
using SYVIRIO.Views.Converters;
using MessageBox = System.Windows.MessageBox;
using SYVIRIO.Views.Properties;
using ColumnDescriptor = SYVIRIO.Forms.ColumnDescriptor;
using DevExpress.Xpf.Grid;

namespace SYVIRIO.Views
{
	#pragma warning disable WPF0011
	internal sealed partial class SmartFilterControl
	{
		/// <summary>
		/// Grid whose column descriptors are handed to the filter builder when a plain
		/// (non-composite) filter is created or edited; the change callback does nothing.
		/// </summary>
		public static readonly DependencyProperty CurrentGridControlProperty =
			DependencyProperty.Register(nameof(CurrentGridControl),
										typeof(GridControl), typeof(SmartFilterControl), new PropertyMetadata(null, (o, e) => { }));

		/// <summary>
		/// When this is set, new filters are made as View types and change notices go to it; when
		/// it is null, WsusViewControl is used instead and must be set.
		/// </summary>
		internal static readonly DependencyProperty MainViewControlProperty =
			DependencyProperty.Register(nameof(MainViewControl), typeof(MainViewControl), typeof(SmartFilterControl));

		internal static readonly DependencyProperty WsusViewControlProperty =
			DependencyProperty.Register(nameof(WsusViewControl), typeof(WsusViewControl), typeof(SmartFilterControl));

		/// <summary>
		/// Backing list for the combo box, rebuilt in place by LoadSmartFiltersCombo; each item's
		/// Index matches its position, so it can be used directly as SelectedIndex.
		/// </summary>
		private readonly ObservableCollection<FilterComboItem> _filterComboItems = new ObservableCollection<FilterComboItem>();

		[SuppressMessage("Usage", "VSTHRD110:Observe result of async calls", Justification = "<Pending>")]
		[SuppressMessage("Maintainability", "AV1735:Avoid the Async suffix on const/readonly fields and variables", Justification = "<Pending>")]
		private SmartFiltersController _smartFiltersController = new SmartFiltersController(GroupTypes.ViewFilter | GroupTypes.ViewComposite);

		/// <summary>
		/// Filter that PerformSmartFilterQuery runs; set by OnSmartFilterChanged, or by
		/// LoadSmartFiltersCombo when it falls back to the initial filter.
		/// </summary>
		internal SmartFilterGroup CurrentSmartFilter;
		private  bool    _previouslyLoaded;
		private  GroupTypes   _smartFilterGroupTypes;

		public SmartFilterControl()
		{
			InitializeComponent();
		}

		public static ImageSource CompositeImage
		{
			get { return SvgImages.Composite.CreateImageSource(); }
		}

		[System.ComponentModel.Category("Quamenia Properties")]
		internal GridControl CurrentGridControl
		{
			get { return (GridControl)GetValue(CurrentGridControlProperty); }
			set { SetValue(CurrentGridControlProperty, value); }
		}

		public static ImageSource DeleteDisabledImage
		{
			get { return SvgImages.DeleteGray.CreateImageSource(); }
		}

		public static ImageSource DeleteImage
		{
			get { return SvgImages.Delete.CreateImageSource(); }
		}

		public static ImageSource EditImage
		{
			get { return SvgImages.Revise.CreateImageSource(); }
		}

		internal MainViewControl MainViewControl
		{
			get { return (MainViewControl)GetValue(MainViewControlProperty); }
			set { SetValue(MainViewControlProperty, value); }
		}

		public static ImageSource NewImage
		{
			get { return SvgImages.Add.CreateImageSource(); }
		}

		/// <summary>
		/// Null when the combo has no selection (SelectedIndex is -1).
		/// </summary>
		private SmartFilterGroup SelectedFilter
		{
			get { return CmbFilters.SelectedIndex >= 0 ? ((FilterComboItem)CmbFilters.SelectedItem).Filter : null; }
		}

		internal SmartFiltersController SmartFiltersController
		{
			get { return _smartFiltersController; }
		}

		internal WsusViewControl WsusViewControl
		{
			get { return (WsusViewControl)GetValue(WsusViewControlProperty); }
			set { SetValue(WsusViewControlProperty, value); }
		}

		[SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "<Pending>")]
		[SuppressMessage("Maintainability", "AV1210:Catch a specific exception instead of Exception, SystemException or ApplicationException", Justification = "<Pending>")]
		[SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1001:Commas should be spaced correctly", Justification = "<Pending>")]
		[SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1012:Opening brace should be spaced correctly", Justification = "<Pending>")]
		[SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1008:OpeningParenthesisMustBeSpacedCorrectly", Justification = "<Pending>")]
		[SuppressMessage("csharpsquid", "S2486:Generic exceptions should not be ignored", Justification = "<Pending>")]
		[SuppressMessage("Major Code Smell", "S2486:Generic exceptions should not be ignored", Justification = "<Pending>")]
		[SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:Fields should be private", Justification = "<Pending>")]
		[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "<Pending>")]
		[SuppressMessage("Usage", "VSTHRD110:Observe result of async calls", Justification = "<Pending>")]
		internal void CreateCompositeFilter(GroupTypes groupType)
		{
			// The dialog is modal; the combo is rebuilt only if the user saved something, and then
			// it selects the dialog's CurrentFilter. The form is disposed when the using block
			// ends.
			using (var compositeFilterForm = new CompositeBuilder(SmartFiltersController, groupType))
			{
				compositeFilterForm.ShowDialog();

				if (compositeFilterForm.FiltersChanged)
				{
					LoadSmartFiltersCombo(compositeFilterForm.CurrentFilter);
				}
			}
		}

		[SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "<Pending>")]
		[SuppressMessage("Maintainability", "AV1210:Catch a specific exception instead of Exception, SystemException or ApplicationException", Justification = "<Pending>")]
		[SuppressMessage("Usage", "VSTHRD110:Observe result of async calls", Justification = "<Pending>")]
		internal void CreateSmartFilter(GroupTypes groupType, IReadOnlyList<ColumnDescriptor> columns)
		{
			// Same flow as CreateCompositeFilter, but for a plain filter built from the given grid
			// columns.
			using (var smartFilterForm = new FilterBuilder(SmartFiltersController, groupType, columns))
			{
				smartFilterForm.ShowDialog();

				if (smartFilterForm.FiltersChanged)
				{
					LoadSmartFiltersCombo(smartFilterForm.CurrentFilter);
				}
			}
		}

		[SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "<Pending>")]
		[SuppressMessage("Maintainability", "AV1210:Catch a specific exception instead of Exception, SystemException or ApplicationException", Justification = "<Pending>")]
		[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "<Pending>")]
		[SuppressMessage("Usage", "VSTHRD110:Observe result of async calls", Justification = "<Pending>")]
		internal void EditCompositeFilter(SmartFilterGroup filter, GroupTypes groupType)
		{
			// Opens the composite builder on an existing filter; the combo is reloaded and
			// reselected only when the dialog reports a change.
			using (var smartFilterForm = new CompositeBuilder(filter, SmartFiltersController, groupType))
			{
				smartFilterForm.ShowDialog();

				if (smartFilterForm.FiltersChanged)
				{
					LoadSmartFiltersCombo(smartFilterForm.CurrentFilter);
				}
			}
		}

		[SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "<Pending>")]
		[SuppressMessage("Maintainability", "AV1210:Catch a specific exception instead of Exception, SystemException or ApplicationException", Justification = "<Pending>")]
		[SuppressMessage("Maintainability", "AV1510:Method is not asynchronous", Justification = "<Pending>")]
		[SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1001:Commas should be spaced correctly", Justification = "<Pending>")]
		[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "<Pending>")]
		[SuppressMessage("Usage", "VSTHRD110:Observe result of async calls", Justification = "<Pending>")]
		internal void EditSmartFilter(SmartFilterGroup filter, GroupTypes groupType, IReadOnlyList<ColumnDescriptor> columns)
		{
			// Opens the plain filter builder on an existing filter with the grid's columns and
			// reloads the combo only on change.
			using (var smartFilterForm = new FilterBuilder(filter, SmartFiltersController, groupType, columns))
			{
				smartFilterForm.ShowDialog();

				if (smartFilterForm.FiltersChanged)
				{
					LoadSmartFiltersCombo(smartFilterForm.CurrentFilter);
				}
			}
		}

		[SuppressMessage("Design", "VSTHRD101:Avoid unsupported async delegates", Justification = "<Pending>")]
		[SuppressMessage("Design", "VSTHRD110:Observe result of async calls", Justification = "<Pending>")]
		internal void MakeFilterCurrent(string filterName)
		{
			// Names unknown to the controller are ignored without touching the combo.
			if (SmartFiltersController.FindFilterByName(filterName) == null)
			{
				return;
			}

			Dispatcher.Invoke(() =>
			{
				// Matches on the item label with exact, case-sensitive equality; a miss leaves the
				// selection unchanged.
				int? indexOfFilter = _filterComboItems.FirstOrDefault(item => item.Label == filterName)?.Index;

				if (indexOfFilter != null)
				{
					// Setting SelectedIndex to the value it already has raises no
					// SelectionChanged, so the handler is called directly to reapply the filter.
					if (CmbFilters.SelectedIndex == indexOfFilter)
					{
						OnSmartFilterChanged(null, null);
					}
					else
					{
						CmbFilters.SelectedIndex = indexOfFilter.Value;
					}
				}
			});
		}

		[SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "<Pending>")]
		[SuppressMessage("Maintainability", "AV1210:Catch a specific exception instead of Exception, SystemException or ApplicationException", Justification = "<Pending>")]
		[SuppressMessage("VerifyAlignment", "DW9003:Ensure Alignment", Justification = "<Pending>")]
		[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "<Pending>")]
		internal IReadOnlyList<T> PerformSmartFilterQuery<T>(GroupTypes groupTypes, IReadOnlyList<T> list) where T : class, IKeyedType<Guid>
		{
			// With no current filter the result is empty, not the unfiltered list.
			if (CurrentSmartFilter == null)
			{
				return Array.Empty<T>();
			}

			try
			{
				// When the current filter's group type equals the groupTypes argument, it runs as
				// a composite and gets the full filter list so it can resolve the nested filters
				// it names. Any other type runs as a single filter.
				return CurrentSmartFilter.FilterGroupTypes == groupTypes ?
						   SmartFilterQuery.ExecuteCompositeFilter(list, CurrentSmartFilter, SmartFiltersController.SmartFilters) :
						   SmartFilterQuery.ExecuteSingleFilter(list, CurrentSmartFilter);
			}
			catch (SmartFilterException e)
			{
				// A SmartFilterException is shown to the user on the UI thread and the query
				// returns an empty list instead of throwing.
				UiServices.InvokeIfRequired(this, _ => TaskDialog.ShowOkError(e.Message));
			}
			return Array.Empty<T>();
		}

		internal void RefreshComboBox(SmartFilterGroup filter = null)
		{
			LoadSmartFiltersCombo(filter);
		}

		internal Task ReloadControllerAsync(GroupTypes groupTypes, CancellationToken cancellationToken)
		{
			// The controller is rebuilt only when the group types differ; otherwise the existing
			// one reloads its filters. Either way the returned task is the load itself.
			if (_smartFiltersController.GroupTypes != groupTypes)
			{
				_smartFiltersController = new SmartFiltersController(groupTypes);
			}
			return _smartFiltersController.LoadFiltersAsync(cancellationToken);
		}

		[SuppressMessage("Design", "VSTHRD101:Avoid unsupported async delegates", Justification = "<Pending>")]
		internal void ShowTrialButton(bool visible)
		{
			if (visible)
			{
				// Both branches marshal to BtnTrial's thread, so this can be called from a
				// background thread.
				UiServices.InvokeIfRequired(BtnTrial, control => control.Visibility = Visibility.Visible);
				return;
			}
			UiServices.InvokeIfRequired(BtnTrial, control =>
			{
				// Hiding also clears the button text, so showing it again later leaves it with
				// empty content unless something sets it.
				control.Content    = string.Empty;
				control.Visibility = Visibility.Collapsed;
			});
		}

		/// <summary>
		/// the events are stopped while the filter panel is building
		/// </summary>
		internal void StartSmartFilterChangedEvents()
		{
			if (CmbFilters != null)
			{
				// Each call adds another subscription, so this should run once, after the combo
				// has been filled. The direct call that follows applies the selection made while
				// events were off.
				CmbFilters.SelectionChanged += OnSmartFilterChanged;
			}

			OnSmartFilterChanged(null, null);
		}

		internal void UpdateTrialButton()
		{
			ShowTrialButton(!Licensing.IsLicensed);
		}

		private static bool CompositeRulesContainName(SmartFilterGroup compositeFilter, SmartFilterGroup filter)
		{
			// Compares the nested name to the filter name ignoring case under the current culture,
			// so a rule naming "pending" matches a filter named "Pending".
			return compositeFilter.Rules.Any(filterRule => string.Equals(filterRule.NestedFilterName, filter.Name, StringComparison.CurrentCultureIgnoreCase));
		}

		[SuppressMessage("Performance", "AV1561:Chained invocation", Justification = "<Pending>")]
		private IReadOnlyList<SmartFilterGroup> CompositesReferencingFilter(SmartFilterGroup filter)
		{
			// Any filter carrying the ViewFilter flag is checked against View composites; every
			// other filter is checked against Wsus composites.
			var compositeFilterType = filter.FilterGroupTypes.HasFlag(GroupTypes.ViewFilter) ? GroupTypes.ViewComposite : GroupTypes.WsusComposite;

			return SmartFiltersController.SmartFilters.Where(item => item.FilterGroupTypes == compositeFilterType && CompositeRulesContainName(item, filter))
										 .ToArray();
		}

		[SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "<Pending>")]
		[SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1001:Commas should be spaced correctly", Justification = "<Pending>")]
		[SuppressMessage("Maintainability", "AV1210:Catch a specific exception instead of Exception, SystemException or ApplicationException", Justification = "<Pending>")]
		[SuppressMessage("Maintainability", "AV1755:Add the Async suffix to an asynchronous method name", Justification = "<Pending>")]
		[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:Parameter names should begin with lower-case letter", Justification = "<Pending>")]
		private async void DeleteFilterAsync(object sender, RoutedEventArgs e)
		{
			// Async void event handler: exceptions from the awaited steps are caught below,
			// because none may escape.
			var filter = SelectedFilter;

			if (filter == null)
			{
				return;
			}

			var cancellationToken = CancellationToken.None;

			try
			{
				// Checks run in this order and each one stops the delete: the filter is used by a
				// schedule, the filter is nested in a composite, or the user cancels the
				// confirmation.
				if (await FilterIsScheduledFilterAsync(filter, cancellationToken).ConfigureAwait(true))
				{
					return;
				}

				if (FilterIsUsedInComposites(filter))
				{
					return;
				}

				if (ShowMessageDeleteSmartFilter(filter))
				{
					// ConfigureAwait(true) keeps the continuations on the UI thread, where the
					// dialogs and the combo are touched.
					await DeleteSmartFilterAsync(filter, cancellationToken).ConfigureAwait(true);
				}
			}
			catch (Exception ex)
			{
				// Any failure is logged and shown as an error dialog; the combo is left as it was.
				Logging.WriteLog(ex);
				TaskDialog.ShowOkError(ex.Message);
			}
		}

		[SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1001:Commas should be spaced correctly", Justification = "<Pending>")]
		[SuppressMessage("Maintainability", "AV1532:Loop statement contains nested jump statements other than continue", Justification = "<Pending>")]
		[SuppressMessage("Maintainability", "AV1500:Member or local function contains too many statements", Justification = "<Pending>")]
		[SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1002:Semicolons should be spaced correctly", Justification = "<Pending>")]
		[SuppressMessage("Usage", "VSTHRD110:Observe result of async calls", Justification = "<Pending>")]
		private void EditFilter(object sender, RoutedEventArgs e)
		{
			if (CmbFilters.SelectedIndex < 0)
			{
				return;
			}

			var filter = ((FilterComboItem)CmbFilters.SelectedItem).Filter;

			// Only the exact ViewFilter and WsusFilter types open the column-based builder; every
			// other type, including combined flags, is edited as a composite.
			if (filter.FilterGroupTypes == GroupTypes.ViewFilter || filter.FilterGroupTypes == GroupTypes.WsusFilter)
			{
				var columns = CurrentGridControl.GetColumnDescriptors();
				EditSmartFilter(filter, filter.FilterGroupTypes, columns);
			}
			else
			{
				EditCompositeFilter(filter, filter.FilterGroupTypes);
			}
		}

		private bool FilterIsUsedInComposites(SmartFilterGroup filter)
		{
			// Shows the list of blocking composites to the user as a side effect before returning
			// true.
			var composites = CompositesReferencingFilter(filter);

			if (composites.Count > 0)
			{
				ShowMessageFilterCannotBeDeleted(filter.Name, composites);
				return true;
			}
			return false;
		}
		[SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "<Pending>")]
		[SuppressMessage("Maintainability", "AV1210:Catch a specific exception instead of Exception, SystemException or ApplicationException", Justification = "<Pending>")]
		[SuppressMessage("Major Bug", "S3168:\"async\" methods should not return \"void\"", Justification = "<Pending>")]
		[SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1008:OpeningParenthesisMustBeSpacedCorrectly", Justification = "<Pending>")]
		[SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1001:Commas should be spaced correctly", Justification = "<Pending>")]
		private async Task LoadSmartFiltersAsync(CancellationToken cancellationToken)
		{
			try
			{
				// Reloads for the group types stored in _smartFilterGroupTypes. A VersionException
				// is logged and shown as a warning, and the combo is not rebuilt.
				await ReloadControllerAsync(_smartFilterGroupTypes, cancellationToken).ConfigureAwait(true);
			}
			catch (VersionException e)
			{
				Logging.WriteLog(e);
				TaskDialog.ShowOkWarning(Properties.Resources.ErrorTitle, e.Message);
				return;
			}

			LoadSmartFiltersCombo(null);
		}

		[SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "<Pending>")]
		[SuppressMessage("Maintainability", "AV1210:Catch a specific exception instead of Exception, SystemException or ApplicationException", Justification = "<Pending>")]
		[SuppressMessage("VerifyAlignment", "DW9003:Ensure Alignment", Justification = "<Pending>")]
		[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1649:File name should match first type name", Justification = "<Pending>")]
		private void LoadSmartFiltersCombo(SmartFilterGroup currentFilter)
		{
			UiServices.InvokeIfRequired(CmbFilters, comboBox =>
			{
				// ItemsSource is detached before the shared collection is cleared and refilled, so
				// the combo is not bound to it while it changes.
				comboBox.ItemsSource = null;
				int currentFilterIndex = -1;

				_filterComboItems.Clear();
				var index = 0;
				// Items are ordered by name with LogicalStringComparer, and the index written into
				// each item is its position in that order.
				foreach (var filter in SmartFiltersController.SmartFilters.OrderBy(group => group.Name, LogicalStringComparer.Default)
															 .ToArray())
				{
					_filterComboItems.Add(new FilterComboItem(filter, index));

					// The requested filter is found by name ignoring case (ordinal); if several
					// names differ only in case, the last one wins.
					if (currentFilter != null && string.Equals(currentFilter.Name, filter.Name, StringComparison.OrdinalIgnoreCase))
					{
						currentFilterIndex = index;
					}

					index ++;
				}

				// With no filters the combo stays unbound and nothing is selected.
				if (_filterComboItems.Count == 0)
				{
					return;
				}

				// If no filter was requested or it wasn't found, the first filter flagged as
				// initial is selected, and failing that the first item in the list.
				if (currentFilterIndex == -1)
				{
					CurrentSmartFilter = SmartFiltersController.SmartFilters.FirstOrDefault(filter => filter.IsInitialFilter);

					if (CurrentSmartFilter != null)
					{
						currentFilterIndex = _filterComboItems.First(item => item.Label == CurrentSmartFilter.Name).Index;
					}

					if (currentFilterIndex == -1)
					{
						Logging.WriteLog(Properties.Resources.Error_1, "No Standard smart filter.");

						if (_filterComboItems.Count > 0)
						{
							currentFilterIndex = 0;
						}
					}
				}

				// Setting SelectedIndex raises SelectionChanged once events are on, which is how
				// CurrentSmartFilter gets set for a requested filter.
				comboBox.ItemsSource = _filterComboItems;
				comboBox.SelectedIndex = currentFilterIndex;
			});
		}

		private void NewComposite(GroupTypes groupType)
		{
			CreateCompositeFilter(groupType);
		}

		[SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1002:Semicolons should be spaced correctly", Justification = "<Pending>")]
		private void NewFilter(GroupTypes groupType)
		{
			var columns = CurrentGridControl.GetColumnDescriptors();
			CreateSmartFilter(groupType, columns);
		}

		private void OnBtnTrial(object sender, RoutedEventArgs e)
		{
			SYVIRIO.Controllers.Licensing.ConsoleController.StartLicenseActivation();
		}

		private void OnNewComposite(object sender, RoutedEventArgs e)
		{
			// The host view chooses the filter family: a View composite when MainViewControl is
			// set, otherwise a Wsus composite.
			var groupType = MainViewControl != null ? GroupTypes.ViewComposite : GroupTypes.WsusComposite;
			NewComposite(groupType);
		}

		private void OnNewFilter(object sender, RoutedEventArgs e)
		{
			// Same host check as OnNewComposite, for plain filters.
			var groupType = MainViewControl != null ? GroupTypes.ViewFilter : GroupTypes.WsusFilter;
			NewFilter(groupType);
		}

		[SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "<Pending>")]
		[SuppressMessage("VerifyAlignment", "DW9003:Ensure Alignment", Justification = "<Pending>")]
		private void OnSmartFilterChanged(object sender, SelectionChangedEventArgs e)
		{
			var combo = CmbFilters;
			// Does nothing when the combo is missing or has no selected item.
			if (combo?.SelectedItem != null)
			{
				// Invoke runs synchronously, so CurrentSmartFilter is already updated when the
				// host view is notified below.
				Dispatcher?.Invoke(() =>
				{
					var filter = ((FilterComboItem)combo.SelectedItem).Filter;

					// Delete is enabled only for non-Standard filters; IsEnabled is written only
					// when it disagrees. A Standard filter with the button enabled turns it off,
					// and a custom filter with it disabled turns it on.
					if (BtnDeleteFilter.IsEnabled == (filter.FilterCategory == FilterCategory.Standard))
					{
						BtnDeleteFilter.IsEnabled = !(filter.FilterCategory == FilterCategory.Standard);
					}
					CurrentSmartFilter = filter;
				}, System.Windows.Threading.DispatcherPriority.Render);

				if (MainViewControl != null)
				{
					MainViewControl.OnSmartFilterChanged();
				}
				else
				{
					// Reached when MainViewControl is null, so WsusViewControl must be set in that
					// case.
					WsusViewControl.OnSmartFilterChanged();
				}
			}
		}

		private void OnSmartFilterDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// A double-click reapplies the selected filter even when the selection did not change.
			OnSmartFilterChanged(sender, null);
		}

		[SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "<Pending>")]
		[SuppressMessage("Maintainability", "AV1210:Catch a specific exception instead of Exception, SystemException or ApplicationException", Justification = "<Pending>")]
		[SuppressMessage("VerifyAlignment", "DW9003:Ensure Alignment", Justification = "<Pending>")]
		private static bool ShowMessageDeleteSmartFilter(SmartFilterGroup filter)
		{
			// True only when the user clicks OK; cancel or closing the dialog keeps the filter.
			return TaskDialog.ShowOkCancelQuestion(Properties.Resources.ConfirmationTitle, string.Format(Properties.Resources.ConfirmDeleteSmartFilter_1, filter.Name), string.Empty)
				   == TaskDialogButtons.Ok.Id;
		}

		[SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1001:Commas should be spaced correctly", Justification = "<Pending>")]
		private static void ShowMessageFilterCannotBeDeleted(string filterName, IReadOnlyCollection<SmartFilterGroup> filtersContaining)
		{
			// The message is the formatted heading, a blank line, then one composite name per
			// line.
			var messageBuilder = new StringBuilder(string.Format(Properties.Resources.FilterNestedCannotBeDeleted_1, filterName));
			messageBuilder.AppendLine().AppendLine();
			foreach (var filter in filtersContaining)
			{
				messageBuilder.AppendLine(filter.Name);
			}

			TaskDialog.ShowOkError(messageBuilder.ToString());
		}
	}
}
#pragma warning restore WPF0011
