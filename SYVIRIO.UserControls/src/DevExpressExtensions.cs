/*
 * Static extension helpers for DevExpress WinForms controls: they set up spin editors for
 * whole-number or port input, clamp saved values into an editor's range, toggle layout item
 * visibility, scale a control's font to match an image height, add group count summaries to grids,
 * pick visible grid columns and map columns to descriptors, and draw cell text. The helpers are
 * linked through a few calls: the 32-pixel font helper calls DetermineFontSizeDelta,
 * ConfigureForNetworkPort calls SetLimits, and DrawText uses GridCellDefault. The only shared
 * state is the lazily created StringFormat.
 */
using System.Drawing;
using System.Linq;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using MELRERO.Core;

namespace SYVIRIO.UserControls
{
    public static class DevExpressExtensions
    {
        /// <summary>
        /// Stays null until GridCellDefault is first read; after that, every later read returns
        /// this same instance.
        /// </summary>
        private static StringFormat _gridCellDefault;

        /// <summary>
        /// Created once and shared by every grid text draw: left aligned, vertically centred,
        /// trimmed with an ellipsis.
        /// </summary>
        public static StringFormat GridCellDefault 
            => _gridCellDefault ??= new StringFormat
                {
                    Alignment = StringAlignment.Near,
                    LineAlignment = StringAlignment.Center,
                    Trimming = StringTrimming.EllipsisCharacter
                };

        public static void SetFontSizeToAlignWithImage32(this BaseStyleControl control)
        {
            Argument.NotNull(control, nameof(control));

            // The height is fixed, so every call applies the same delta of 2 and ignores the
            // control's actual image size.
            control.Appearance.FontSizeDelta = DetermineFontSizeDelta(32);
        }

        public static void SetVisibility(this BaseLayoutItem item, bool visible)
        {
            Argument.NotNull(item, nameof(item));

            // True maps to Always and false to Never; this method never sets any other layout
            // visibility state.
            item.Visibility = visible ? 
                LayoutVisibility.Always : 
                LayoutVisibility.Never;
        }

        /// <summary>
        /// Clamps a stored value into the editor's current range, so a value saved under wider
        /// limits still loads.
        /// </summary>
        public static void UpgradeValue(this SpinEdit spinEdit, double previouslySavedValue)
        {
            Argument.NotNull(spinEdit, nameof(spinEdit));

            // Converting to decimal lets the value be compared with the editor's decimal limits;
            // with limits 1..100, a saved 250 loads as 100 and a saved 0 loads as 1. A NaN,
            // infinity or a double outside decimal's range throws OverflowException here, before
            // the editor's value is changed.
            var temp = System.Convert.ToDecimal(previouslySavedValue);

            if (temp > spinEdit.Properties.MaxValue)
            {
                spinEdit.Value = spinEdit.Properties.MaxValue;
            }
            else if (temp < spinEdit.Properties.MinValue)
            {
                spinEdit.Value = spinEdit.Properties.MinValue;
            }
            else
            {
                spinEdit.Value = temp;
            }
        }

        internal static void AddDefaultSummaryCount(this GridGroupSummaryItemCollection collection)
        {
            Argument.NotNull(collection, nameof(collection));

            // Each call adds another count item, so calling it twice on one collection shows two
            // counts per group row.
            collection.Add(new GridGroupSummaryItem
            {
                SummaryType = DevExpress.Data.SummaryItemType.Count,
                DisplayFormat = Properties.Resources.DefaultGroupFormat
            });
        }

        /// <summary>
        /// Whole numbers only, at most five digits, limited to 1..65535, the valid range of a
        /// network port.
        /// </summary>
        internal static void ConfigureForNetworkPort(this RepositoryItemSpinEdit spinEdit)
        {
            Argument.NotNull(spinEdit, nameof(spinEdit));

            spinEdit.AllowNullInput = DefaultBoolean.False;
            // Using the "d" format for display, edit and mask, together with IsFloatValue false,
            // limits input to integers.
            spinEdit.DisplayFormat.FormatString = "d";
            spinEdit.DisplayFormat.FormatType = FormatType.Numeric;
            spinEdit.EditFormat.FormatString = "d";
            spinEdit.EditFormat.FormatType = FormatType.Numeric;
            spinEdit.IsFloatValue = false;
            spinEdit.Mask.EditMask = "d";
            spinEdit.Mask.UseMaskAsDisplayFormat = true;
            // Five characters are enough for 65535, the largest value that the next line allows.
            spinEdit.MaxLength = 5;
            spinEdit.SetLimits(1, ushort.MaxValue);
        }

        /// <summary>
        /// One size step per 8 pixels above 16, banker's rounding: 32 gives 2, 20 gives 0.5 rounded
        /// to 0, 28 gives 1.5 rounded to 2; heights up to 16 give 0.
        /// </summary>
        internal static int DetermineFontSizeDelta(this int height)
        {
            // The division runs in float and is floored at zero before rounding, so heights below
            // 16 never give a negative delta. The cast to int is exact because the rounded value
            // is already whole.
            return (int)System.Math.Round(
                System.Math.Max((height - 16) / 8.0f, 0.0f),
                System.MidpointRounding.ToEven);
        }

        internal static void DrawText(GraphicsCache graphics, string text, Font appearanceFont, Color appearanceForeColor, RectangleF bounds)
        {
            // Every call passes the shared GridCellDefault, so text is placed the same way in
            // every grid that uses this helper.
            graphics.DrawString(text, appearanceFont, appearanceForeColor, bounds, GridCellDefault);
        }

        /// <summary>
        /// Keeps the input order and reads each column's caption and field name as they are when
        /// the call runs.
        /// </summary>
        internal static ColumnDescriptor[] SelectColumnDescriptors(System.Collections.Generic.IEnumerable<GridColumn> columns) => 
            columns.Select(column => new ColumnDescriptor(column.Caption, column.FieldName)).ToArray();

        /// <summary>
        /// A null view or column collection yields an empty array; otherwise visible columns in
        /// on-screen order.
        /// </summary>
        internal static GridColumn[] SelectVisibleColumns(this ColumnView view)
        {
            // Hidden columns are dropped before sorting by VisibleIndex, and the returned array is
            // a snapshot: columns shown or hidden later do not change it.
            return view?.Columns is null ? 
                System.Array.Empty<GridColumn>() : 
                view.Columns.Where(column => column.Visible).OrderBy(column => column.VisibleIndex).ToArray();
        }

        /// <summary>
        /// Maximum is set before minimum.
        /// </summary>
        internal static void SetLimits(this RepositoryItemSpinEdit spinEdit, int minimum, int maximum)
        {
            Argument.NotNull(spinEdit, nameof(spinEdit));

            spinEdit.MaxValue = maximum;
            spinEdit.MinValue = minimum;
        }

        internal static void SetNumberOnlyMode(this RepositoryItemSpinEdit spinEdit)
        {
            Argument.NotNull(spinEdit, nameof(spinEdit));

            // Sets up the same integer-only input as ConfigureForNetworkPort, but with no length
            // cap or range limits, so the editor keeps its existing MinValue and MaxValue.
            spinEdit.AllowNullInput = DefaultBoolean.False;
            spinEdit.DisplayFormat.FormatString = "d";
            spinEdit.DisplayFormat.FormatType = FormatType.Numeric;
            spinEdit.EditFormat.FormatString = "d";
            spinEdit.EditFormat.FormatType = FormatType.Numeric;
            spinEdit.IsFloatValue = false;
            spinEdit.Mask.EditMask = "d";
            spinEdit.Mask.UseMaskAsDisplayFormat = true;
        }
    }
}
