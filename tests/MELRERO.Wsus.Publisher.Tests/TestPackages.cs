/*
 * Provides a fresh SoftwareDistributionPackage on each call, so a test can change its package
 * without affecting any other test.
 */
using System;
using Microsoft.UpdateServices.Administration;

namespace MELRERO.Wsus.Publisher.Tests
{
    internal static class TestPackages
    {
        /// <summary>A command-line package of vendor Acme, product Tool, whose source is setup.exe.</summary>
        internal static SoftwareDistributionPackage NewPackage()
        {
            // The title, vendor and product name are what the publisher tests read back as the
            // update title and the category titles.
            var sdp = new SoftwareDistributionPackage { Title = "Tool 1.0", VendorName = "Acme" };
            sdp.ProductNames.Add("Tool");
            // Size 5 matches the five-character "MZ..." setup.exe files that the tests write.
            sdp.InstallableItems.Add(new CommandLineItem
            {
                Arguments = "/quiet",
                OriginalSourceFile = new FileForInstallableItem { FileName = "setup.exe", Size = 5, OriginUri = new Uri("http://downloads.example/setup.exe") },
            });
            return sdp;
        }
    }
}
