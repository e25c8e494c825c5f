/*
 * Checks two packaging types. MachineManifest records a user file as packager-built, copies it
 * under its bare file name, and refuses an empty machine name. InstallationParameters keeps its
 * reboot settings consistent with one another.
 */
using System;
using System.IO;
using MELRERO.Deployment.Packaging;
using Xunit;

namespace MELRERO.Deployment.Tests
{
    public class PackagingDataTests
    {
        [Fact]
        public void UserFilesAreCopiedUnderTheirOwnName()
        {
            var manifest = new MachineManifest("host1", 7);
            manifest.AddUserFile(Path.Combine("staging", "setup.cmd"));

            var file = Assert.Single(manifest.DeploymentFiles);
            Assert.Equal(FileType.PackagerBuilt, file.FileType);
            // The destination drops the folder, so "staging/setup.cmd" becomes "setup.cmd", while
            // Source keeps the full path.
            Assert.Equal("setup.cmd", file.Destination);
            Assert.Equal(Path.Combine("staging", "setup.cmd"), file.Source);
            Assert.ThrowsAny<ArgumentException>(() => new MachineManifest("", 7));
        }

        [Fact]
        public void RebootParametersExcludeEachOther()
        {
            // With RebootOption.None there are no post-deployment reboot options. Setting the
            // only-if-required flag then throws, and passing true for it to the constructor throws
            // ArgumentException.
            var none = new InstallationParameters(RebootOption.None, false);
            Assert.Null(none.PostDeploymentRebootOptions);
            Assert.Throws<InvalidOperationException>(() => none.PostDeployRebootOnlyIfRequired = true);
            Assert.Throws<ArgumentException>(() => new InstallationParameters(RebootOption.None, true));

            // The default constructor has reboot options, but marking the reboot as external then
            // throws.
            var safe = new InstallationParameters();
            Assert.NotNull(safe.PostDeploymentRebootOptions);
            Assert.Throws<InvalidOperationException>(() => safe.IsPostInstallationRebootExternal = true);

            // ExternallyInitiated with true sets both flags, and the deploy mode is Install.
            var external = new InstallationParameters(RebootOption.ExternallyInitiated, true);
            Assert.True(external.IsPostInstallationRebootExternal);
            Assert.True(external.PostDeployRebootOnlyIfRequired);
            Assert.Equal(DeployMode.Install, external.DeployMode);
        }
    }
}
