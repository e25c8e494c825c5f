/*
 * Checks that the log directory setting replaces a name between pipes with that environment
 * variable's value and throws ConfigurationErrorsException for an unknown name. Also checks that
 * an IP literal resolves to itself and that loopback and the short host name count as the local
 * machine.
 */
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
            // The variable is set only in this process, which is enough for the section to read
            // it.
            Environment.SetEnvironmentVariable("MELRERO_TEST_ROOT", "/data");
            var section = new STDiagnosticsSection { LogDirectory = "|MELRERO_TEST_ROOT|/logs" };
            Assert.Equal("/data/logs", section.LogDirectoryExpanded);

            section.LogDirectory = "|MELRERO_NO_SUCH_VARIABLE|/logs";
            Assert.Throws<ConfigurationErrorsException>(() => section.LogDirectoryExpanded);
        }

        [Fact]
        public void HostAddressesResolveUnderTheNetSectionAndLocalNamesAreKnown()
        {
            Assert.Equal(new[] { IPAddress.Loopback }, DnsExtensions.GetHostAddresses("127.0.0.1"));
            // The host name is cut at its first dot and upper-cased, so this checks that
            // IsLocalMachine accepts a short name in that form.
            Assert.True(Dns.GetHostName().Split('.')[0].ToUpperInvariant().IsLocalMachine());
            Assert.True("127.0.0.1".IsLocalMachine());
            Assert.False("192.0.2.1".IsLocalMachine());
        }
    }
}
