/*
 * A WPF templated control that wraps an inner ComboBox named "comboBox" and exposes MaxLength,
 * MruSource and Text as dependency properties. OnApplyTemplate finds that part and hooks two of
 * its events. SelectionChanged is re-raised as ComboBoxSelectionChanged, and Loaded copies
 * MaxLength onto the combo's editable text box. SaveMru appends non-blank entries to the bound MRU
 * collection.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace SYVIRIO.Views
{
	public sealed class MruComboBox : Control
	{
		private ComboBox _comboBox;

		[Description("Maximum length of the text in the MruComboBox.")]
        [DefaultValue(int.MaxValue)]
        public int MaxLength
        {
			get { return (int)GetValue(MaxLengthProperty); }
			set { SetValue(MaxLengthProperty, value); }
		}

		/// <summary>
		/// The value reaches the text box only in OnComboLoaded, so it must be set before the inner
		/// combo loads to take effect.
		/// </summary>
		public static readonly DependencyProperty MaxLengthProperty =
                                    DependencyProperty.Register("MaxLength", typeof(int), typeof(MruComboBox), 
                                    new UIPropertyMetadata(int.MaxValue));

        public ObservableMruCollection<string> MruSource
        {
            get { return (ObservableMruCollection<string>)GetValue(MruSourceProperty); }
            set { SetValue(MruSourceProperty, value); }
        }

        public static readonly DependencyProperty MruSourceProperty =
                                        DependencyProperty.Register("MruSource", typeof(ObservableMruCollection<string>), typeof(MruComboBox));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly DependencyProperty TextProperty =
                                        DependencyProperty.Register("Text", typeof(string), typeof(MruComboBox));

        public event EventHandler ComboBoxSelectionChanged;

		static MruComboBox()
		{
			// Makes the control take its template from a style keyed by MruComboBox rather than
			// Control.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(MruComboBox), new FrameworkPropertyMetadata(typeof(MruComboBox)));
		}

		public MruComboBox()
		{
			// The wrapper takes no focus or tab stop, leaving keyboard focus to the inner combo.
			Focusable = false;
			IsTabStop = false;
		}

        public string ComboText
        {
            // Reads the inner combo, so it works only after OnApplyTemplate has found the part.
            get { return _comboBox.Text; }
        }

        public void SaveMru(string lastSearch)
        {
            // Nothing is added when no collection is bound or the text is null, empty or
            // whitespace.
            if (MruSource != null && !string.IsNullOrWhiteSpace(lastSearch))
                this.MruSource.Add(lastSearch);
        }

        public override void OnApplyTemplate()
		{
			var part = GetTemplateChild("comboBox");
			if (part != null)
			{
				_comboBox = part as ComboBox;
                _comboBox.SelectionChanged += OnSelectionChanged;
                _comboBox.Loaded += OnComboLoaded;
			}
			base.OnApplyTemplate();
		}

		private void OnComboLoaded(object sender, RoutedEventArgs e)
		{
			var combo = sender as ComboBox;
			// PART_EditableTextBox is the editable text box of the standard ComboBox template,
			// looked up once the combo has loaded; it is null for a non-editable template.
			var textBox = combo?.Template.FindName("PART_EditableTextBox", combo) as TextBox;
			if (textBox != null) textBox.MaxLength = MaxLength;
		}

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The sender passed on is the inner combo, not this control.
            ComboBoxSelectionChanged?.Invoke(sender, e);
        }
	}
}
