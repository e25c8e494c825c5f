using System;
using System.IO;
using System.Security.Cryptography;
using Dalrotia.SoftwareUpdater.CalvavexNetWrapper.BusinessLayer;
using Dalrotia.SoftwareUpdater.Patch.BusinessLayer;
using Dalrotia.SoftwareUpdater.Patch.Entities.Enums;
using Dalrotia.SoftwareUpdater.QuameniaNetWrapper.BusinessLayer;
using Xunit;

namespace Dalrotia.SoftwareUpdater.Patch.Tests
{
    /// <summary>
    /// The jobs as the service runs them, through BusinessLayerFactory, against the engine stand-ins: the native
    /// Calvavex engine (stubs/Calvavex) and the MELRERO scan, metadata and packager engines. The engines' licensing
    /// password (Kr, Kdec) is hidden material that is not here, so every licensed call is refused.
    /// </summary>
    public class BusinessLayerTests : IDisposable
    {
        private static readonly SeverityLevelEnum[] Critical = { SeverityLevelEnum.Critical };
        private readonly string _directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public BusinessLayerTests() => Directory.CreateDirectory(_directory);

        public void Dispose()
        {
            BusinessLayerFactory.LayerType = BusinessLayerType.CalvavexManaged;
            Directory.Delete(_directory, true);
        }

        [Fact]
        public void TheSettingPicksTheCalvavexEngineAndTheTypeSwitchesIt()
        {
            Assert.Equal(BusinessLayerType.CalvavexManaged, BusinessLayerFactory.LayerType);
            Assert.IsType<CalvavexManifest>(BusinessLayerFactory.GetManifest());

            BusinessLayerFactory.LayerType = BusinessLayerType.QuameniaManaged;
            Assert.IsType<QuameniaManifest>(BusinessLayerFactory.GetManifest());
            Assert.IsType<QuameniaPackaging>(BusinessLayerFactory.GetPackaging());
        }

        [Theory]
        [InlineData(BusinessLayerType.CalvavexManaged)]
        [InlineData(BusinessLayerType.QuameniaManaged)]
        public void ScanReportsTheEngineRefusalAndNoProducts(BusinessLayerType type)
        {
            BusinessLayerFactory.LayerType = type;
            var result = BusinessLayerFactory.GetAssessment(null, false, Path.Combine(_directory, "trace.log")).StartScan(Critical, Critical);
            Assert.Null(result.ProductResults);
            Assert.False(string.IsNullOrEmpty(result.Error));
        }

        [Theory]
        [InlineData(BusinessLayerType.CalvavexManaged, "licence")]
        [InlineData(BusinessLayerType.QuameniaManaged, "No licence code provided")]
        public void ReadingMetadataIsRefusedWithoutTheLicensingPassword(BusinessLayerType type, string error)
        {
            BusinessLayerFactory.LayerType = type;
            var result = BusinessLayerFactory.GetMetadata(Path.Combine(_directory, "WindowsPatchData.zip")).ReadMetadata(true, true, true, new DateTime(2026, 1, 1));
            Assert.Null(result.ChangedPatchesDetails);
            Assert.Contains(error, result.Error);
        }

        [Fact]
        public void CalvavexManifestSyncReportsTheMissingEngine()
        {
            var result = BusinessLayerFactory.GetManifest().GetComponentSyncInfo("WINDOWSPATCHDATA", Path.Combine(_directory, "WindowsPatchData.zip"));
            Assert.Null(result.LocalFileInfo);
            Assert.False(string.IsNullOrEmpty(result.Error));
        }

        [Fact]
        public void QuameniaManifestSyncComparesTheLocalFileWithTheManifestDigest()
        {
            var local = Path.Combine(_directory, "WindowsPatchData.zip");
            File.WriteAllText(local, "catalog 1");
            string digest;
            using (var sha = SHA256.Create())
            {
                digest = Convert.ToBase64String(sha.ComputeHash(File.ReadAllBytes(local)));
            }

            var manifestPath = Path.Combine(_directory, "dalrotia.manifest.xml");
            File.WriteAllText(manifestPath, "<manifest schemaVersion=\"2.1\" timestamp=\"2026-12-13T00:00:00Z\"><files>"
                + "<file key=\"WINDOWSPATCHDATA\" name=\"WindowsPatchData.zip\" type=\"Binary\" dateTime=\"2026-12-01T00:00:00Z\" optional=\"false\" size=\"9\" version=\"9.3.0.1\" downloadUri=\"http://127.0.0.1/WindowsPatchData.zip\">"
                + "<digest algorithm=\"http://www.w3.org/2001/04/xmlenc#sha256\" value=\"" + digest + "\" /></file></files><packages /></manifest>");
            var manifest = new QuameniaManifest(manifestPath, _directory);

            Assert.Equal("WindowsPatchData.zip", Assert.Single(manifest.ReadManifests().Components).ComponentName);
            Assert.True(manifest.CheckComponentSignature("WINDOWSPATCHDATA", local).Component.Status);

            File.WriteAllText(local, "catalog 0");
            var sync = manifest.GetComponentSyncInfo("WINDOWSPATCHDATA", local);
            Assert.False(sync.LocalFileInfo.IsLocalFileInSync);
            Assert.Equal("http://127.0.0.1/WindowsPatchData.zip", sync.LocalFileInfo.LatestVersionDownloadInfo.Uri);
            Assert.Contains("not found", manifest.GetComponentSyncInfo("OTHER", local).Error);
        }

        [Theory]
        [InlineData(BusinessLayerType.CalvavexManaged)]
        [InlineData(BusinessLayerType.QuameniaManaged)]
        public void BuildingAPackageReportsTheMissingPackager(BusinessLayerType type)
        {
            BusinessLayerFactory.LayerType = type;
            var package = Path.Combine(_directory, "package.zip");
            var result = BusinessLayerFactory.GetPackaging().StartPackaging(Guid.NewGuid().ToString(), 1033, package);
            Assert.Null(result.PackagingResult?.PackageFile);
            Assert.False(string.IsNullOrEmpty(result.Error));
            Assert.False(File.Exists(package));
        }
    }
}
