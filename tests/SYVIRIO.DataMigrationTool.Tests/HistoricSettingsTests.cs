/*
 * Checks that each older build's settings loader reads one XML settings document into typed
 * values, that a missing file gives default values, and that a file with another root element
 * raises the settings error. A further test checks that the smart filter loader splits one stored
 * filter list by scope. xUnit builds a new instance for every test, so each test gets its own
 * temporary folder from the constructor, and Dispose removes that folder with its contents.
 */
using System;
using System.IO;
using Xunit;

namespace SYVIRIO.DataMigrationTool.Tests
{
    /// <summary>
    /// The per-user settings file of each older build, read in that build's format as the migrators read it.
    /// </summary>
    public sealed class HistoricSettingsTests : IDisposable
    {
        /// <summary>
        /// Holds one integer, one boolean and one string value, and each build test asserts all
        /// three, so every value type is checked per build.
        /// </summary>
        private const string SettingsXml =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><Settings><CertWarningDays>21</CertWarningDays>" +
            "<IsSharedSettingsEnabled>true</IsSharedSettingsEnabled><WsusServerName>wsus01</WsusServerName></Settings>";

        /// <summary>
        /// The "N" format gives 32 hex digits with no dashes, so each test instance gets its own
        /// folder under the temp path.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "dmt-" + Guid.NewGuid().ToString("N"));

        public HistoricSettingsTests() => Directory.CreateDirectory(_folder);

        /// <summary>
        /// The recursive delete also removes the files the tests wrote.
        /// </summary>
        public void Dispose() => Directory.Delete(_folder, true);

        /// <summary>
        /// Always writes to the same file name, so a second call in one test overwrites the first;
        /// returns the full path the loaders take.
        /// </summary>
        private string Write(string xml)
        {
            var path = Path.Combine(_folder, "settings.config");
            File.WriteAllText(path, xml);
            return path;
        }

        [Fact]
        public void Build1488SettingsAreRead()
        {
            var settings = HistoricVersions.Build1488.UserSettingsRepository.Load(Write(SettingsXml));
            Assert.Equal(21, settings.CertWarningDays);
            Assert.Equal("wsus01", settings.WsusServerName);
            Assert.True(settings.IsSharedSettingsEnabled);
        }

        [Fact]
        public void Build34047SettingsAreRead()
        {
            var settings = HistoricVersions.Build34047.UserSettingsRepository.Load(Write(SettingsXml));
            Assert.Equal(21, settings.CertWarningDays);
            Assert.Equal("wsus01", settings.WsusServerName);
            Assert.True(settings.IsSharedSettingsEnabled);
        }

        [Fact]
        public void Build34087SettingsAreRead()
        {
            var settings = HistoricVersions.Build34087.UserSettingsRepository.Load(Write(SettingsXml));
            Assert.Equal(21, settings.CertWarningDays);
            Assert.Equal("wsus01", settings.WsusServerName);
            Assert.True(settings.IsSharedSettingsEnabled);
        }

        [Fact]
        public void MissingSettingsFileGivesDefaults()
        {
            // This file is never written, so the loader finds no file at this path.
            var settings = HistoricVersions.Build34087.UserSettingsRepository.Load(Path.Combine(_folder, "none.config"));
            Assert.Null(settings.WsusServerName);
        }

        [Fact]
        public void SettingsOfAnotherFormatAreASettingsError()
        {
            // The document is well formed, but its root element is not Settings.
            Assert.Throws<Controllers.Settings.SettingsException>(() => HistoricVersions.Build34087.UserSettingsRepository.Load(Write("<Other />")));
        }

        [Fact]
        public void OldSmartFiltersAreReadByScope()
        {
            // Written under the loader's own FileName constant, so the loader finds it in the
            // folder passed as its third argument; one group is Private and one is Shared.
            File.WriteAllText(Path.Combine(_folder, SmartFilter.SmartFilterLoader.FileName),
                "<?xml version=\"1.0\"?><ArrayOfSmartFilterGroup>" +
                "<SmartFilterGroup><Name>Mine</Name><FilterGroupTypes>Package</FilterGroupTypes><MatchType>Any</MatchType><Scope>Private</Scope></SmartFilterGroup>" +
                "<SmartFilterGroup><Name>Ours</Name><FilterGroupTypes>WsusPublication</FilterGroupTypes><MatchType>All</MatchType><Scope>Shared</Scope></SmartFilterGroup>" +
                "</ArrayOfSmartFilterGroup>");

            // The boolean chooses shared (true) or own (false) filters; both groups sit in one
            // file, so each call must return only the group of its scope.
            var own = SmartFilter.SmartFilterLoader.Load(SmartFilter.GroupTypes.All, false, _folder, null);
            var shared = SmartFilter.SmartFilterLoader.Load(SmartFilter.GroupTypes.All, true, _folder, null);

            Assert.Equal("Mine", Assert.Single(own).Name);
            // The shared group was stored with the text All, which must come back as
            // MatchStyle.All.
            Assert.Equal(SmartFilter.MatchStyle.All, Assert.Single(shared).MatchType);
        }
    }
}
