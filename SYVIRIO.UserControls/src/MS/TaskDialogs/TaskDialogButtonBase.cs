using System;

namespace SYVIRIO.UserControls.MS.TaskDialogs
{
    /// <summary>
    /// Represents a base class for task dialog buttons.
    /// </summary>
    /// <seealso cref="TaskDialogButton"/>
    /// <seealso cref="TaskDialogRadioButton"/>
    public abstract class TaskDialogButtonBase : TaskDialogControl
    {
        private bool _defaultControl;
        private string _text;

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskDialogButtonBase"/> class.
        /// </summary>
        protected TaskDialogButtonBase()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskDialogButtonBase" /> class
        /// with the specified unique name and text.
        /// </summary>
        /// <param name="name">
        /// A task dialog unique name, or <see langword="null"/> reference (<see langword="Nothing"/>
        /// in Visual Basic) to configure the task dialog automatically after creation.
        /// </param>
        /// <param name="text">
        /// A task dialog button text, or <see langword="null"/> reference (<see langword="Nothing"/>
        /// in Visual Basic) to use initial text.
        /// </param>
        protected TaskDialogButtonBase(string name, string text) : base(name)
        {
            // Stored without validation; null is allowed, and ToString then returns an empty
            // string.
            _text = text;
        }

        /// <summary>
        /// Occurs when a task dialog button is clicked.
        /// </summary>
        public event EventHandler Click;

        /// <summary>
        /// Gets or sets a value indicating whether this button is the default button
        /// in the task dialog.
        /// </summary>
        public bool Default
        {
            get => _defaultControl;
            set
            {
                // The check runs before the field is written, so if it throws, the old value stays
                // in place and no change is applied.
                CheckPropertyChangeAllowed(nameof(Default));

                _defaultControl = value;

                // The change is applied only after the field holds the new value, so it sees the
                // updated state.
                ApplyPropertyChange(nameof(Default));
            }
        }

        /// <summary>
        /// Gets or sets the text that displays in this task dialog button.
        /// </summary>
        public string Text
        {
            get => _text;
            set
            {
                CheckPropertyChangeAllowed(nameof(Text));

                _text = value;

                ApplyPropertyChange(nameof(Text));
            }
        }

        /// <summary>
        /// Returns a <see cref="string"/> that represents the current object.
        /// </summary>
        public override string ToString()
        {
            // Null text maps to an empty string, so ToString never returns null.
            return _text ?? string.Empty;
        }

        /// <summary>
        /// Raises the <see cref="Click"/> event.
        /// </summary>
        internal void OnClick()
        {
            // Click is read once, so with no subscribers, or when the last one is removed
            // concurrently, this does nothing.
            Click?.Invoke(this, EventArgs.Empty);
        }
    }
}
