/*
 * Allocates an unmanaged block sized for ST_ScanResult, exposes its address so native scan code
 * can fill it, and copies it back as a managed struct. Once SetScannerInfo registers a scanner and
 * result handle, Dispose first returns that handle through FreeScanResult and then frees the
 * block.
 */
namespace MELRERO.Engines.Interop.Patch
{
	using System;
	using System.Runtime.InteropServices;
	using MELRERO.Core.Win32;
	using IntPtr = System.IntPtr;

	/// <summary>
	/// Marshal types to-and-from unmanaged code.  See <see href="http://msdn.microsoft.com/en-us/library/aa446536"/> for information about using this pattern.
	/// </summary>
	internal sealed class ScanResultMarshaler : IDisposable
	{
		private readonly IntPtr _scanResultLoc;
		private IScanner7 _scanner;
		private IntPtr _scanResultHandle;

		private ScanResultMarshaler(IntPtr scanResultLoc)
		{
			this._scanResultLoc = scanResultLoc;
		}

		/// <summary>
		/// Gets an <see cref="ST_ScanResult"/>.
		/// </summary>
		internal IntPtr ScanResultLoc
		{
			get { return this._scanResultLoc; }
		}

		public void Dispose()
		{
			// The handle is cleared after release, so FreeScanResult is not called for it again.
			if (this._scanResultHandle != IntPtr.Zero)
			{
				this._scanner?.FreeScanResult(this._scanResultHandle);
				this._scanResultHandle = IntPtr.Zero;
			}

			Marshal.FreeHGlobal(this._scanResultLoc);
		}

		internal static ScanResultMarshaler Create()
		{
			return new ScanResultMarshaler(Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ST_ScanResult))));
		}

		internal void SetScannerInfo(IScanner7 scanner, IntPtr scanResultHandle)
		{
			this._scanner = scanner;
			this._scanResultHandle = scanResultHandle;
		}

		internal ST_ScanResult ToMarshaledScanResult()
		{
			// AllocHGlobal does not zero memory, so this copy only has meaning after native code
			// has written the struct.
			return (ST_ScanResult)Marshal.PtrToStructure(this._scanResultLoc, typeof(ST_ScanResult));
		}
	}
}
