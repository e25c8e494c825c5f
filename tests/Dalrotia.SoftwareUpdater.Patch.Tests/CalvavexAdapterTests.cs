using System;
using System.IO;
using Dalrotia.SoftwareUpdater.CalvavexNetWrapper.BusinessLayer;
using Dalrotia.SoftwareUpdater.Patch.Entities.Enums;
using Dalrotia.SoftwareUpdater.Patch.Entities.Interfaces;
using Xunit;

namespace Dalrotia.SoftwareUpdater.Patch.Tests
{
    /// <summary>The jobs through the Calvavex adapter, against the native engine stand-in (stubs/Calvavex).</summary>
    public class CalvavexAdapterTests
    {
        private static readonly string Catalog = Path.Combine(Path.GetTempPath(), "WindowsPatchData.zip");

        [Fact]
        public void ScanIsRefusedWithoutAValidLicence()
        {
            IAssessment assessment = new CalvavexAssessment("password", Catalog);
            var result = assessment.StartScan(new[] { SeverityLevelEnum.Critical }, new SeverityLevelEnum[0]);
            Assert.Null(result.ProductResults);
            Assert.Contains("licence", result.Error);
        }

        [Fact]
        public void ReadingMetadataIsRefusedWithoutAValidLicence()
        {
            IMetadata metadata = new CalvavexMetadata("password", Catalog);
            var result = metadata.ReadMetadata(true, true, true, new DateTime(2026, 1, 1));
            Assert.Null(result.ChangedPatchesDetails);
            Assert.Contains("licence", result.Error);
        }

        [Fact]
        public void ManifestReadReportsTheEngineAndLogsItsAnswer()
        {
            var log = Path.GetTempFileName();
            IManifest manifest = new CalvavexManifest(Path.Combine(Path.GetTempPath(), "dalrotia.manifest.xml"), Path.GetTempPath(),
                PatchTraceLevelEnum.enumAll, null, log);
            var result = manifest.ReadManifests();
            Assert.Null(result.Components);
            Assert.False(string.IsNullOrEmpty(result.Error));
            Assert.StartsWith("<ManifestReadResults>", File.ReadAllText(log));
            File.Delete(log);
        }

        [Fact]
        public void PackagingReportsTheEngineMissing()
        {
            IPackaging packaging = new CalvavexPackaging(Catalog);
            var result = packaging.StartPackaging(Guid.NewGuid().ToString(), 1033, Path.Combine(Path.GetTempPath(), "package.zip"));
            Assert.Null(result.PackagingResult);
            Assert.False(string.IsNullOrEmpty(result.Error));
        }
    }
}
