/*
 * Stops Ctrl+V from activating an in-place editor in the attached grid view, leaving the key press
 * to the view instead of opening a cell editor.
 */
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using System.Windows.Input;

namespace DevExpress.Xpf.Scheduling.Common
{
	public class ListViewGridClipboardBehavior : Behavior<DataViewBase>
	{
		void OnGridViewGetIsEditorActivationAction(object sender, GetIsEditorActivationActionEventArgs e)
		{
			// Any key-down of V with Control held, whatever other modifiers are down, is vetoed;
			// all other activations pass through.
			if (e.ActivationAction == ActivationAction.KeyDown && 
				e.KeyDownEventArgs.Key == Key.V &&
				(Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control
				)
			{
				e.IsActivationAction = false;
			}
		}

		protected override void OnAttached()
		{
			base.OnAttached();
			AssociatedObject.GetIsEditorActivationAction += OnGridViewGetIsEditorActivationAction;
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();
			AssociatedObject.GetIsEditorActivationAction -= OnGridViewGetIsEditorActivationAction;
		}
	}
}
