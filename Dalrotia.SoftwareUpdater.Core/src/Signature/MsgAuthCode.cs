using System;
using System.Security.Cryptography;
using System.Text;
using Dalrotia.SoftwareUpdater.Core.Licensing;

namespace Dalrotia.SoftwareUpdater.Core.Signature
{
    /// <summary>
    ///     HMAC-SHA256 over the data files that the product protects (licence file, scan data). The
    ///     key is a hidden string of the product (see Kr); where it is absent, no code is made.
    /// </summary>
    public class MsgAuthCode
    {
        private byte[] key;

        public void Initialize()
        {
            var text = new Kr().Fetch();
            key = string.IsNullOrEmpty(text) ? null : Encoding.UTF8.GetBytes(text);
        }

        public byte[] MacDataSha256(byte[] data)
        {
            if (key == null)
            {
                throw new InvalidOperationException("The message authentication key is not available");
            }
            using (var hmac = new HMACSHA256(key))
            {
                return hmac.ComputeHash(data);
            }
        }
    }
}
