/*
 * Tests for the MELRERO.Core network helpers: IP ranges built from prefixes or bounds, proxy
 * credentials and the certificate check for registered issuers. The proxy and certificate tests
 * change process-wide state through static calls, the global proxy and ServicePointManager's
 * callback, so the certificate test undoes its registrations in a finally block.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using MELRERO.Core.Net;
using MELRERO.Core.Security;
using Xunit;

namespace MELRERO.Core.Tests
{
    public class NetTests
    {
        [Fact]
        public void RangesParseFromBoundsAndPrefixesAndHoldTheirAddresses()
        {
            // A /30 prefix leaves two host bits, so the range holds four addresses, .0 to .3: .2
            // is inside and .4 is just past the upper bound.
            IPRange subnet = IPRange.Parse("192.168.1.0/30");
            Assert.Equal(IPAddress.Parse("192.168.1.3"), subnet.UpperBound);
            Assert.True(subnet.Contains(IPAddress.Parse("192.168.1.2")));
            Assert.False(subnet.Contains(IPAddress.Parse("192.168.1.4")));
            Assert.True(IPRange.Parse("10.0.0.9-10.0.1.1").Contains(IPAddress.Parse("10.0.0.255")));
        }

        [Fact]
        public void RangeRulesRejectBadInput()
        {
            Assert.Throws<ArgumentException>(() => IPRange.CreateRange(IPAddress.Parse("10.0.0.2"), IPAddress.Parse("10.0.0.1")));
            Assert.Throws<ArgumentException>(() => IPRange.CreateFromPrefix(IPAddress.Parse("10.0.0.1"), 24));
            // 33 is more than the 32 bits of an IPv4 address.
            Assert.False(IPRange.TryParse("10.0.0.0/33", out _));
            Assert.False(IPRange.TryParse("1-2-3", out _));
            // Incrementing carries out of the last octet: .0.255 becomes .1.0.
            Assert.Equal(IPAddress.Parse("10.0.1.0"), IPAddress.Parse("10.0.0.255").Increment());
            // The highest address has no successor.
            Assert.Throws<ArgumentException>(() => IPAddress.Parse("255.255.255.255").Increment());
        }

        [Fact]
        public void ProxyCredentialsSplitTheDomainOnlyForWindowsSchemes()
        {
            var password = new SecureString();
            foreach (char c in "pw") password.AppendChar(c);
            var credentials = new ProxyCredentials(new Credential(@"CORP\bob", password.ToSecureData()));
            ProxyCredentials.InitGlobalProxy(credentials);

            // For NTLM the "CORP\bob" user name is split into Domain CORP and UserName bob, while
            // Basic keeps the whole string.
            NetworkCredential ntlm = credentials.GetCredential(new Uri("http://proxy"), "NTLM");
            Assert.Equal("bob", ntlm.UserName);
            Assert.Equal("CORP", ntlm.Domain);
            Assert.Equal("pw", ntlm.Password);
            Assert.Equal(@"CORP\bob", credentials.GetCredential(new Uri("http://proxy"), "Basic").UserName);
        }

        [Fact]
        public void ProxyCredentialsGivenToAProxyDirectlyAnswerWithTheirOwnUser()
        {
            var password = new SecureString();
            foreach (char c in "pw") password.AppendChar(c);
            ProxyCredentials.InitGlobalProxy(new ProxyCredentials(new Credential(@"CORP\bob", password.ToSecureData())));
            var proxy = new WebProxy("http://proxy") { UseDefaultCredentials = false, Credentials = new ProxyCredentials(new Credential(@"CORP\ann", password.ToSecureData())) };

            // The global credentials name bob, yet the proxy's own credentials answer with ann, so
            // the global setting does not override them.
            Assert.Equal("ann", proxy.Credentials.GetCredential(new Uri("http://proxy"), "NTLM").UserName);
            Assert.Equal(@"CORP\ann", proxy.Credentials.GetCredential(new Uri("http://proxy"), "Basic").UserName);
        }

        [Fact]
        public void CertificateWithChainErrorsPassesOnlyForItsRegisteredIssuer()
        {
            var exact = new Uri("https://updates.example/exact");
            var partial = new Uri("https://updates.example/partial");
            CertificateValidationManager.RegisterValidateIssuer(exact, "CN=Publisher a");
            CertificateValidationManager.RegisterValidateIssuer(partial, "CN=Publisher");
            try
            {
                // Data/signer.pfx is self-signed with the issuer "CN=Publisher a".
                var certificate = new X509Certificate2(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "signer.pfx"), string.Empty);
                RemoteCertificateValidationCallback validate = ServicePointManager.ServerCertificateValidationCallback;
                // Chain errors are forgiven only when the certificate's issuer equals the
                // registered one; "CN=Publisher" is merely a prefix of it and fails.
                Assert.True(validate(WebRequest.Create(exact), certificate, null, SslPolicyErrors.RemoteCertificateChainErrors));
                Assert.False(validate(WebRequest.Create(partial), certificate, null, SslPolicyErrors.RemoteCertificateChainErrors));
            }
            finally
            {
                // Registrations are static, so they are removed even on failure to keep them out
                // of other tests.
                CertificateValidationManager.Unregister(exact);
                CertificateValidationManager.Unregister(partial);
            }
        }
    }
}
