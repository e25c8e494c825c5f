using Microsoft.Win32.SafeHandles;

namespace MELRERO.Virtual.Interop
{
	/// <summary>
	/// Stand-in for the handle type of the virtual machine interop library (not available here): a handle
	/// to an offline virtual machine image that the scheduler writes into. The handle is owned by that
	/// library, so releasing it here frees nothing.
	/// </summary>
	public sealed class SafeVirtualMachineHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
		private SafeVirtualMachineHandle()
			: base(true)
		{
		}

		protected override bool ReleaseHandle()
		{
			return true;
		}
	}
}
