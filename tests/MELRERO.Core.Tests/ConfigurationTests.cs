using System;
using System.Configuration;
using System.Net;
using MELRERO.Core.Diagnostics.Configuration;
using MELRERO.Core.Net;
using Xunit;

namespace MELRERO.Core.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void LogDirectoryExpandsEnvironmentTokensAndRejectsUnknownOnes()
        {
            Environment.SetEnvironmentVariable("MELRERO_TEST_ROOT", "/data");
            var section = new STDiagnosticsSection { LogDirectory = "|MELRERO_TEST_ROOT|/logs" };
            Assert.Equal("/data/logs", section.LogDirectoryExpanded);

            section.LogDirectory = "|MELRERO_NO_SUCH_VARIABLE|/logs";
            Assert.Throws<ConfigurationErrorsException>(() => section.LogDirectoryExpanded);
        }

        [Fact]
        public void HostAddressesResolveUnderTheNetSection()
        {
            Assert.Equal(new[] { IPAddress.Loopback }, DnsExtensions.GetHostAddresses("127.0.0.1"));
        }
    }
}
