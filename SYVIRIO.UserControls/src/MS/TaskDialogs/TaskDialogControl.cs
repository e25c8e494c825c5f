using SYVIRIO.UserControls.MS.Common;

namespace SYVIRIO.UserControls.MS.TaskDialogs
{
    /// <summary>
    /// Represents a base class for task dialog controls.
    /// </summary>
    /// <seealso cref="TaskDialogButtonBase"/>
    /// <seealso cref="TaskDialogHyperlink"/>
    public abstract class TaskDialogControl : DialogControl
    {
        /// <summary>
        /// Forwards to DialogControl's parameterless constructor; the named overload passes its
        /// name through unchanged, null included.
        /// </summary>
        protected TaskDialogControl()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskDialogControl"/> class
        /// with the specified unique name.
        /// </summary>
        /// <param name="name">
        /// A task dialog unique name, or <see langword="null"/> reference (<see langword="Nothing"/>
        /// in Visual Basic) to configure the task dialog automatically after creation.
        /// </param>
        protected TaskDialogControl(string name) : base(name)
        {

        }
    }
}
