/*
 * Loads publishing inputs from disk: a package definition XML file, which is parsed into a
 * PackageInfo, and an optional deployment manifest file, which Packager turns into a
 * BatchFileDeployManifest. GetPublishingContent checks both paths first and reports problems
 * through Trace rather than exceptions.
 */
namespace MELRERO.Wsus.Publisher
{
    using System;
    using System.IO;
    using MELRERO.Core.Diagnostics;
    using MELRERO.Wsus.Publisher.Packaging;

    public static class PackageFileAccessor
    {
        public static Tuple<PackageInfo, BatchFileDeployManifest> GetPublishingContent(string definitionFilePath, string deployManifestFilePath)
        {
            // Both paths are checked before returning, so every missing file gets its own error
            // line, not only the first.
            bool fileNotFound = false;
            if (!File.Exists(definitionFilePath))
            {
                fileNotFound = true;
                Trace.Out().Error("File not found: " + definitionFilePath);
            }

            if (!String.IsNullOrEmpty(deployManifestFilePath) && !File.Exists(deployManifestFilePath))
            {
                fileNotFound = true;
                Trace.Out().Error("File not found: " + deployManifestFilePath);
            }

            if (fileNotFound)
            {
                // A missing file yields a pair of nulls. A null or empty manifest path instead
                // yields a parsed package with a null second item.
                return new Tuple<PackageInfo, BatchFileDeployManifest>(null, null);
            }

            PackageInfo packageInfo = GetPackageInfo(definitionFilePath);

            BatchFileDeployManifest deployManifest = null;
            if (!String.IsNullOrEmpty(deployManifestFilePath))
            {
                deployManifest = Packager.BuildDeploymentManifest(File.ReadAllBytes(deployManifestFilePath));
            }

            return new Tuple<PackageInfo, BatchFileDeployManifest>(packageInfo, deployManifest);
        }

        public static PackageInfo GetPackageInfo(string definitionFilePath)
        {
            if (!File.Exists(definitionFilePath))
            {
                Trace.Out().Error("File not found: " + definitionFilePath);
                return null;
            }

            string xmlFragment = File.ReadAllText(definitionFilePath);

            // The raw XML text is kept on the result next to the parsed package.
            return new PackageInfo(PackageParser.CreateSoftwareDistributionPackage(xmlFragment))
            {
                XmlFragment = xmlFragment,
            };
        }
    }
}
