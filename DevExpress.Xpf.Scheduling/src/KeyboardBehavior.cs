/*
 * Turns keyboard and text input on a SchedulerControl into actions through a dictionary that maps
 * key-plus-modifier gestures to handlers, each returning whether the key was consumed.
 * RegisterKeys fills that table according to the active view: agenda, list, or any other scheduler
 * view. UpdateKeys clears and refills it, which matters after the view changes because the
 * handlers capture the view they were built for. OnKeyDown looks up the pressed key with the
 * current Keyboard.Modifiers and marks the event handled with the handler's result. OnTextInput
 * opens an inplace editor seeded with a typed printable character. Both methods step aside while
 * an inplace editor is open.
 */
namespace DevExpress.Xpf.Scheduling {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Controls;
	using System.Windows.Input;
	using DevExpress.Xpf.Editors;
	using DevExpress.Xpf.Grid;
	using DevExpress.Xpf.Scheduling.Input;
	using DevExpress.Xpf.Scheduling.Internal;
	using DevExpress.Xpf.Scheduling.VisualData;
	using DevExpress.XtraScheduler.Internal;
	#region KeyboardBehavior
	internal class KeyboardBehavior {
		readonly SchedulerControl scheduler;
		readonly SchedulerKeyboardInputHandler keyboardHandler;
		/// <summary>
		/// Keys are KeyGestureHash values of a key plus modifiers. Dictionary.Add throws on a
		/// duplicate, so each gesture can be registered once per build of the table, and UpdateKeys
		/// clears the table before registering again.
		/// </summary>
		readonly Dictionary<KeyGestureHash, Func<bool>> registeredCommandGestures;
		public KeyboardBehavior(SchedulerControl scheduler) {
			this.scheduler = scheduler;
			this.keyboardHandler = new SchedulerKeyboardInputHandler();
			this.registeredCommandGestures = new Dictionary<KeyGestureHash, Func<bool>>();
			// With no active view the table stays empty and every key goes unhandled until
			// UpdateKeys is called.
			if (scheduler.ActiveView != null)
				RegisterKeys();
		}
		/// <summary>
		/// Set only in agenda view, to the element that received the last key press.
		/// </summary>
		internal System.Windows.UIElement CachedVisibleSource { get; set; }
		public virtual void OnKeyDown(KeyEventArgs e) {
			// While an inplace editor is open, keys belong to the editor and no gesture runs.
			if (scheduler.InplaceEditorController.InplaceEditorViewModel != null)
				return;
			if (scheduler.ActiveView is ListView) {
				// In list view, keys pressed inside a TextBox are left to that box, so typing and
				// caret movement are not taken as gestures.
				if (e.OriginalSource is TextBox)
					return;
				// The event is handled only when a handler exists and reports success, so
				// unregistered keys keep routing.
				e.Handled = HandleKey(e.Key);
				return;
			}
			if (scheduler.ActiveView is AgendaView) {
				CachedVisibleSource = e.OriginalSource as System.Windows.UIElement;
				e.Handled = HandleKey(e.Key);
				return;
			}
			e.Handled = HandleKey(e.Key);
		}
		public void OnTextInput(TextCompositionEventArgs e) {
			// Typing starts a new appointment only when no editor is open and no appointment is
			// selected.
			if (scheduler.InplaceEditorController.InplaceEditorViewModel != null || scheduler.SelectedAppointments.Count != 0)
				return;
			// Exactly one non-control character qualifies. A control character such as backspace,
			// or a multi-character composition, is ignored.
			if (e.Text == null || e.Text.Length != 1 || char.IsControl(e.Text[0]))
				return;
			if (scheduler.ActiveViewType == ViewType.AgendaView || scheduler.ActiveViewType == ViewType.ListView)
				return;
			// ShowInplaceEditor may return null. The event is still marked handled, so the
			// character goes no further.
			var editorViewModel = scheduler.ShowInplaceEditor();
			if (editorViewModel != null)
				editorViewModel.Subject = e.Text;
			e.Handled = true;
		}
		void RegisterKeys() {
			if (scheduler.ActiveView == null)
				return;
			// The context-menu key is registered for every view type.
			RegisterCommandGesture(Key.Apps, () => scheduler.ActiveView.SetContextMenuPlacementTarget());
			var view = scheduler.ActiveView;
			if (view is AgendaView) {
				RegisterCommandGesture(Key.Tab, () => SelectPrevNextAppointment(true));
				RegisterCommandGesture(Key.Tab, ModifierKeys.Shift, () => SelectPrevNextAppointment(false));
				RegisterCommandGesture(Key.Tab, ModifierKeys.Control, () => MoveFocusToNextControl(false));
				RegisterCommandGesture(
					Key.Tab, ModifierKeys.Control | ModifierKeys.Shift, () => MoveFocusToNextControl(true));
				RegisterCommandGesture(Key.Return, () => ShowAgendaAppointmentWindows());
				// Delete uses the command overload, so the key counts as handled only if the
				// delete command exists and can execute.
				RegisterCommandGesture(Key.Delete, (SchedulerCommands commands) => commands.DeleteAppointmentsCommand);
			}
			else if (view is ListView) {
				RegisterCommandGesture(Key.Return, () => ShowListAppointmentWindows());
				RegisterCommandGesture(Key.Delete, () => DeleteListAppointments());
			}
			else {
				// Any view that is not agenda or list is taken to be a SchedulerViewBase, and this
				// cast throws otherwise.
				var schedulerView = (SchedulerViewBase)view;
				RegisterCommandGesture(Key.Tab, () => SelectPrevNextAppointment(true));
				RegisterCommandGesture(Key.Tab, ModifierKeys.Shift, () => SelectPrevNextAppointment(false));
				RegisterCommandGesture(Key.Tab, ModifierKeys.Control, () => MoveFocusToNextControl(false));
				RegisterCommandGesture(Key.Tab, ModifierKeys.Control | ModifierKeys.Shift, () => MoveFocusToNextControl(true));
				RegisterCommandGesture(Key.Delete, (SchedulerCommands commands) => commands.DeleteAppointmentsCommand);
				RegisterCommandGesture(Key.Return, () => ShowAppointmentWindowsOrInplaceCellEditor());
				RegisterCommandGesture(Key.F2, () => ShowAppointmentInplaceEditorForSelectedAppointment());
				// Arrow, page, Home and End keys move the cell selection. The Shift variants below
				// call the same actions with true as the extra argument.
				RegisterCommandGesture(Key.Left, () => schedulerView.MoveSelection(SelectionAction.Left));
				RegisterCommandGesture(Key.Right, () => schedulerView.MoveSelection(SelectionAction.Right));
				RegisterCommandGesture(Key.Up, () => schedulerView.MoveSelection(SelectionAction.Up));
				RegisterCommandGesture(Key.Down, () => schedulerView.MoveSelection(SelectionAction.Down));
				RegisterCommandGesture(Key.Next, () => schedulerView.MoveSelection(SelectionAction.PageDown));
				RegisterCommandGesture(Key.Prior, () => schedulerView.MoveSelection(SelectionAction.PageUp));
				RegisterCommandGesture(Key.Home, () => schedulerView.MoveSelection(SelectionAction.Home));
				RegisterCommandGesture(Key.End, () => schedulerView.MoveSelection(SelectionAction.End));
				RegisterCommandGesture(Key.Left, ModifierKeys.Shift, () => schedulerView.MoveSelection(SelectionAction.Left, true));
				RegisterCommandGesture(Key.Right, ModifierKeys.Shift, () => schedulerView.MoveSelection(SelectionAction.Right, true));
				RegisterCommandGesture(Key.Up, ModifierKeys.Shift, () => schedulerView.MoveSelection(SelectionAction.Up, true));
				RegisterCommandGesture(Key.Down, ModifierKeys.Shift, () => schedulerView.MoveSelection(SelectionAction.Down, true));
				RegisterCommandGesture(Key.Next, ModifierKeys.Shift, () => schedulerView.MoveSelection(SelectionAction.PageDown, true));
				RegisterCommandGesture(Key.Prior, ModifierKeys.Shift, () => schedulerView.MoveSelection(SelectionAction.PageUp, true));
				RegisterCommandGesture(Key.Home, ModifierKeys.Shift, () => schedulerView.MoveSelection(SelectionAction.Home, true));
				RegisterCommandGesture(Key.End, ModifierKeys.Shift, () => schedulerView.MoveSelection(SelectionAction.End, true));
			}
		}
		/// <summary>
		/// Runs the delete command only when the list's grid control exists. The action overload
		/// reports the key as handled even when nothing is deleted.
		/// </summary>
		void DeleteListAppointments() {
			var gridControl = ((ListViewVisualData)scheduler.ActiveView.VisualData).TryGetGridControl();
			if (gridControl == null)
				return;
			var deleteCommand = scheduler.Commands.DeleteAppointmentsCommand;
			if (deleteCommand != null && deleteCommand.CanExecute(null))
				deleteCommand.Execute(null);
		}
		/// <summary>
		/// Cycles through AppointmentItems: it picks the item after or before the first selected
		/// appointment, selects only that one, and asks the view to make it visible.
		/// </summary>
		void SelectPrevNextAppointment(bool isNextIndex) {
			var items = scheduler.AppointmentItems;
			if (items.Count == 0)
				return;
			var item = items[FindIndex(items, scheduler.SelectedAppointments, isNextIndex)];
			scheduler.AppointmentSelectionController.SelectSingleAppointment(item);
			scheduler.ActiveView.MakeAppointmentVisible(item);
		}
		/// <summary>
		/// No selection gives 0. With 5 items, a selection at index 4 going forward gives 5 % 5 =
		/// 0, and one at index 0 going back gives -1, reset to 4. A selected appointment missing
		/// from the list gives the first item going forward and the last going back.
		/// </summary>
		int FindIndex(IList<AppointmentItem> items, IList<AppointmentItem> selectedItems, bool isNextIndex) {
			if (selectedItems.Count <= 0)
				return 0;
			int pos = items.FindIndex(x => x == selectedItems[0]);
			if (pos < 0)
				return isNextIndex ? 0 : items.Count - 1;
			pos = pos + (isNextIndex ? 1 : -1);
			if (pos < 0)
				pos = items.Count - 1;
			return pos % items.Count;
		}
		/// <summary>
		/// Enter does nothing while the grid has an active cell editor, so the editor keeps Enter
		/// for itself.
		/// </summary>
		void ShowListAppointmentWindows() {
			var gridControl = ((ListViewVisualData)scheduler.ActiveView.VisualData).TryGetGridControl();
			if (gridControl == null || gridControl.View.ActiveEditor != null)
				return;
			var selectedAppointments = scheduler.SelectedAppointments;
			int count = selectedAppointments.Count;
			var performer = scheduler.WindowsBehavior;
			for (int i = 0; i < count; ++i)
				performer.ShowAppointmentWindow(selectedAppointments[i]);
		}
		void ShowAgendaAppointmentWindows() {
			var selectedAppointments = scheduler.SelectedAppointments;
			int count = selectedAppointments.Count;
			var performer = scheduler.WindowsBehavior;
			for (int i = 0; i < count; ++i)
				performer.ShowAppointmentWindow(selectedAppointments[i]);
		}
		/// <summary>
		/// Enter opens a window for each selected appointment. With no selection, the inplace
		/// editor opens on the cell if exactly one container holds a single selected cell, and on a
		/// new appointment otherwise.
		/// </summary>
		void ShowAppointmentWindowsOrInplaceCellEditor() {
			var selectedAppointments = scheduler.SelectedAppointments;
			int count = selectedAppointments.Count;
			if (count > 0) {
				var performer = scheduler.WindowsBehavior;
				for (int i = 0; i < count; ++i) 
					performer.ShowAppointmentWindow(selectedAppointments[i]);
				return;
			}
			var visualData = scheduler.ActiveView.VisualData as ViewVisualData;
			if (visualData == null)
				return;
			var cells = visualData.TryGetSelectedContainers();
			if (cells == null)
				return;
			// IsSingle holds only when the sequence has exactly one element. Several containers,
			// or one without a single selected cell, fall through to a new appointment.
			if (DevExpress.Mvvm.Native.LinqExtensions.IsSingle(cells)) {
				var cell = cells.First().GetSingleSelectedCell();
				if (cell != null) {
					scheduler.InplaceEditorController.ShowOnCell(cell);
					return;
				}
			}
			scheduler.InplaceEditorController.ShowOnNewAppointment();
		}
		void ShowAppointmentInplaceEditorForSelectedAppointment() {
			var selectedAppointments = scheduler.SelectedAppointments;
			// F2 acts only when exactly one appointment is selected. Zero or several selections
			// leave the key reported as handled, with nothing happening.
			if (selectedAppointments.Count == 1)
				scheduler.InplaceEditorController.ShowOnExistingAppointment(selectedAppointments[0]);
		}
		void MoveFocusToNextControl(bool reverse) {
			MoveFocusHelper.MoveFocus(scheduler, reverse);
		}
		/// <summary>
		/// The action overloads wrap the action so that the gesture always reports handled.
		/// </summary>
		void RegisterCommandGesture(Key key, System.Action action) {
			registeredCommandGestures.Add(new KeyGestureHash(key), () => { action(); return true; });
		}
		void RegisterCommandGesture(Key key, ModifierKeys modifierKeys, System.Action action) {
			registeredCommandGestures.Add(new KeyGestureHash(key, modifierKeys), () => { action(); return true; });
		}
		/// <summary>
		/// The command is fetched from scheduler.Commands each time the key is pressed, not when it
		/// is registered. A null command or one that cannot execute returns false, so the key stays
		/// unhandled.
		/// </summary>
		void RegisterCommandGesture(Key key, Func<SchedulerCommands, ICommand> obtainCommandHandler) {
			registeredCommandGestures.Add(new KeyGestureHash(key), () => {
				var command = obtainCommandHandler(scheduler.Commands);
				if (command == null || !command.CanExecute(null))
					return false;
				command.Execute(null);
				return true;
			});
		}
		bool HandleKey(Key keyData) {
			var keyHandler = GetKeyHandler(keyData);
			return (keyHandler != null) && keyHandler();
		}
		Func<bool> GetKeyHandler(Key key) {
			// The lookup uses the modifiers held right now, so Shift+Tab matches only the Shift
			// registration. A combination such as Alt+Left has no entry, and HandleKey treats the
			// null handler as unhandled.
			return registeredCommandGestures.Get(new KeyGestureHash(key, Keyboard.Modifiers));
		}
		internal void UpdateKeys() {
			registeredCommandGestures.Clear();
			RegisterKeys();
		}
	}
	#endregion
}
