using System;
using System.Windows.Forms;

namespace SYVIRIO.UserControls.Dialogs
{
    /// <summary>
    /// Turns visual styles on for the dialogs shown while the scope is open. Windows Forms keeps
    /// the setting for the process, so disposing leaves it as it is.
    /// </summary>
    public sealed class EnableThemingInScope : IDisposable
    {
        public EnableThemingInScope()
        {
            if (!Application.RenderWithVisualStyles)
            {
                Application.EnableVisualStyles();
            }
        }

        public void Dispose()
        {
        }
    }
}
