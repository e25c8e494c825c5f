/*
 * Base settings page that, when loaded outside the designer, calls a virtual hook so a derived
 * page can restrict its view by license before the base load handling runs.
 */
using System;
using System.Drawing;
using SYVIRIO.UserControls.STControls;
using SYVIRIO.Controllers.Settings;

namespace SYVIRIO.Forms.Settings
{
    /// <summary>
    /// Settings Page base class
    /// </summary>
    public class SettingsPageBase : STUserControl
    {
        #region constructors
        protected SettingsPageBase()
        {
            InitializeComponent();
        }
        #endregion
        #region methods 
        protected override void OnLoad(EventArgs e)
        {
            if (!IsActuallyDesignMode())
            {
                RestrictViewByLicense();
            }

            // Called after the restriction hook, so Load handlers, including a derived page's own,
            // see the restricted view.
            base.OnLoad(e);
        }

        /// <summary>
        /// Does nothing by default; only called from OnLoad, and only outside design mode.
        /// </summary>
        protected virtual void RestrictViewByLicense() {}
        #endregion
        #region window designer code snippets
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // SettingsPageBase
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            Name = "SettingsPageBase";
            Size = new Size(470, 266);
            ResumeLayout(false);
        }
        #endregion
    }
}
