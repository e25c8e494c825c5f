/*
 * Wraps a byte count so it can be displayed with a binary unit and ordered against other sizes or
 * raw counts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace MELRERO.Wsus.Publisher
{
  /// <summary>
  /// A size in bytes that shows itself with a unit symbol (bytes, KB, MB, GB, TB) and compares with a plain byte count.
  /// </summary>
  public sealed class BytesToUnitSymbol : IComparable<BytesToUnitSymbol>
  {
    private static readonly String[] Units = { "bytes", "KB", "MB", "GB", "TB" };

    public static readonly BytesToUnitSymbol Empty = new BytesToUnitSymbol(0);

    public BytesToUnitSymbol(Int64 size)
    {
      Size = size;
    }

    public Int64 Size { get; }

    /// <summary>
    /// Adds the raw Int64 sizes, so an empty sequence gives 0.
    /// </summary>
    public static BytesToUnitSymbol Sum(IEnumerable<BytesToUnitSymbol> sizes) => new BytesToUnitSymbol(sizes.Sum(size => size.Size));

    public static Boolean operator <(BytesToUnitSymbol left, Int64 right) => left.Size < right;

    public static Boolean operator >(BytesToUnitSymbol left, Int64 right) => left.Size > right;

    /// <summary>
    /// Any instance sorts after null.
    /// </summary>
    public Int32 CompareTo(BytesToUnitSymbol other) => other == null ? 1 : Size.CompareTo(other.Size);

    public override String ToString()
    {
      Double value = Size;
      var unit = 0;
      // Divides by 1024 until the value is below 1024 or the unit reaches TB: 1536 becomes 1.5 KB,
      // while 2048 TB stays 2048 TB.
      while (value >= 1024 && unit < Units.Length - 1)
      {
        value /= 1024;
        unit++;
      }
      // Below 1024 the exact count is shown, as in 512 bytes; above it, at most two decimals
      // appear in the current culture, as in 1.5 KB.
      return unit == 0
        ? String.Format(CultureInfo.CurrentCulture, "{0} {1}", Size, Units[0])
        : String.Format(CultureInfo.CurrentCulture, "{0:0.##} {1}", value, Units[unit]);
    }
  }
}
