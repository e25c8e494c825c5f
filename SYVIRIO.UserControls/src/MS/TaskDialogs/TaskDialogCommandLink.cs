using System;
using System.Globalization;

namespace SYVIRIO.UserControls.MS.TaskDialogs
{
    /// <summary>
    /// Represents a push button control that also displays secondary follow-up text.
    /// </summary>
    internal sealed class TaskDialogCommandLink : TaskDialogButton
    {
        private readonly string _instruction;

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskDialogCommandLink" /> class
        /// with the specified unique name, text, and follow-up instruction.
        /// </summary>
        /// <param name="name">
        /// A task dialog unique name, or <see langword="null"/> reference (<see langword="Nothing"/>
        /// in Visual Basic) to configure the task dialog automatically after creation.
        /// </param>
        /// <param name="text">
        /// A task dialog button text, or <see langword="null"/> reference (<see langword="Nothing"/>
        /// in Visual Basic) to use initial text.
        /// </param>
        /// <param name="instruction">
        /// A task dialog button follow-up instruction, or <see langword="null"/> reference (<see langword="Nothing"/>
        /// in Visual Basic) to use empty instruction.
        /// </param>
        internal TaskDialogCommandLink(string name, string text, string instruction) : base(name, text)
        {
            // Null is kept as given; ToString treats it as empty.
            _instruction = instruction;
        }

        /// <summary>
        /// Gets the command link follow-up instruction.
        /// </summary>
        internal string Instruction => _instruction;

        /// <summary>
        /// Returns a <see cref="string"/> that represents the current object.
        /// </summary>
        public override string ToString()
        {
            // The line break is added only when both parts are non-empty, so a missing part never
            // leaves a stray newline. For example, "Save" with "Keep changes" gives "Save", a
            // newline, then "Keep changes"; "Save" with a null instruction gives just "Save"; a
            // null Text with "Keep changes" gives just "Keep changes".
            return string.Format(
                CultureInfo.CurrentCulture, 
                "{0}{1}{2}",
                Text ?? string.Empty, 
                (!string.IsNullOrEmpty(Text) && !string.IsNullOrEmpty(_instruction)) ? Environment.NewLine : string.Empty,
                _instruction ?? string.Empty);
        }
    }
}
