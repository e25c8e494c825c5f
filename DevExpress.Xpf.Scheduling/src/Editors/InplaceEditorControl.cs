/*
 * Base control for editing an appointment view model in place. The view model arrives as Content
 * and is mirrored into the read-only EditorViewModel property, whose IsActive flag drives
 * visibility and focus. Enter commits and Escape rolls back. Losing keyboard focus while active
 * also commits, unless focus moved into a context menu or bar popup anchored inside this editor.
 * Commit and rollback both finish through CloseEditor, which runs CloseCommand and clears
 * EditorViewModel, and that unsubscribes and collapses the control.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Bars.Native;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Scheduling.Editors {
	public abstract class InplaceEditorControl : ContentControl {
		#region Properties
		public static readonly DependencyProperty EditorViewModelProperty;
		/// <summary>
		/// The private key means only OnContentChanged and ClearEditorViewModel can set the
		/// property.
		/// </summary>
		private static readonly DependencyPropertyKey EditorViewModelPropertyKey;
		public AppointmentInplaceEditorViewModel EditorViewModel {
			get { return (AppointmentInplaceEditorViewModel)GetValue(EditorViewModelProperty); }
			private set { SetValue(EditorViewModelPropertyKey, value); }
		}
		/// <summary>
		/// Name the template's TextEdit must carry for FocusAndSelectAll to find it.
		/// </summary>
		public const string EditorName = "PART_Editor";
		#endregion
		#region InplaceEditor attached property
		/// <summary>
		/// The value is inherited down the tree, so any element inside the template can reach its
		/// enclosing editor.
		/// </summary>
		public static readonly DependencyProperty InplaceEditorProperty = DependencyProperty.RegisterAttached("InplaceEditor", typeof(InplaceEditorControl), typeof(InplaceEditorControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));
		public static InplaceEditorControl GetInplaceEditor(DependencyObject obj) {
			return (InplaceEditorControl)obj.GetValue(InplaceEditorProperty);
		}
		public static void SetInplaceEditor(DependencyObject obj, InplaceEditorControl value) {
			obj.SetValue(InplaceEditorProperty, value);
		}
		#endregion
		static InplaceEditorControl() {
			var dProp = DependencyPropertyRegistrator<InplaceEditorControl>.New();
			// The control starts collapsed; it becomes visible only when OnEditorViewModelChanged
			// or the IsActiveChanged handler sees an active view model.
			dProp.OverrideDefaultStyleKey()
				.OverrideMetadata(UIElement.VisibilityProperty, Visibility.Collapsed)
				.RegisterReadOnly(owner => owner.EditorViewModel, out EditorViewModelPropertyKey, out EditorViewModelProperty, null, (o, value, newValue) => o.OnEditorViewModelChanged(value, newValue));
		}
		protected InplaceEditorControl() {
			Loaded += OnLoaded;
			// Setting the attached property on itself starts the inherited value that descendants
			// read.
			SetInplaceEditor(this, this);
		}
		protected override void OnContentChanged(object oldContent, object newContent) {
			base.OnContentChanged(oldContent, newContent);
			// Content of any other type yields null, which collapses the editor.
			EditorViewModel = newContent as AppointmentInplaceEditorViewModel;
		}
		protected override void OnKeyDown(KeyEventArgs e) {
			base.OnKeyDown(e);
			// Both keys are marked handled so ancestors do not react to them as well.
			switch(e.Key) {
				case Key.Enter:
					CommitChanges();
					e.Handled = true;
					break;
				case Key.Escape:
					RollbackChanges();
					e.Handled = true;
					break;
			}
		}
		/// <summary>
		/// The command runs while EditorViewModel is still set, and only then does CloseEditor null
		/// it; the reverse order would make the call a no-op.
		/// </summary>
		protected virtual void CommitChanges() {
			if(EditorViewModel == null) return;
			EditorViewModel.CommitCommand.Execute(null);
			CloseEditor();
		}
		protected virtual void RollbackChanges() {
			if(EditorViewModel == null) return;
			EditorViewModel.RollbackCommand.Execute(null);
			CloseEditor();
		}
		protected virtual void CloseEditor() {
			if(EditorViewModel == null) return;
			EditorViewModel.CloseCommand.Execute(null);
			ClearEditorViewModel();
		}
		/// <summary>
		/// Set when focus moves into a popup anchored inside this editor and reset by a queued
		/// dispatcher call, so a focus-within change that arrives in between does not commit.
		/// </summary>
		bool hasContextMenu;
		protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e) {
			base.OnPreviewLostKeyboardFocus(e);
			UIElement newFocus = GetPlacementFromNewFocus(e.NewFocus);
			// A popup counts only if its placement target has this editor as its
			// InplaceEditorControl parent, as found by TreeHelper.
			if(newFocus != null && TreeHelper.GetParent<InplaceEditorControl>(newFocus) == this) {
				hasContextMenu = true;
				if(hasContextMenu)
					Dispatcher.BeginInvoke((Action)(() => hasContextMenu = false));
			}
		}
		protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e) {
			base.OnIsKeyboardFocusWithinChanged(e);
			// With no view model or an inactive one, focus changes are ignored, so a hidden editor
			// never commits.
			if(EditorViewModel == null || !EditorViewModel.IsActive)
				return;
			// Commits when keyboard focus leaves the subtree, except during the popup window
			// flagged above.
			if(!(bool)e.NewValue && !hasContextMenu)
				CommitChanges();
		}
		/// <summary>
		/// Maps the element gaining focus to the element its popup is anchored to: the
		/// PlacementTarget of a ContextMenu or of a bar popup; anything else yields null.
		/// </summary>
		UIElement GetPlacementFromNewFocus(IInputElement newFocus) {
			if(newFocus == null)
				return null;
			if(newFocus is ContextMenu)
				return ((ContextMenu)newFocus).PlacementTarget;
			BarPopupBase popup = BarManagerHelper.GetPopup(newFocus as DependencyObject);
			if(popup != null)
				return popup.PlacementTarget;
			return null;
		}
		void OnLoaded(object sender, RoutedEventArgs e) {
			// Loaded runs once the template is in the visual tree, which is the first point where
			// PART_Editor can be found.
			FocusAndSelectAll();
		}
		void FocusAndSelectAll() {
			TextEdit textEdit = LayoutTreeHelper.GetVisualChildren(this).OfType<TextEdit>().FirstOrDefault(x => x.Name == EditorName);
			if(textEdit == null)
				return;
			textEdit.Focus();
			// Puts the caret after the last character, e.g. at index 5 for the text "Lunch".
			textEdit.CaretIndex = textEdit.Text.Length;
		}
		void OnEditorViewModelChanged(AppointmentInplaceEditorViewModel oldValue, AppointmentInplaceEditorViewModel newValue) {
			// Unsubscribing stops a replaced view model from toggling this control.
			if(oldValue != null)
				oldValue.IsActiveChanged -= OnEditorViewModelIsActiveChanged;
			if(newValue != null) {
				newValue.IsActiveChanged += OnEditorViewModelIsActiveChanged;
				// An already active view model raises no IsActiveChanged for its current state, so
				// it is shown and focused here.
				if(newValue.IsActive) {
					Visibility = Visibility.Visible;
					FocusAndSelectAll();
				}
			}
			else
				Visibility = Visibility.Collapsed;
		}
		void OnEditorViewModelIsActiveChanged(object sender, ValueChangedEventArgs<bool> e) {
			// The control is visible exactly while IsActive is true, and it refocuses each time it
			// becomes active.
			Visibility = e.NewValue ? Visibility.Visible : Visibility.Collapsed;
			if(Visibility == Visibility.Visible)
				FocusAndSelectAll();
		}
		void ClearEditorViewModel() {
			// Nulling the property goes through OnEditorViewModelChanged, which unsubscribes and
			// collapses the control.
			EditorViewModel = null;
		}
	}
}
