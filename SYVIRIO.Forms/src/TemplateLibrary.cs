/*
 * Refills the bound template list from the lookup, and deletes the template selected in the grid
 * once the user confirms, then reloads. Every await resumes on the UI thread because the list,
 * grid and buttons belong to the form. Both methods share the form's cancellation token.
 */
namespace SYVIRIO.Forms
{
	using System;
	using System.Threading.Tasks;
	using Controllers.UpdateTemplate;
	using DevExpress.XtraGrid.Views.Grid;
	using Properties;
	using UserControls.Dialogs;

	/// <summary>The template library's loading and deleting, which the rest of the class calls.</summary>
	public sealed partial class TemplateLibrary
	{
		private async Task LoadTemplateLibraryAsync()
		{
			await _lookup.LoadTemplatesAndAssociationsAsync(true, _cancellationTokenSource.Token).ConfigureAwait(true);
			// With change events off while clearing and refilling, ResetBindings sends the grid
			// one refresh rather than one notice per template.
			_templates.RaiseListChangedEvents = false;
			_templates.Clear();
			foreach (UpdateTemplate template in _lookup.SelectAllTemplates())
				_templates.Add(template);
			_templates.RaiseListChangedEvents = true;
			_templates.ResetBindings();
			// Editing and deleting wait for a row to be clicked again.
			btnEditTemplate.Enabled = false;
			btnDeleteTemplate.Enabled = false;
		}

		private async void btnDeleteTemplateClickAsync(object sender, EventArgs e)
		{
			if (!(templateGrid.FocusedView is GridView gridView) || gridView.GetSelectedRows().Length == 0)
				return;
			var templateIdColumn = gridView.Columns.ColumnByFieldName(nameof(UpdateTemplate.TemplateId));
			// Only the first selected row is deleted, even when several are selected. The
			// TemplateId cell must hold a Guid for this cast.
			var templateId = (Guid)gridView.GetRowCellValue(gridView.GetSelectedRows()[0], templateIdColumn);
			UpdateTemplate template = _lookup.GetTemplate(templateId);
			if (template == null ||
				TaskDialog.ShowDeleteCancelQuestion(this, Resources.Confirm, template.TemplateName, string.Empty) != ButtonId.Delete)
				return;
			await _lookup.DeleteTemplateAsync(templateId, _cancellationTokenSource.Token).ConfigureAwait(true);
			await LoadTemplateLibraryAsync().ConfigureAwait(true);
		}
	}
}
