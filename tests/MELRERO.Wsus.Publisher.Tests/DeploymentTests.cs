/*
 * Exercises the deployment side of the update publisher using files in a per-test temporary folder
 * that Dispose deletes. The tests cover a download list that is serialised, read back and fed to
 * PackageDownloader, and the reading of a package definition and packager output into a deployment
 * manifest. They also cover gathering files for the SDK packager, round-tripping a DeployManifest,
 * and the error raised when packaging fails. Packages come from TestPackages.NewPackage, whose
 * single command-line item has setup.exe as its source.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Serialization;
using MELRERO.Deployment.Packaging;
using MELRERO.PackagerSDK.Config;
using MELRERO.Wsus.Publisher.Packaging;
using Microsoft.UpdateServices.Administration;
using Xunit;

namespace MELRERO.Wsus.Publisher.Tests
{
    public sealed class DeploymentTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "wsus-deployment-" + Guid.NewGuid().ToString("N"));

        public DeploymentTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        [Fact]
        public void DownloadList_ReadBackFromItsFile_FetchesAndVerifiesEachPackageSource()
        {
            // The source file holds five characters, "MZ...", which matches the Size of 5 set
            // below.
            var source = Directory.CreateDirectory(Path.Combine(_folder, "source")).FullName;
            File.WriteAllText(Path.Combine(source, "setup.exe"), "MZ...");
            var sdp = TestPackages.NewPackage();
            var file = sdp.InstallableItems[0].OriginalSourceFile;
            file.Size = 5;
            using (var sha1 = SHA1.Create())
            {
                // The digest is the Base64 SHA-1 hash of the file's bytes, so verifying against it
                // can succeed.
                file.Digest = Convert.ToBase64String(sha1.ComputeHash(File.ReadAllBytes(Path.Combine(source, "setup.exe"))));
            }
            var package = new PackageInfo(sdp) { CatalogId = Guid.NewGuid() };
            var collection = new DownloadCollection();
            var item = new DownloadItem(package, "Queued");
            item.SetFileDetails(file);
            collection.Add(item);
            // Serialising the collection and reading it back checks that DownloadItem keeps what
            // the downloader needs; from here on the test uses only the read-back item.
            var serializer = new XmlSerializer(typeof(DownloadCollection));
            var text = new StringWriter();
            serializer.Serialize(text, collection);
            var readItem = Assert.Single((DownloadCollection)serializer.Deserialize(new StringReader(text.ToString())));

            var downloader = new PackageDownloader(Path.Combine(_folder, "data"), source, DownloaderMode.DownloadToDataFolder);
            DownloadAndVerifyPackageProgressEventArgs progress = null;
            // The handler keeps only the most recent progress event.
            downloader.DownloadAndVerifyPackageProgress += (sender, e) => progress = e;

            Assert.True(downloader.DownloadAndVerifySource(readItem, false));
            Assert.True(File.Exists(Path.Combine(downloader.DownloadPath(package), "setup.exe")));
            // The source was found and its hash matched the stored digest.
            Assert.True(progress.FoundInCache && progress.VerifiedHash);
            Assert.Null(readItem.Status);
            // With the source changed and the cached copy removed, nothing left matches the stored
            // digest.
            File.WriteAllText(Path.Combine(source, "setup.exe"), "other");
            downloader.RemovePackageFromDownloadCache(sdp);
            // This call fails, and its last progress event reports 100 percent with an error
            // naming the missing file.
            Assert.False(downloader.DownloadAndVerifySource(readItem, true));
            Assert.Equal(100, progress.ProgressPercentage);
            Assert.Equal("setup.exe is not in the download folder.", progress.ErrorDetails);
        }

        [Fact]
        public void GetPublishingContent_ReadsThePackageAndBuildsItsDeploymentManifest()
        {
            // A package definition file and a serialised packager output file are the two inputs
            // to GetPublishingContent.
            var definition = Path.Combine(_folder, "package.xml");
            TestPackages.NewPackage().Save(definition);
            var manifestFile = Path.Combine(_folder, "output.xml");
            using (var stream = File.Create(manifestFile))
            {
                new XmlSerializer(typeof(OutputSchemaPatchDetailsConfigType)).Serialize(stream, PackagerOutput());
            }

            var (package, manifest) = PackageFileAccessor.GetPublishingContent(definition, manifestFile);

            Assert.Equal("Tool 1.0", package.Title);
            Assert.Equal("setup.exe", package.InstallationFile.FileName);
            Assert.Equal("http://downloads.example/setup.exe", manifest.OriginalSite);
            // Deployment file types -1 and 0 in the packager output map to Static and Output, in
            // that order.
            Assert.Equal(new[] { FileType.Static, FileType.Output }, manifest.DeploymentFiles.Select(f => f.FileType).ToArray());
            // The install script carries the command line from the batch file's contents.
            Assert.Contains("setup.exe /quiet", manifest.InstallScript.ToString());
        }

        [Fact]
        public void PrepareSdkPackagerFiles_PutsTheRenamedPatchManifestSupportFilesAndCustomPatchTogether()
        {
            var sdp = TestPackages.NewPackage();
            // AdditionalFilesPath is where the custom patch, the support files and the
            // customization file are expected to end up.
            var package = new PackageInfo(sdp) { AdditionalFilesPath = Directory.CreateDirectory(Path.Combine(_folder, "deploy")).FullName };
            package.DeployManifest = new DeployManifest(sdp, package);
            var dataFiles = Directory.CreateDirectory(Path.Combine(_folder, "data")).FullName;
            // Each support file holds its own name; afterwards at least STDeploy.exe is expected
            // in AdditionalFilesPath.
            foreach (var name in new[] { "7z.dll", "STDeploy.exe", "CL5.exe", "SafeReboot.exe", "SafeReboot64.exe" })
            {
                File.WriteAllText(Path.Combine(dataFiles, name), name);
            }
            var patchFolder = Directory.CreateDirectory(Path.Combine(_folder, "patch")).FullName;
            File.WriteAllText(Path.Combine(patchFolder, "setup.exe"), "MZ...");

            // CreateCustomPatch is expected to set CustomPatchFilePath to customPatch.xml inside
            // the additional files folder.
            InstallBuilder.CreateCustomPatch(package, sdp);
            InstallBuilder.PrepareSdkPackagerFiles(package, dataFiles, patchFolder);

            // The only file left in the patch folder is setup.exe, now under the package's
            // DeploymentFileName.
            Assert.Equal(package.DeploymentFileName, Path.GetFileName(Directory.GetFiles(patchFolder).Single()));
            Assert.Equal(Path.Combine(package.AdditionalFilesPath, "customPatch.xml"), package.CustomPatchFilePath);
            Assert.True(File.Exists(Path.Combine(package.AdditionalFilesPath, "STDeploy.exe")));
            using (var reader = File.OpenRead(Path.Combine(package.AdditionalFilesPath, InstallBuilder.CustomizationFileName)))
            {
                // The customization file is a serialised DeployManifest carrying the package id,
                // the item's arguments and the origin URI.
                var written = (DeployManifest)new XmlSerializer(typeof(DeployManifest)).Deserialize(reader);
                Assert.Equal(sdp.PackageId, written.DeploymentData.OriginalUpdateId);
                Assert.Equal("/quiet", written.DeploymentData.CommandLineOptions);
                Assert.Equal("http://downloads.example/setup.exe", written.OriginalSite);
            }
        }

        [Fact]
        public void DeployManifest_WithTwoInstallables_ReadsBackWhatItWrote()
        {
            // Starts from the package's own installable and adds a second file of size 7.
            var manifest = new DeployManifest(TestPackages.NewPackage());
            manifest.AddInstallable(new InstallableFile(new Uri("http://downloads.example/patch.msp"), 7, false, "patch.msp"));
            var serializer = new XmlSerializer(typeof(DeployManifest));
            var written = new StringWriter();
            serializer.Serialize(written, manifest);

            var again = new StringWriter();
            // Serialising, reading back and serialising again must give identical text, so no
            // field is lost or reordered.
            serializer.Serialize(again, serializer.Deserialize(new StringReader(written.ToString())));

            Assert.Equal(written.ToString(), again.ToString());
        }


        [Fact]
        public void BuildSdkZipFile_ReportsAPackagerFailureWithThePackageTitle()
        {
            var sdp = TestPackages.NewPackage();
            // Every folder passed to the build points at the empty test folder.
            var package = new PackageInfo(sdp) { AdditionalFilesPath = _folder, DeploymentId = sdp.PackageId };
            package.DeployManifest = new DeployManifest(sdp, package);

            var error = Assert.Throws<BuilderException>(() => InstallBuilder.BuildSdkZipFile(package, _folder, _folder, _folder, "catalog.xml"));

            // The failure message names the package by its title.
            Assert.Contains("Tool 1.0", error.Message);
        }

        /// <summary>
        /// Packager output with one patch, one machine batch file, and two deployment files of
        /// types -1 and 0.
        /// </summary>
        private static OutputSchemaPatchDetailsConfigType PackagerOutput()
        {
            return new OutputSchemaPatchDetailsConfigType
            {
                PatchDetailsConfig = new OutputPatchDetailsConfigType
                {
                    Patches = new OutputPatchesType
                    {
                        Items = new[]
                        {
                            new OutputPatchType { FileName = "setup.exe", CalvavexFileName = "setup.bin", PatchURL = "http://downloads.example/setup.exe", FileSize = 5 },
                        },
                    },
                    Machines = new OutputMachinesType
                    {
                        Items = new[] { new OutputMachineType { BatchFileName = "setup.bat", BatchFileContents = "@echo off\r\nsetup.exe /quiet" } },
                    },
                    DeploymentFiles = new DeploymentFilesType
                    {
                        Items = new[]
                        {
                            new DeploymentFileType { Type = "-1", Source = "STDeploy.exe", Destination = "STDeploy.exe" },
                            new DeploymentFileType { Type = "0", Source = "setup.bat", Destination = "setup.bat" },
                        },
                    },
                },
            };
        }
    }
}
