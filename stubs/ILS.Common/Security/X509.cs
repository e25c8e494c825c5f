// Stand-in for the outside ILS.Common library: PEM text of an X.509 certificate and back.
using System;
using System.Security.Cryptography.X509Certificates;

namespace ILS.Common.Security
{
    public static class X509
    {
        private const string Begin = "-----BEGIN CERTIFICATE-----";
        private const string End = "-----END CERTIFICATE-----";

        public static X509Certificate2 FromCertificate(string pem)
        {
            if (string.IsNullOrEmpty(pem))
                return null;

            string base64 = pem.Replace(Begin, string.Empty).Replace(End, string.Empty).Trim();
            return new X509Certificate2(Convert.FromBase64String(base64));
        }

        public static string ToPem(X509Certificate2 certificate)
        {
            return Begin + "\n" + Convert.ToBase64String(certificate.RawData, Base64FormattingOptions.InsertLineBreaks) + "\n" + End;
        }
    }
}
