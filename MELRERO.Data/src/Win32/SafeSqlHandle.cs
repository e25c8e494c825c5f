/*
 * Wraps an ODBC handle so it is released through SQLFreeHandle; _handleType must be set after
 * allocation because freeing passes it as the handle kind.
 */
using Microsoft.Win32.SafeHandles;

namespace MELRERO.Data.Win32
{
    internal sealed class SafeSqlHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        internal short _handleType;

        internal SafeSqlHandle()
            : base(true)
        {
        }

        protected override bool ReleaseHandle()
        {
            return NativeMethods.SQLFreeHandle(_handleType, handle) == NativeMethods.SQL_SUCCESS;
        }
    }
}
