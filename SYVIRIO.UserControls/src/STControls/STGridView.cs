/*
 * Grid view behind STGridControl that supplies STGridColumn columns, STGridOptionsView options and
 * a custom sort order, plus static helpers for drawing icon cells and exporting to CSV. Custom
 * sort requests are answered here first: IP addresses, nulls, same-typed strings and comparables,
 * and mixed types. The base event handles the rest and any tagged column. MakeColumnVisibleOnClick
 * switches column auto-scrolling and the horizontal scroll event in opposite directions. With the
 * flag on, MakeColumnVisible does nothing while LeftCoordChanged is raised; with it off, the
 * reverse holds.
 */
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Svg;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using SYVIRIO.UserControls.Dialogs;
using SYVIRIO.UserControls.Properties;
using MELRERO.Core;
using MELRERO.Core.Collections.Generic;
using MELRERO.Core.Net;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;

namespace SYVIRIO.UserControls.STControls
{
  public sealed class STGridView : GridView
  {
    #region   Constructors
    public STGridView() : this(null) { }
    public STGridView(GridControl grid) : base(grid) { }
    #endregion Constructors

    #region Properties
    [DefaultValue(false)]
    [Category("Behavior")]
    [Description("Allows overriding the MakeColumnVisible behavior.")]
    public bool MakeColumnVisibleOnClick
    {
      get { return _makeColumnVisibleOnClick; }
      set { _makeColumnVisibleOnClick = value; }
    }
    #endregion Properties

    #region Methods
    /// <summary>
    /// Adds a predefined red-text rule that tests column and colours appliesTo, or column itself
    /// when appliesTo is null. StopIfTrue keeps later rules from applying to a matching cell. The
    /// rule name is the target caption plus ApplyRedTextRule; for example, Status becomes
    /// StatusApplyRedTextRule.
    /// </summary>
    public void ApplyRedTextRule(GridColumn column,
      GridColumn appliesTo,
      FormatCondition condition,
      object value1)
    {
      Argument.NotNull(column, nameof(column));
      GridFormatRuleCollection rules = this.FormatRules;
      var gridFormatRule = new GridFormatRule() { Column = column, ColumnApplyTo = appliesTo };
      gridFormatRule.Name = (appliesTo != null ? appliesTo.Caption : column.Caption) + "ApplyRedTextRule";
      var conditionRuleValue = new FormatConditionRuleValue() { Condition = condition, Value1 = value1 };
      conditionRuleValue.PredefinedName = "Red Text";
      gridFormatRule.Rule = conditionRuleValue;
      gridFormatRule.StopIfTrue = true;
      rules.Add(gridFormatRule);
    }

    /// <summary>
    /// Draws an optional icon at the cell's left edge and the text to its right. It then marks the
    /// event handled, so the default drawing is skipped.
    /// </summary>
    public static void DrawCell([Localizable(true)] string textToDraw,
      RowCellCustomDrawEventArgs e, SvgImage image)
    {
      Argument.NotNull(e, nameof(e));
      Rectangle bounds = e.Bounds;
      int imageWidth = 0;
      if (image != null)
      {
        // The icon is a square at least 16 pixels wide. For example, a 20-pixel row gives a 20x20
        // icon and, for an STGridColumn, a 23-pixel text offset.
        int size = Math.Max(16, bounds.Height);
        if (e.Column is STGridColumn column)
        {
          imageWidth = size + 3;
          // Stored on the column so STGridViewInfo widens the best-fit width by the icon width.
          column.ImagePadding = imageWidth;
        }
        e.Cache.DrawSvgImage(image, new Rectangle(new Point(bounds.Left, bounds.Top), new Size(size, size)), 
          SvgPaletteHelper.GetSvgPalette(UserLookAndFeel.Default, ObjectState.Selected));
      }
      var textRectangle = new Rectangle(bounds.X + imageWidth, bounds.Y, bounds.Right - (bounds.Left + imageWidth), bounds.Height);
      DevExpressExtensions.DrawText(e.Cache, textToDraw, e.Appearance.Font, e.Appearance.ForeColor, textRectangle);
      // The display text and value are replaced so that the cell reports the text that was drawn.
      e.DisplayText = textToDraw;
      e.CellValue = textToDraw;
      e.Handled = true;
    }

