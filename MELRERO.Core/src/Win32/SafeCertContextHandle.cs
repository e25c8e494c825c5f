/*
 * Holds a native certificate context pointer, freeing it with CertFreeCertificateContext on
 * release when owned, and can expose it as an X509Certificate2.
 */
namespace MELRERO.Core.Win32
{
    using System;
    using System.Runtime.ConstrainedExecution;
    using System.Security.Cryptography.X509Certificates;
    using Microsoft.Win32.SafeHandles;

    public sealed class SafeCertContextHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private SafeCertContextHandle()
            : base(true)
        {

        }

        /// <summary>
        /// With ownsHandle false, release does not free the pointer, leaving that to its owner.
        /// </summary>
        public SafeCertContextHandle(
            IntPtr handle, 
            bool ownsHandle)
            : base(ownsHandle)
        {
            this.handle = handle;
        }

        public X509Certificate2 ToX509Certificate()
        {
            // A zero pointer yields null rather than a certificate.
            return (handle != IntPtr.Zero) ? new X509Certificate2(handle) : null;
        }

        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.MayFail)]
        protected override bool ReleaseHandle()
        {
            return NativeMethods.CryptoApi.CertFreeCertificateContext(this.handle);
        }
    }
}
