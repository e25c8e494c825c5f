/*
 * Shows a template's name and description for editing, along with who last changed it.
 * EditTemplate loads a template into the text boxes and stores the loaded values as a baseline.
 * IsDirty compares the current box text with that baseline, and the name and description
 * properties read and write the boxes directly.
 */
using System;
using System.Globalization;

using MELRERO.Core;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.UpdateTemplate;

namespace SYVIRIO.Forms
{
	public sealed partial class TemplateDetails : UserControls.STControls.STUserControl
	{
		#region Fields

		/// <summary>
		/// Baselines stay empty until EditTemplate runs, so a fresh control turns dirty once any
		/// text is typed.
		/// </summary>
		private string _originalDescription = string.Empty;
		private string _originalName = string.Empty;

		#endregion

		#region Constructors

		public TemplateDetails()
		{
			InitializeComponent();
			// Blanks the label until a template is loaded.
			lblLastModified.Text = string.Empty;
		}

		#endregion

		#region Properties
   
		public bool HasName
		{
			get { return !String.IsNullOrEmpty(TemplateName); }
		}

		public bool IsNameValid() => HasName;

		public bool IsDirty
		{
			get
			{
				// Ordinal comparison, so a case-only edit such as "Report" to "report" counts as
				// dirty.
				return !string.Equals(_originalName, TemplateName, StringComparison.Ordinal) ||
					   !string.Equals(_originalDescription, TemplateDescription, StringComparison.Ordinal);
			}
		}

		public static string LastModifiedByMachine
		{
			get { return PropertiesController.FullyQualifiedMachineName; }
		}

		public static string LastModifiedByUser
		{
			get { return PropertiesController.FullCurrentUserName; }
		}

		public string TemplateDescription
		{
			get { return txtDescription.Text; }
			set { txtDescription.Text = value; }
		}

		public string TemplateName
		{
			get { return txtName.Text; }
			set { txtName.Text = value; }
		}

		#endregion

		#region Public Methods

		public void EditTemplate(UpdateTemplate template)
		{
			Argument.NotNull(template, "template");

			_originalName = template.TemplateName;
			txtName.Text = template.TemplateName;
			_originalDescription = template.TemplateDescription;
			txtDescription.Text = template.TemplateDescription;
			// The stored timestamp is converted to local time before formatting.
			lblLastModified.Text = string.Format(CultureInfo.CurrentCulture, Forms.Properties.Resources.LastModified_3, template.LastModifiedByUser, template.LastModifiedByMachine, template.LastModifiedAt.ToLocalTime());
		}

		#endregion
	}
}
