using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Dalrotia.SoftwareUpdater.Core.Base;
using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.Products;
using Xunit;

namespace Dalrotia.SoftwareUpdater.Core.Tests
{
    public class InstallManagerTests
    {
        [Fact]
        public void DownloadedInstallerRunsAndItsExitCodeGivesTheChangeState()
        {
            using (var folder = new TempFolder())
            {
                var installer = folder.File("setup.sh");
                File.WriteAllText(installer, "#!/bin/sh\nexit $#\n");
                Process.Start("chmod", "+x " + installer).WaitForExit();
                var info = new ProductInstallInfo { LocalPath = installer, DownloadExists = true };
                var product = new Product { DisplayName = "Editor", InstallInfos = new List<ProductInstallInfo> { info } };
                var manager = new InstallManager.InstallManager();
                var raised = new List<EProductChangeState>();
                manager.ProductChanged += (s, e) => raised.Add(e.ChangeState);

                // InstallParameter holds the package's file name, as 002 and 003 fill it: the installer gets no argument.
                info.InstallParameter = "setup.sh";
                Assert.Equal(EProductChangeState.Succeeded, manager.Install(product).ChangeState);
                File.WriteAllText(installer, "#!/bin/sh\nexit 5\n");
                var failed = manager.Install(product);
                Assert.Equal(EProductChangeState.Failed, failed.ChangeState);
                Assert.Equal(5, failed.ErrorCode);
                info.LocalPath = folder.File("missing.sh");
                Assert.Equal("No downloaded package to install", manager.Install(product).Error);
                Assert.Equal(new[] { EProductChangeState.Succeeded, EProductChangeState.Failed, EProductChangeState.Failed }, raised.ToArray());
            }
        }
    }
}
