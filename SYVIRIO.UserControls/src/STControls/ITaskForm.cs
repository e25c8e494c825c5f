using System.Drawing;

namespace SYVIRIO.UserControls.STControls
{
    /// <summary>
    /// A form that remembers its restore bounds and the help topic F1 opens.
    /// </summary>
    public interface ITaskForm
    {
        Rectangle SelectRestoreBounds();

        void SetHelpId(int index);
    }
}
