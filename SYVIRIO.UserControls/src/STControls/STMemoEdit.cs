/*
 * Memo editor with a critical style, a read-only style and an automatic vertical scrollbar. Each
 * Apply method records which style is active, so the look-and-feel StyleChanged handler can
 * re-apply it after a style change. The handler is detached in Dispose. Each text change
 * re-measures the text and shows the vertical scrollbar only when the content is taller than the
 * control.
 */
using DevExpress.Skins;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ViewInfo;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Drawing;

namespace SYVIRIO.UserControls.STControls
{
  [ToolboxItem(true)]
  public sealed class STMemoEdit : MemoEdit
  {
    #region   Fields
    /// <summary>
    /// At most one of these flags is set, by the last Apply call. When both are false, no style is
    /// re-applied.
    /// </summary>
    private bool _useReadOnly;
    private bool _useWarningColor;
    #endregion Fields

    #region   Constructors
    public STMemoEdit() : base()
    {
      LookAndFeel.StyleChanged += LookAndFeelStyleChanged;
    }
    #endregion Constructors

    #region   Methods
    public void ApplyCriticalStyle()
    {
      // The editor is made read-only but styled with a simple border and the error fore colour,
      // not the read-only appearance.
      _useReadOnly = false;
      _useWarningColor = true;
      Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
      Properties.Appearance.ForeColor = STUserLookAndFeel.ErrorForeColor;
      Properties.ReadOnly = true;
    }

    public void ApplyReadOnlyStyle()
    {
      _useWarningColor = false;
      _useReadOnly = true;
      Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      Properties.UseReadOnlyAppearance = true;
      Properties.ReadOnly = true;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Detaches the handler that the constructor attached.
        LookAndFeel.StyleChanged -= LookAndFeelStyleChanged;
      }
      base.Dispose(disposing);
    }

    protected override void OnTextChanged(System.EventArgs e)
    {
      base.OnTextChanged(e);
      SetTxtHostScrollBarStyle();
    }

    private void LookAndFeelStyleChanged(object sender, EventArgs e)
    {
      if (_useReadOnly)
      {
        ApplyReadOnlyStyle();
      }
      else if (_useWarningColor)
      {
        ApplyCriticalStyle();
      }
    }

    private void SetTxtHostScrollBarStyle()
    {
      // Skipped while IsLoading is true.
      if (IsLoading)
      {
        return;
      }

      using (Graphics g = CreateGraphics())
      {
        using (var cache = new GraphicsCache(g))
        {
          MemoEditViewInfo vi = (MemoEditViewInfo)GetViewInfo();
          {
            BorderPainter borderPainter = vi.BorderPainter;
            // The height is what the text needs at the current mask box width. The border painter
            // turns that client size into outer bounds to compare with Height; for example, 140
            // needed in a 100-high control turns the scrollbar on.
            var borderArgs = new ObjectInfoArgs()
            {
              Bounds = new Rectangle(0, 0, vi.ClientRect.Width, vi.CalcHeight(cache, vi.MaskBoxRect.Width))
            };
            Rectangle bounds = borderPainter.CalcBoundsByClientRectangle(borderArgs);
            Properties.ScrollBars = bounds.Height > Height ? ScrollBars.Vertical : ScrollBars.None;
          }
        }
      }
    }
    #endregion Methods
  }
}
