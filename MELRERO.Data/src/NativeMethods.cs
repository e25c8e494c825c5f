using MELRERO.Data.Win32;
using System;
using System.Runtime.InteropServices;

// NOTE: These are direct imports of the Win32 API; look at the official Microsoft documentation for the Win32 APIs for these functions to learn more about these API functions.

namespace MELRERO.Data
{
	internal static class NativeMethods
	{
		internal const short SQL_HANDLE_ENV = 1;
		internal const short SQL_HANDLE_DBC = 2;

		internal const short SQL_SUCCESS = 0;
		internal const short SQL_SUCCESS_WITH_INFO = 1;
		/// <summary>
		/// Return code for SQLBrowseConnect when more connection attributes are needed to finish
		/// the browse.
		/// </summary>
		internal const short SQL_NEED_DATA = 99;

		internal const int SQL_ATTR_ODBC_VERSION = 200;
		internal const int SQL_OV_ODBC3 = 3;

		[DllImport("odbc32.dll")]
		internal static extern short SQLAllocHandle(short handleType, SafeSqlHandle inputHandle, out SafeSqlHandle outputHandlePtr);

		[DllImport("odbc32.dll")]
		internal static extern short SQLSetEnvAttr(SafeSqlHandle environmentHandle, Int32 attribute, IntPtr valuePtr, Int32 stringLength);

		[DllImport("odbc32.dll", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
		internal static extern short SQLBrowseConnect(SafeSqlHandle handleConnection, string inConnection,
			short stringLength, [Out] char[] outConnection, short bufferLength, out short stringLength2Ptr);

		[DllImport("odbc32.dll")]
		internal static extern short SQLDisconnect(SafeSqlHandle handleConnection);

		/// <summary>
		/// Takes a raw IntPtr rather than SafeSqlHandle, so it can be called from the handle's
		/// release code, where the safe handle wrapper cannot be passed.
		/// </summary>
		[DllImport("odbc32.dll")]
		internal static extern short SQLFreeHandle(short hType, IntPtr Handle);
	}
}
