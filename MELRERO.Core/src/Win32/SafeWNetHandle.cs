namespace MELRERO.Core.Win32
{
    using Microsoft.Win32.SafeHandles;

    /// <summary>
    /// An enumeration handle of WNetOpenEnum, closed with WNetCloseEnum.
    /// </summary>
    internal sealed class SafeWNetHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private SafeWNetHandle()
            : base(true)
        {
        }

        protected override bool ReleaseHandle()
        {
            return NativeMethods.WNet.WNetCloseEnum(handle) == NativeMethods.WNet.NO_ERROR;
        }
    }
}