    /// <summary>
    /// Asks for a CSV path and exports either only the selected rows or the rows as displayed. A
    /// cancelled dialog (empty path) exports nothing, and any other export type writes nothing.
    /// Creation and write errors are shown to owner as dialogs instead of propagating.
    /// </summary>
    public static void ExportCsv(IWin32Window owner, GridView gridView, GridExportType gridExportType,
      string saveDialogTitleText)
    {
      Argument.NotNull(gridView, nameof(gridView));
      string path = FileDialogExtensions.SaveFile(
        FileDialogExtensions.GetFilterItem(SYVIRIO.UserControls.Properties.Resources.CsvFiles, "*.csv"), 0,
        saveDialogTitleText, string.Empty, string.Empty);
      if (string.IsNullOrEmpty(path))
      {
        return;
      }

      try
      {
        if (gridExportType == GridExportType.Selected)
        {
          try
          {
            // PrintSelectedRowsOnly is reset in finally, so the flag does not carry into later
            // prints or exports even when the export throws.
            gridView.OptionsPrint.PrintSelectedRowsOnly = true;
            gridView.ExportToCsv(path);
          }
          finally
          {
            gridView.OptionsPrint.PrintSelectedRowsOnly = false;
          }
        }
        else if (gridExportType == GridExportType.Visible)
        {
          gridView.ExportToCsv(path);
        }
      }
      catch (InvalidOperationException)
      {
        TaskDialog.ShowOkError(owner, Resources.ExportErrorCreatingFile, Resources.ExportErrorCaption);
      }
      catch (IOException)
      {
        TaskDialog.ShowOkError(owner, Resources.ExportErrorWritingFile, Resources.ExportErrorCaption);
      }
    }

    public T GetItem<T>(RowCellCustomDrawEventArgs item)
    {
      Argument.NotNull(item, nameof(item));
      return (T)GetRow(item.RowHandle);
    }

    protected override GridColumnCollection CreateColumnCollection()
    {
      return new STGridColumnCollection(this);
    }

    protected override void RaiseCustomColumnSort(CustomColumnSortEventArgs e)
    {
      Argument.NotNull(e, nameof(e));
      // IP address columns are matched by field name, ignoring case. A null address sorts before a
      // non-null one, and two nulls are equal.
      if (string.Equals(e.Column.FieldName, "IPAddress", StringComparison.OrdinalIgnoreCase))
      {
        e.Handled = true;
        IPAddress other = e.Value2 as IPAddress;
        IPAddress self = e.Value1 as IPAddress;
        if (self != null)
        {
          e.Result = self.CompareTo(other);
        }
        else if (other != null)
        {
          e.Result = -1;
        }
        else
        {
          e.Result = 0;
        }
      }
      else if (e.Column.Tag == STGridControl.UseChildCustomColumnSort)
      {
        base.RaiseCustomColumnSort(e);
      }
      else if (e.Value1 == null)
      {
        if (e.Value2 == null)
        {
          e.Result = 0;
          e.Handled = true;
        }
        else
        {
          e.Result = -1;
          e.Handled = true;
        }
      }
      else if (e.Value2 == null)
      {
        e.Result = 1;
        e.Handled = true;
      }
      else
      {
        Type t1 = e.Value1.GetType();
        Type t2 = e.Value2.GetType();
        if (t1 == t2)
        {
          // Strings use natural comparison; other same-typed IComparable values use their own
          // CompareTo.
          if (Type.GetTypeCode(t1) == TypeCode.String)
          {
            e.Handled = true;
            e.Result = (e.Value1 as string).CompareAsNaturalString(e.Value2 as string);
          }
          else if (e.Value1 is IComparable comparer)
          {
            e.Handled = true;
            e.Result = comparer.CompareTo(e.Value2 as IComparable);
          }
        }
        else
        {
          e.Handled = true;
          // Values of different types are always compared with CompareAsNaturalString.
          e.Result = e.Value1.CompareAsNaturalString(e.Value2);
        }
        // Reached unhandled only for same-typed values that are neither strings nor IComparable.
        if (!e.Handled)
        {
          base.RaiseCustomColumnSort(e);
        }
      }
    }

    protected override ColumnViewOptionsView CreateOptionsView() => new STGridOptionsView();

    public override void MakeColumnVisible(GridColumn column)
    {
      // With the flag set, the view is not scrolled to bring the column into view.
      if (!_makeColumnVisibleOnClick)
      {
        base.MakeColumnVisible(column);
      }
    }    

    protected override void RaiseDragObjectOver(DragObjectOverEventArgs e)
    {
      Argument.NotNull(e, nameof(e));
      base.RaiseDragObjectOver(e);
      // When the drag object is a column and the drop index is negative, the drop is refused only
      // if the column cannot be shown or hidden. Otherwise the base verdict stands.
      if (e.DropInfo.Index < 0 && e.DragObject is GridColumn column)
      {
        if (!column.OptionsColumn.AllowShowHide)
        {
          e.DropInfo.Valid = false;
        }
        return;
      }
      // Every other drag overrides the base verdict: it is valid unless the index is -100.
      e.DropInfo.Valid = e.DropInfo.Index != -100;
    }
    
    protected override void RaiseLeftCoordChanged()
    {
      // LeftCoordChanged fires only when the flag is set, which pairs with MakeColumnVisible
      // above.
      if (_makeColumnVisibleOnClick)
      {
        base.RaiseLeftCoordChanged();
      }
    }
    #endregion Methods

    #region Fields
    private bool _makeColumnVisibleOnClick;
    #endregion Fields

    #region   Properties
    protected override string ViewName => "STGridView";
    #endregion Properties
  }
}
