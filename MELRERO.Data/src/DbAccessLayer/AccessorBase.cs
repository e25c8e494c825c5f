using System;
using System.Data.SqlClient;
using MELRERO.Data.Properties;

namespace MELRERO.Data.DbAccessLayer
{
    /// <summary>
    /// A base class used for modification-aware accessors.
    /// </summary>
    public abstract class AccessorBase : MutableAccessorBase
    {
        /// <summary>
        /// The flags live in a single 64-bit mask, one bit per field index, so at most 64 fields
        /// can be tracked.
        /// </summary>
        protected AccessorBase(int numberOfFields)
        {
            // Exactly 64 is accepted: indexes 0 to 63 all fit in the mask.
            if (numberOfFields > 64)
            {
                throw new ArgumentOutOfRangeException("numberOfFields", numberOfFields, Resources.Only64ColumnsSupported);
            }
        }

        #region Flag Modification
        /// <summary>
        /// Bit n set means the field with index n was modified; for example fields 0 and 3 modified
        /// give the value 9.
        /// </summary>
        private UInt64 _modifiedFieldFlags;

        /// <summary>
        /// Returns a value indicating whether any field has been modified.
        /// </summary>
        /// <returns>
        /// <see langword="True"/> if at least one field is modified, otherwise <see langword="false"/>.
        /// </returns>
        public bool IsDirty()
        {
            // Any set bit counts, so a single modified field is enough to make the record dirty.
            return _modifiedFieldFlags != 0;
        }

        /// <summary>
        /// Normalizes the specified DateTime value to ensure it is a valid value supported by both .NET and Sql Server.
        /// </summary>
        /// <param name="dateTime">The DateTime value to normalize.</param>
        /// <returns>Returns a normalized DateTime value.</returns>
        public static DateTime Normalize(DateTime dateTime)
        {
            try
            {
                // SqlDateTime rejects values outside the SQL Server datetime range and rounds the
                // time to that type's precision.
                var normalized = new System.Data.SqlTypes.SqlDateTime(dateTime);
                return normalized.Value;
            }
            catch (System.Data.SqlTypes.SqlTypeException e)
            {
                // The SQL type error is rethrown as an argument error so callers see which
                // argument was out of range.
                throw new ArgumentOutOfRangeException("dateTime", dateTime, e.Message);
            }
        }

        /// <summary>
        /// Normalizes the specified Nullable DateTime value to ensure it is a valid value supported by both .NET and Sql Server.
        /// </summary>
        /// <param name="dateTime">The DateTime value to normalize.</param>
        /// <returns>Returns a normalized Nullable DateTime value.</returns>
        public static DateTime? Normalize(DateTime? dateTime)
        {
            // Null passes through unchanged, because a null value needs no range check.
            if (!dateTime.HasValue)
            {
                return null;
            }
            return Normalize(dateTime.Value);
        }

        /// <summary>
        /// Gets a value indicating whether the field with the corresponding index has been modified.
        /// </summary>
        /// <param name="fieldIndex">Index of the field.</param>
        /// <returns>
        /// <see langword="True"/> if the field is modified, otherwise <see langword="false"/>.
        /// </returns>
        protected internal bool GetFieldModified(int fieldIndex)
        {
            // The index is not checked here; callers must keep it within 0 to 63 and below the
            // field count given to the constructor.
            return ((_modifiedFieldFlags & ((UInt64)(1) << fieldIndex)) != 0);
        }

        /// <summary>
        /// Sets a value indicating which field was modified.
        /// </summary>
        /// <param name="fieldIndex">Index of the field.</param>
        protected void SetFieldModified(int fieldIndex)
        {
            // Setting a bit is idempotent, so marking the same field twice has no further effect.
            _modifiedFieldFlags |= ((UInt64)(1) << fieldIndex);
        }
        
        /// <summary>
        /// Clears every flag at once, for example after the pending changes have been written.
        /// </summary>
        internal void ResetModifications()
        {
            _modifiedFieldFlags = 0;
        }

        #endregion Flag Modification
    }
}
