/*
 * Wraps a DevExpress text editor so code written for a plain text box can use TextChanged,
 * MaxLength and UseSystemPasswordChar, which forward to the editor's EditValueChanged event and
 * Properties. Once ApplyReadOnlyStyle is called, the read-only look is kept across skin changes by
 * reapplying it on each look-and-feel style change.
 */
using System;
using System.ComponentModel;
using DevExpress.XtraEditors;

namespace SYVIRIO.UserControls.STControls
{
	[ToolboxItem(true)]
	public sealed class STTextBox : TextEdit
	{
		private bool _useReadOnly;

		public STTextBox()
		{
			LookAndFeel.StyleChanged += LookAndFeelStyleChanged;
		}

		/// <summary>
		/// Handlers are attached to EditValueChanged, so they run when the edit value changes, not
		/// on the base TextChanged.
		/// </summary>
		public new event EventHandler TextChanged
		{
			add { base.EditValueChanged += value; }
			remove { base.EditValueChanged -= value; }
		}

		public int MaxLength
		{
			get { return Properties.MaxLength; }
			set { Properties.MaxLength = value; }
		}

		public bool UseSystemPasswordChar
		{
			get { return Properties.UseSystemPasswordChar; }
			set { Properties.UseSystemPasswordChar = value; }
		}

		public void ApplyReadOnlyStyle()
		{
			_useReadOnly = true;
			Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			Properties.UseReadOnlyAppearance = true;
			Properties.ReadOnly = true;
		}

		public void SetTextAndFocusAtEnd(string text)
		{
			Focus();
			Text = text;
			// The caret lands after the last character; for "abc", SelectionStart becomes 3.
			SelectionStart = Text.Length;
		}

		private void LookAndFeelStyleChanged(object sender, EventArgs e)
		{
			if (_useReadOnly)
			{
				ApplyReadOnlyStyle();
			}
		}
	}
}
