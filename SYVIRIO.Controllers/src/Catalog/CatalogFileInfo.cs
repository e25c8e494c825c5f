using System;
using MELRERO.Core;

namespace SYVIRIO.Controllers.Catalog
{
    /// <summary>
    /// Represents information about a catalog file, including its date, digest, size, and count.
    /// </summary>
    public sealed class CatalogFileInfo : IEquatable<CatalogFileInfo>, IComparable<CatalogFileInfo>
    {
        public CatalogFileInfo()
        {
            // DateTime.MinValue marks an entry whose date is not yet set, which IsDefault tests
            // for.
            Date = DateTime.MinValue;
            Digest = String.Empty;
            Size = 0L;
            Count = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CatalogFileInfo"/> class with the specified date, digest, size, and count.
        /// </summary>
        /// <param name="date">The date of the catalog file.</param>
        /// <param name="digest">The digest of the catalog file.</param>
        /// <param name="size">The size of the catalog file.</param>
        /// <param name="count">The count of items in the catalog file.</param>
        public CatalogFileInfo(DateTime date, String digest, Int64 size, Int32 count)
        {
            Date = date;
            Digest = digest;
            Size = size;
            Count = count;
        }

        /// <summary>
        /// A catalog file as a manifest lists it: nothing of it is imported yet.
        /// </summary>
        public CatalogFileInfo(DateTime date, String digest, Int64 size)
            : this(date, digest, size, 0)
        {
        }

        /// <summary>
        /// Gets or sets the count of items in the catalog file.
        /// </summary>
        public Int32 Count
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the date of the catalog file.
        /// </summary>
        public DateTime Date
        {
            get; set;
        }

        /// <summary>
        /// Gets the digest of the catalog file.
        /// </summary>
        public String Digest
        {
            // Digest can only be set through a constructor.
            get; private set;
        }

        /// <summary>
        /// Determines whether this instance has default date value.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is default; otherwise, <c>false</c>.
        /// </value>
        public Boolean IsDefault
        {
            get { return Date == DateTime.MinValue; }
        }

        /// <summary>
        /// Gets or sets the size of the catalog file.
        /// </summary>
        public Int64 Size
        {
            get; set;
        }

        #region Public Methods

        /// <summary>
        /// Determines if two objects are equal
        /// </summary>
        public static bool operator ==(CatalogFileInfo left, CatalogFileInfo right)
        {
            // Two null references are equal; a null and a non-null are not.
            return !ReferenceEquals(left, null) ? left.Equals(right) : ReferenceEquals(right, null);
        }

        /// <summary>
        /// Determines if operand1 is greater than operand2.
        /// </summary>
        public static bool operator >(CatalogFileInfo operand1, CatalogFileInfo operand2)
        {
            // Only operand1 must be non-null; a null operand2 counts as smaller than any instance.
            Argument.NotNull(operand1, "operand1");
            // Relies on CompareTo returning exactly 1, which holds because the null case returns 1
            // and DateTime.CompareTo returns -1, 0 or 1.
            return operand1.CompareTo(operand2) == 1;
        }

        /// <summary>
        /// Determines if operand1 greater than or equal to operand2.
        /// </summary>
        public static bool operator >=(CatalogFileInfo operand1, CatalogFileInfo operand2)
        {
            Argument.NotNull(operand1, "operand1");
            return operand1.CompareTo(operand2) >= 0;
        }

        /// <summary>
        /// Determines if two objects are not equal
        /// </summary>
        public static bool operator !=(CatalogFileInfo left, CatalogFileInfo right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Determines if operand1 is less than operand2.
        /// </summary>
        public static bool operator <(CatalogFileInfo operand1, CatalogFileInfo operand2)
        {
            Argument.NotNull(operand1, "operand1");
            return operand1.CompareTo(operand2) == -1;
        }

        /// <summary>
        /// Determines is operand1 is less than or equal to operand2
        /// </summary>
        public static bool operator <=(CatalogFileInfo operand1, CatalogFileInfo operand2)
        {
            Argument.NotNull(operand1, "operand1");
            return operand1.CompareTo(operand2) <= 0;
        }

        #endregion
        #region Methods

        public override bool Equals(Object obj)
        {
            // Any object that is not a CatalogFileInfo becomes null here and so compares unequal.
            return Equals(obj as CatalogFileInfo);
        }

        public override int GetHashCode()
        {
            // Hashes Date alone so equal instances, which match on Date only, get equal hash
            // codes.
            return Date.GetHashCode();
        }

        #endregion
        #region IComparable<CatalogFileInfo> Interface

        public int CompareTo(CatalogFileInfo other)
        {
            // Only Date decides order; Digest, Size and Count are ignored. A null other sorts
            // below any instance, and the null test goes through the overloaded == operator.
            return (other == null) ? 1 : Date.CompareTo(other.Date);
        }

        #endregion

        #region IEquatable<CatalogFileInfo> Interface

        public bool Equals(CatalogFileInfo other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Files with the same date are equal even when their digest, size or count differ.
            return Date.Equals(other.Date);
        }

        #endregion
    }
}
