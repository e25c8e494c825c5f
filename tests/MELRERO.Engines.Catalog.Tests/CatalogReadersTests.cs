/*
 * Tests the catalog readers against inputs built in a per-test temp folder. The manifest model
 * parses files and packages, and rejects a foreign root and a manifest without packages. Digests
 * match only the contents they were taken from. A System.IO.Packaging container reports its
 * version and extracts its parts. The dmg, rpm and deb version readers get versions from minimal
 * files written here; the Tar and Dmg helpers write only the bytes those readers look at.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Text;
using MELRERO.Engines.Catalog;
using MELRERO.Engines.Catalog.Deb;
using MELRERO.Engines.Catalog.Dmg;
using MELRERO.Engines.Catalog.Rpm;
using Xunit;

namespace MELRERO.Engines.Catalog.Tests
{
    public class CatalogReadersTests : IDisposable
    {
        /// <summary>
        /// A new folder for each test instance, removed again by Dispose.
        /// </summary>
        private readonly string _directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public CatalogReadersTests() => Directory.CreateDirectory(_directory);

        public void Dispose() => Directory.Delete(_directory, true);

        private string PathOf(string name) => Path.Combine(_directory, name);

        [Fact]
        public void Manifest_ReadsFilesAndPackagesAndRejectsAForeignRoot()
        {
            var manifest = "<manifest schemaVersion=\"2.1\" timestamp=\"2026-12-13T00:00:00Z\"><files>"
                + "<file key=\"k1\" name=\"engine.dll\" type=\"Binary\" dateTime=\"2026-12-01T00:00:00Z\" optional=\"true\" size=\"42\" version=\"9.3.0.1\" packageRef=\"p1\" downloadUri=\"http://127.0.0.1/engine.cab\" />"
                + "</files><packages><package key=\"p1\" name=\"engine.cab\" dateTime=\"2026-12-01T00:00:00Z\" size=\"40\" downloadUri=\"http://127.0.0.1/engine.cab\" /></packages></manifest>";
            // The model is read from a stream, with the folder passed alongside it.
            var model = CoreFilesModel.Create(new MemoryStream(Encoding.UTF8.GetBytes(manifest)), _directory);

            var file = model.GetCoreFile("k1");
            Assert.Equal(FileType.Binary, file.FileType);
            Assert.Equal(new Version(9, 3, 0, 1), file.Version);
            Assert.Equal("p1", file.PackageRef);
            Assert.True(file.IsOptional);
            var package = model.CorePackages.Single();
            Assert.Equal(PackageType.Cab, package.PackageType);
            Assert.Equal("engine.cab", package.Name);
            // An unknown key throws ArgumentOutOfRangeException instead of returning null.
            Assert.Throws<ArgumentOutOfRangeException>(() => model.GetCoreFile("k2"));
            // Any root element other than manifest gives InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => CoreFilesModel.Create(new MemoryStream(Encoding.UTF8.GetBytes("<catalog />")), _directory));
            // A manifest with an empty files element and no packages element is rejected with
            // InvalidDataException.
            Assert.Throws<InvalidDataException>(() => CoreFilesModel.Create(new MemoryStream(Encoding.UTF8.GetBytes("<manifest schemaVersion=\"1.0\" timestamp=\"2026-12-13T00:00:00Z\"><files /></manifest>")), _directory));
        }

        [Fact]
        public void Digests_AcceptTheFileTheyWereTakenFromOnly()
        {
            var path = PathOf("data.xml");
            File.WriteAllText(path, "<data>1</data>");
            // The expected digest is the file's current SHA-256, decoded from base64 back to bytes
            // and filed under the partner manifest name.
            var digests = new[] { new Digest(FileDigests.PartnerManifestNameSha256, Convert.FromBase64String(FileDigests.CalculateDigests(path).Sha256Base64String)) };

            Assert.True(FileIntegrityCheck.ValidateDigests(path, digests));
            File.WriteAllText(path, "<data>2</data>");
            Assert.False(FileIntegrityCheck.ValidateDigests(path, digests));
            // A missing file yields false instead of an exception.
            Assert.False(FileIntegrityCheck.ValidateDigests(PathOf("missing.xml"), digests));
        }

        [Fact]
        public void VersionedContainer_GivesItsVersionAndExtractsItsParts()
        {
            var path = PathOf("container.zip");
            // The container holds a version, a modified time, one three-byte part and a
            // relationship to that part.
            using (var package = Package.Open(path, FileMode.Create))
            {
                package.PackageProperties.Version = "3.1.0.0";
                package.PackageProperties.Modified = new DateTime(2026, 12, 13, 0, 0, 0, DateTimeKind.Utc);
                var part = package.CreatePart(new Uri("/bin/tool.dat", UriKind.Relative), "application/octet-stream");
                using (var stream = part.GetStream())
                    stream.Write(new byte[] { 1, 2, 3 }, 0, 3);
                package.CreateRelationship(part.Uri, TargetMode.Internal, "http://schemas.example/part");
            }

            using (var container = VersionedContainerAccessor.Create(path))
                Assert.Equal(new Version(3, 1, 0, 0), container.Version);
            VersionedContainerAccessor.ExtractAllFiles(path, PathOf("out"));
            // The part URI /bin/tool.dat is extracted to out/bin/tool.dat.
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(PathOf("out"), "bin", "tool.dat")));
        }

        /// <summary>
        /// Builds a 512-byte tar header with the name at offset 0 and the size at offset 124 as
        /// octal ASCII padded to 11 digits: 100 becomes "144", written as "00000000144". The
        /// remaining bytes stay zero.
        /// </summary>
        private static byte[] TarHeader(string name, int size)
        {
            var header = new byte[512];
            Encoding.ASCII.GetBytes(name).CopyTo(header, 0);
            Encoding.ASCII.GetBytes(Convert.ToString(size, 8).PadLeft(11, '0')).CopyTo(header, 124);
            return header;
        }

        /// <summary>
        /// Writes a README entry of 100 bytes and its data, which fills one whole 512-byte block.
        /// Then it writes a zero-size entry carrying the package file name, and 1024 zero bytes,
        /// the two empty blocks that close a tar archive.
        /// </summary>
        private string Tar(string name, string packageFileName)
        {
            var path = PathOf(name);
            using (var tar = File.Create(path))
            {
                tar.Write(TarHeader("README", 100), 0, 512);
                tar.Write(new byte[512], 0, 512);
                tar.Write(TarHeader(packageFileName, 0), 0, 512);
                tar.Write(new byte[1024], 0, 1024);
            }
            return path;
        }

        /// <summary>
        /// Writes a plist holding base64 JSON under CTRO/info, then a 512-byte trailer that starts
        /// with "koly". The trailer's XML offset field (216) is set to 0 and its length field (224)
        /// to the plist size, so the reader finds the plist at the start of the file.
        /// </summary>
        private string Dmg(string json)
        {
            var plist = Encoding.UTF8.GetBytes("<plist><dict><key>CTRO</key><dict><key>info</key><data>"
                + Convert.ToBase64String(Encoding.UTF8.GetBytes(json)) + "</data></dict></dict></plist>");
            var trailer = new byte[512];
            Encoding.ASCII.GetBytes("koly").CopyTo(trailer, 0);
            // BitConverter uses the machine's byte order, so reversing gives the big-endian layout
            // on little-endian hosts.
            Enumerable.Reverse(BitConverter.GetBytes(0L)).ToArray().CopyTo(trailer, 216);
            Enumerable.Reverse(BitConverter.GetBytes((long)plist.Length)).ToArray().CopyTo(trailer, 224);
            var path = PathOf("app.dmg");
            File.WriteAllBytes(path, plist.Concat(trailer).ToArray());
            return path;
        }

        [Fact]
        public void VersionReaders_ReadDmgRpmAndDebVersionsFromFilesMadeHere()
        {
            Assert.Equal(new Version(4, 2, 7), DmgVersionReader.GetVersion(Dmg("{\"Version\":\"4.2.7\"}")));
            // The version comes from the package file name, with the release and architecture
            // dropped: "tool-2.5.1-1.x86_64.rpm" gives 2.5.1, and "tool_1.0.12_amd64.deb" gives
            // 1.0.12.
            Assert.Equal(new Version(2, 5, 1), RpmVersionReader.FromTarFile(Tar("rpm.tar", "tool-2.5.1-1.x86_64.rpm")));
            Assert.Equal(new Version(1, 0, 12), DebVersionReader.FromTarFile(Tar("deb.tar", "tool_1.0.12_amd64.deb")));
            // A tar holding only a deb name has no rpm entry to read.
            Assert.Throws<InvalidDataException>(() => RpmVersionReader.FromTarFile(Tar("none.tar", "tool_1.0.12_amd64.deb")));
            File.WriteAllBytes(PathOf("bad.dmg"), new byte[600]);
            // 600 zero bytes carry no koly trailer.
            Assert.Throws<InvalidOperationException>(() => DmgVersionReader.GetVersion(PathOf("bad.dmg")));
        }
    }
}
