/*
 * Holds a native certificate store handle, closing it with CertCloseStore and zero flags on
 * release, and can expose it as an X509Store.
 */
namespace MELRERO.Core.Win32
{
    using System.Runtime.ConstrainedExecution;
    using System.Security.Cryptography.X509Certificates;
    using Microsoft.Win32.SafeHandles;

    internal sealed class SafeCertStoreHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private SafeCertStoreHandle()
            : base(true)
        {
        }

        protected override bool ReleaseHandle()
        {
            return NativeMethods.CryptoApi.CertCloseStore(handle, 0);
        }

        internal X509Store ToX509Store()
        {
            // Zero or minus-one handles yield null.
            return IsInvalid ? null : new X509Store(handle);
        }
    }
}
