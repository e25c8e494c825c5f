using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using MELRERO.Core;
using MELRERO.Engines.Catalog;
using MELRERO.Engines.Interop;

namespace MELRERO.Deployment.Packaging
{
    /// <summary>
    /// Builds deployment packages of patches through the native packager: it is initialized with a catalog and the patches,
    /// tells where a patch is downloaded from, checks a downloaded patch file's signature and builds the package.
    /// </summary>
    public sealed class DeploymentPackager : IDisposable
    {
        private IPackager _packager;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeploymentPackager"/> class.
        /// </summary>
        /// <param name="parameters">The catalog, the patches and where their files are.</param>
        /// <exception cref="PackagerException">The packager is not available or failed to initialize.</exception>
        public DeploymentPackager(DeploymentPackagerInitParameters parameters)
        {
            Argument.NotNull(parameters, nameof(parameters));

            Guid iid = typeof(IPackager).GUID;
            IPackager packager;
            try
            {
                Check(NativeMethods.CreatePackager(ref iid, out packager));
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                throw new PackagerException(e.Message, e);
            }

            _packager = packager;
            using (var handles = new GCHandleHolder())
            {
                var nativeParameters = ST_InitializeParameters2.Create(handles, parameters);
                try
                {
                    Check(_packager.Initialize(ref nativeParameters));
                }
                catch
                {
                    Dispose();
                    throw;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeploymentPackager"/> class.
        /// </summary>
        /// <param name="packagerId">The identity of this packaging run.</param>
        /// <param name="catalogPath">The path of the patch catalog.</param>
        /// <param name="customPatchFiles">The files of custom patches that the catalog does not hold.</param>
        /// <param name="patches">The patches to package.</param>
        /// <param name="vendorPatchesPath">The directory holding the vendors' patch files.</param>
        /// <param name="supportFilesPath">The directory holding the packager's support files.</param>
        /// <param name="verifyListOfSupportFiles">Whether the packager checks the list of support files.</param>
        public DeploymentPackager(Guid packagerId, string catalogPath, IEnumerable<string> customPatchFiles, IEnumerable<PatchSpecifier> patches,
            string vendorPatchesPath, string supportFilesPath, bool verifyListOfSupportFiles)
            : this(new DeploymentPackagerInitParameters(packagerId, catalogPath, patches)
            {
                CustomPatchFiles = new List<string>(customPatchFiles ?? Array.Empty<string>()),
                VendorPatchesPath = vendorPatchesPath,
                SupportFilesPath = supportFilesPath,
                VerifyListOfSupportFiles = verifyListOfSupportFiles
            })
        {
        }

        /// <summary>
        /// Tells where and how a patch's file is downloaded from its vendor.
        /// </summary>
        /// <param name="patch">The patch.</param>
        /// <returns>The patch's file.</returns>
        public unsafe InstallableFile RetrieveDownloadInformation(PatchSpecifier patch)
        {
            Argument.NotNull(patch, nameof(patch));

            var nativePatch = ST_InitializeParameters2.ToNative(patch);
            Check(Packager.GetDownloadInformation(ref nativePatch, out ST_VendorPatchLocator locator));

            string uri = locator.DownloadUri == null ? null : new string(locator.DownloadUri);
            return new InstallableFile(string.IsNullOrEmpty(uri) ? null : new Uri(uri), locator.FileSize, locator.IsSignedByVendor != 0,
                new string(locator.LocalFileName), (DownloadMethod)locator.DownloadMethod);
        }

        /// <summary>
        /// Checks the signature of a downloaded patch file.
        /// </summary>
        /// <param name="patch">The patch.</param>
        /// <param name="filePath">The downloaded file.</param>
        /// <returns><see langword="true"/> if the signature is valid.</returns>
        public unsafe bool IsPatchFileSignatureValid(PatchSpecifier patch, string filePath)
        {
            Argument.NotNull(patch, nameof(patch));
            Argument.NotNullOrEmpty(filePath, nameof(filePath));

            var nativePatch = ST_InitializeParameters2.ToNative(patch);
            short isValid;
            fixed (char* path = filePath)
                Check(Packager.IsPatchFileSignatureValid(ref nativePatch, path, out isValid));
            return isValid != 0;
        }

        /// <summary>
        /// Builds a deployment package.
        /// </summary>
        /// <param name="manifest">The machine and the patches to deploy.</param>
        /// <param name="installationParameters">How the patches are installed.</param>
        /// <param name="certificate">The certificate that distribution server credentials are encrypted to; needed only when there are such credentials.</param>
        /// <param name="packageDirectory">The directory the package is written to.</param>
        /// <param name="packageFileName">The file name of the package.</param>
        public unsafe void Build(PackageManifest manifest, InstallationParameters installationParameters, X509Certificate2 certificate,
            string packageDirectory, string packageFileName)
        {
            Argument.NotNull(manifest, nameof(manifest));
            Argument.NotNull(installationParameters, nameof(installationParameters));
            Argument.NotNullOrEmpty(packageFileName, nameof(packageFileName));

            using (var handles = new GCHandleHolder())
            {
                var nativeManifest = new ST_PackageManifest
                {
                    MachineName = handles.Alloc(manifest.MachineName),
                    MachineId = manifest.MachineId,
                    PatchesToDeploy = NativeArray.Create(handles, manifest.PatchesToDeploy ?? Array.Empty<PackagerPatch>(), ST_PackagerPatch.Create),
                    GroupPatchesToDeploy = NativeArray.Create(handles, manifest.GroupPatchesToDeploy ?? Array.Empty<GroupPatches>(), ST_GroupPatches.Create)
                };
                var options = ST_DeploymentOptions2.Create(handles, installationParameters, certificate);
                char* packagePath = handles.Alloc(Path.Combine(packageDirectory ?? string.Empty, packageFileName));
                Check(Packager.BuildDeploymentPackage(ref nativeManifest, packagePath, ref options));
            }
        }

        /// <summary>
        /// Releases the native packager.
        /// </summary>
        public void Dispose()
        {
            if (_packager != null)
            {
                if (Marshal.IsComObject(_packager))
                    Marshal.ReleaseComObject(_packager);
                _packager = null;
            }
        }

        private IPackager Packager => _packager ?? throw new ObjectDisposedException(nameof(DeploymentPackager));

        private static void Check(int hresult)
        {
            if (hresult < 0)
                throw new PackagerException(Marshal.GetExceptionForHR(hresult)?.Message, Marshal.GetExceptionForHR(hresult));
        }
    }
}
