using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using NLog;

namespace Dalrotia.SoftwareUpdater.Core.Signature
{
    /// <summary>
    ///     Checks that a file carries a valid Authenticode signature whose certificate has one of
    ///     the publisher's public keys. The publisher's keys are not in this repository: the list is
    ///     empty, so every file fails the check.
    /// </summary>
    public class AuthenticodeVerifier : IAuthenticodeVerifier
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public bool VerifyDalrotiaSignature(string file)
        {
            return VerifySignature(file, GetValidPublicKeys());
        }

        public bool VerifySignature(string file, IEnumerable<string> validPublicKeys)
        {
            try
            {
                var certificate = new X509Certificate2(X509Certificate.CreateFromSignedFile(file));
                if (!certificate.Verify())
                {
                    Logger.Error("Signature of {0} does not verify", file);
                    return false;
                }
                var key = certificate.GetPublicKeyString();
                return validPublicKeys.Any(k => string.Equals(k, key, StringComparison.OrdinalIgnoreCase));
            }
            catch (Exception e)
            {
                Logger.Error("No valid signature on {0}: {1}", file, e.Message);
                return false;
            }
        }

        public IEnumerable<string> GetValidPublicKeys()
        {
            return new string[0];
        }
    }
}
