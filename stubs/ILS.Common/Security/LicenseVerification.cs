// Stand-in for the outside ILS.Common library: checks a licence's RSA signature (SHA-256) against the public
// key of the machine's identity certificate, then its end date. No key to sign one exists here.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using ILS.Common.DataModels;

namespace ILS.Common.Security
{
    public static class LicenseVerification
    {
        public static int Verify(LicenseDto license, X509Certificate2 publicKey)
        {
            if (license == null || publicKey == null || string.IsNullOrEmpty(license.Signature))
                return LicenseVerificationResult.InvalidSignature;

            string signed = string.Join("|", license.ProductName, license.ProductVersion, license.ProductId, license.OrganizationId,
                license.MachineId, license.Quantity, license.StartDate, license.EndDate);
            try
            {
                using (RSA rsa = publicKey.GetRSAPublicKey())
                {
                    if (rsa == null || !rsa.VerifyData(Encoding.UTF8.GetBytes(signed), Convert.FromBase64String(license.Signature),
                        HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
                        return LicenseVerificationResult.InvalidSignature;
                }
            }
            catch (FormatException)
            {
                return LicenseVerificationResult.InvalidSignature;
            }

            if (!DateTimeOffset.TryParse(license.EndDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTimeOffset end) || end < DateTimeOffset.Now)
                return LicenseVerificationResult.ExpirationExceeded;

            return LicenseVerificationResult.Success;
        }
    }
}
