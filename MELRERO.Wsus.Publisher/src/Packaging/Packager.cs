/*
 * Turns packager SDK output XML into a BatchFileDeployManifest. BuildDeploymentManifest
 * deserializes the bytes with XmlSerializer. BuildManifestFromPackage then maps the first
 * machine's batch file to the install script, each patch that has a file name and URL to an
 * installable, and each deployment file to a FileManifest.
 */
namespace MELRERO.Wsus.Publisher.Packaging
{
    using System.IO;
    using System.Xml.Serialization;
    using MELRERO.Core;
    using MELRERO.Core.Diagnostics;
    using MELRERO.Deployment.Packaging;
    using PackagerSdkConfig = MELRERO.PackagerSDK.Config;
    using MELRERO.Deployment;

    public static class Packager
    {
        public static BatchFileDeployManifest BuildDeploymentManifest(byte[] serializedXml)
        {
            // The stream wraps the given bytes and is disposed once the manifest has been built.
            using (var stream = new MemoryStream(serializedXml))
            {
                var patchDetails = new XmlSerializer(typeof(PackagerSdkConfig.OutputSchemaPatchDetailsConfigType));
                return BuildManifestFromPackage((PackagerSdkConfig.OutputSchemaPatchDetailsConfigType)patchDetails.Deserialize(stream));
            }
        }

        private static BatchFileDeployManifest BuildManifestFromPackage(PackagerSdkConfig.OutputSchemaPatchDetailsConfigType packageObjectModel)
        {
            Argument.NotNull(packageObjectModel, "packageObjectModel");

            // A result with no patches returns before the machines and deployment files are read.
            if (packageObjectModel.PatchDetailsConfig.Patches.Items == null)
            {
                Trace.Out().Verbose("No patches in result.");
                return new BatchFileDeployManifest("WsusMachine", 1, null);
            }

            BatchFileInstallScript installScript = null;

            // The SDK may return an empty string or a single script
            if (packageObjectModel.PatchDetailsConfig.Machines.Items.Length != 0)
            {
                // Only the first machine entry is used, and any others are ignored.
                PackagerSdkConfig.OutputMachineType machineType = packageObjectModel.PatchDetailsConfig.Machines.Items[0];
                installScript = new BatchFileInstallScript(machineType.BatchFileContents, machineType.BatchFileName);
            }
            // The manifest uses the same fixed machine name and id as the package-based
            // constructor of BatchFileDeployManifest.
            var manifest = new BatchFileDeployManifest("WsusMachine", 1, installScript);

            foreach (PackagerSdkConfig.OutputPatchType outputPatch in packageObjectModel.PatchDetailsConfig.Patches.Items)
            {
                // A patch missing either value is skipped with a warning naming its bulletin,
                // rather than failing the build.
                if (!string.IsNullOrEmpty(outputPatch.CalvavexFileName) && !string.IsNullOrEmpty(outputPatch.PatchURL))
                {
                    var installableFile = new InstallableFile(new System.Uri(outputPatch.PatchURL), outputPatch.FileSize, outputPatch.UninstallAvailable, outputPatch.FileName);

                    manifest.AddInstallable(installableFile);
                }
                else
                {
                    Trace.Out().Warning("Null patch data returned for '{0}'.", outputPatch.BulletinID);
                }
            }

            foreach (PackagerSdkConfig.DeploymentFileType file in packageObjectModel.PatchDetailsConfig.DeploymentFiles.Items)
            {
                FileType fileType;
                // Type codes map -1 to Static and 0 to Output. Any other code throws and aborts
                // the whole manifest.
                switch (file.Type)
                {
                    case "-1":
                        fileType = FileType.Static;
                        break;

                    case "0":
                        fileType = FileType.Output;
                        break;

                    default:
                        throw new InvalidDataException("Unexpected file type.");
                }
                manifest.AddFile(new FileManifest(fileType, file.Source, file.Destination));
            }

            return manifest;
        }
    }
}
