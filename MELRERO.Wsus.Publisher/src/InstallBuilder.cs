/*
 * Turns a software distribution package into a deployment package built by the SDK packager, then
 * rewrites the package XML so its installer runs that package. CreateCustomPatch writes custom
 * patch XML to a temporary file and records the deployment id, region and file name on the
 * PackageInfo. PrepareSdkPackagerFiles renames the vendor file, writes DeployManifest.xml, and
 * gathers the support, user and custom patch files in the additional-files folder. BuildSdkZipFile
 * passes these to DeploymentPackager to produce deployPackage.zip, and ReplaceInstallerNode swaps
 * the first installer node for a command line that runs STDeploy.exe on that zip.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

using Microsoft.UpdateServices.Administration;

using MELRERO.Core;
using MELRERO.Deployment.Packaging;
using MELRERO.Wsus.Publisher.Packaging;
using MELRERO.Wsus.Publisher.Properties;

namespace MELRERO.Wsus.Publisher
{
  public static class InstallBuilder
  {
    /// <summary>
    /// These are copied from the data files folder into each package's additional-files folder, and
    /// a missing one makes File.Copy throw.
    /// </summary>
    private static readonly string[] SupportFiles =
    {
      "7z.dll",
      "STDeploy.exe",
      "CL5.exe",
      "SafeReboot.exe",
      "SafeReboot64.exe",
    };

    /// <summary>
    /// Installer node template whose only placeholder, {0}, receives the base folder; the
    /// &amp;quot; entities keep the inner quotes valid inside the Arguments attribute. Exit code 0
    /// means success without reboot, 3010 means success with reboot, and any other code falls to
    /// the Failed default.
    /// </summary>
    private const string DependentActionCommandLine = @"<cmd:CommandLineInstallerData Program=""STDeploy.exe"" Arguments=""package=&quot;deployPackage.zip&quot; removeStaging=&quot;yes&quot; baseDir=&quot;{0}&quot;"" DefaultResult=""Failed"" RebootByDefault=""false"" xmlns:cmd=""http://schemas.microsoft.com/wsus/2005/04/CorporatePublishing/Installers/CommandLineInstallation.xsd"">
<cmd:ReturnCode Code=""0"" Result=""Succeeded""  Reboot=""false"" xmlns:cmd=""http://schemas.microsoft.com/wsus/2005/04/CorporatePublishing/Installers/CommandLineInstallation.xsd"" />
<cmd:ReturnCode Code=""3010"" Result=""Succeeded""  Reboot=""true"" xmlns:cmd=""http://schemas.microsoft.com/wsus/2005/04/CorporatePublishing/Installers/CommandLineInstallation.xsd"" />
</cmd:CommandLineInstallerData>";

    public const string CustomizationFileName = "DeployManifest.xml";
    public const string CustomPatchXmlFileName = "CustomPatch.xml";

    /// <summary>
    /// IsMetadataOnly compares this origin address against the first file of an update's first
    /// installable item.
    /// </summary>
    public const string MetadataOnlyOriginSite = "http://UpdatesPublisherMetadataOnlySoftwareUpdate/";

    internal static void BuildSdkZipFile(PackageInfo packageInfo, string dataFilesLocation, string patchFolder, string supportFilesFolder, string catalogFileName)
    {
      Trace.Out().Information("Building the SDK Zip file");
      try
      {
        var deploymentId = packageInfo.DeploymentId;
        // A region id of 0 means none was set, so the region for "en" is used instead.
        var deploymentRegionId = packageInfo.DeploymentRegionId == 0 ? Region.RegionId("en") : packageInfo.DeploymentRegionId;

        var patchSpecifier = new PatchSpecifier[]
        {
          new PatchSpecifier(deploymentId, false, deploymentRegionId),
        };

        // Takes the first 8 hex digits of the deployment id as a number: for an id beginning
        // 0000abcd- the hash is 0xABCD, which is 43981. Eight hex digits are at most 0xFFFFFFFF,
        // so the long never overflows or goes negative.
        var hash = long.Parse(
            deploymentId.ToString("D", CultureInfo.InvariantCulture).Substring(0, 8),
            NumberStyles.HexNumber, CultureInfo.InvariantCulture);

        var patchList = new PackagerPatch[]
        {
          new PackagerPatch(null, patchSpecifier[0], hash),
        };

        // A blank path means there is no custom patch, so an empty array is passed instead of one
        // blank entry.
        var customPatches = string.IsNullOrWhiteSpace(packageInfo.CustomPatchFilePath)
          ? Array.Empty<string>()
          : new string[] { packageInfo.CustomPatchFilePath };

        var catalogPath = Path.Combine(dataFilesLocation, catalogFileName);

        var initParams = new DeploymentPackagerInitParameters(Guid.NewGuid(), catalogPath, patchSpecifier)
        {
          CustomPatchFiles = customPatches,
          VendorPatchesPath = patchFolder,
          SupportFilesPath = supportFilesFolder,
          VerifyListOfSupportFiles = false
        };

        using (var packager = new DeploymentPackager(initParams))
        {
          var installationParams = new InstallationParameters(RebootOption.ABI_RebootOption_RebootIfNeeded, true);
          installationParams.QuietMode = true;
          installationParams.DeployMode = DeployMode.ABI_DeployMode_Silent;

          // Pre-install commands are added before post-install commands, each group in list order.
          // Custom actions and user files are set only when their lists are not empty.
          if (packageInfo.DeployManifest.CustomScriptData != null)
          {
            var scriptData = packageInfo.DeployManifest.CustomScriptData;
            var customParams = new List<CustomActionParameter>();
            if (scriptData.PreInstallScript != null && scriptData.PreInstallScript.Count > 0)
            {
              customParams.AddRange(scriptData.PreInstallScript.Cast<string>()
                .Select((preCommand) => new CustomActionParameter(CustomActionType.ABI_custActionBefore, preCommand)));
            }
            if (scriptData.PostInstallScript != null && scriptData.PostInstallScript.Count > 0)
            {
              customParams.AddRange(scriptData.PostInstallScript.Cast<string>()
                .Select((postCommand) => new CustomActionParameter(CustomActionType.ABI_custActionAfter, postCommand)));
            }

            if (customParams.Any())
            {
              installationParams.SetCustomActionParameters(customParams);
            }

            if (packageInfo.DeployManifest.CustomScriptData.UserFiles != null && packageInfo.DeployManifest.CustomScriptData.UserFiles.Count > 0)
            {
              installationParams.SetUserFiles(packageInfo.DeployManifest.CustomScriptData.UserFiles.Cast<string>());
            }
          }

          // Build the package manifest
          var manifest = new PackageManifest(
            packageInfo.DeployManifest.MachineName,
            packageInfo.DeployManifest.MachineId,
            patchList);

          // The additional-files folder is the one PrepareSdkPackagerFiles fills with
          // DeployManifest.xml, the support files, the user files and customPatch.xml.
          packager.Build(manifest, installationParams, null, packageInfo.AdditionalFilesPath, "deployPackage.zip");
        }
      }
      catch (Exception ex)
      {
        // COM and packager failures are wrapped in a BuilderException that names the package
        // title. Anything else is traced and rethrown with its original stack.
        if (ex is System.Runtime.InteropServices.COMException || ex is PackagerException)
        {
          throw new BuilderException(string.Format(CultureInfo.CurrentCulture, Resources.ErrorBuildingDeploymentPackage_1, packageInfo.Title), ex);
        }
        Trace.Out().Error(ex, packageInfo.Title);
        throw;
      }
    }

    internal static void CreateCustomPatch(PackageInfo package, SoftwareDistributionPackage sdp)
    {
      Trace.Out().Information("Creating Custom Patch");
      var customPatch = new CustomPatch(sdp);
      package.CustomPatchFilePath = Path.GetTempFileName();
      // The XML goes into a fresh temporary file; PrepareSdkPackagerFiles later copies it into the
      // additional-files folder and deletes this temporary copy.
      File.WriteAllText(package.CustomPatchFilePath, customPatch.CreateXml());

      package.DeploymentId = package.UniqueId;
      package.DeploymentRegionId = customPatch.RegionId;
      package.DeploymentFileName = customPatch.BaseFileName;
    }

    /// <summary>
    /// Executes multiple tasks:
    ///  Get the location of the patch file and rename to the expected value by the SDK tools.
    ///  Create the DeployManifest.xml file.
    ///  Copy the support files in the support directory.
    ///  Copy the user-defined custom files in the additional files folder.
    /// </summary>
    /// <param name="package"></param>
    internal static void PrepareSdkPackagerFiles(PackageInfo package, string dataFilesLocation, string patchFolder)
    {
      Argument.NotNull(package, "package");
      Trace.Out().Information(Resources.ProcessingDependentActions_1, package.Title);

      // Backwards compatibility...
      var compressedFile = Directory.GetFiles(patchFolder).FirstOrDefault();

      // Make sure that the file passed in exists and the supplied file name has a value.
      if (compressedFile != null &&
          File.Exists(compressedFile) &&
          !string.IsNullOrEmpty(package.DeploymentFileName))
      {
        // We need to rename the file so its in accordance with the SDK. Example: 9799895b-8712-49e3-8c9d-1c89c53b3412_cd8c7318-98ad-475c-91e8-8bbdde57a658_1033.bin
        var fileName = Path.Combine(Path.GetDirectoryName(compressedFile), package.DeploymentFileName);

        // The rename is skipped when the name already matches, ignoring case. File.Move throws if
        // a different file already has the target name.
        if (!string.Equals(compressedFile, fileName, StringComparison.OrdinalIgnoreCase))
        {
          Trace.Out().Information(string.Format(CultureInfo.CurrentCulture, "Renaming patch file from {0} to {1}", compressedFile, package.DeploymentFileName));
          File.Move(compressedFile, fileName);
        }
      }

      // Create customize xml. (DeployManifest.xml)
      Trace.Out().Information("Adding DeployManifest and support files");
      SerializeDeployManifest(package);

      // Copy the support files into the deployment folder.
      foreach (var item in SupportFiles)
      {
        // Support files overwrite any copies already present, so a second run into the same folder
        // does not fail on them.
        File.Copy(Path.Combine(dataFilesLocation, item), Path.Combine(package.AdditionalFilesPath, item), true);
      }

      if (package.DeployManifest.CustomScriptData?.UserFiles != null && package.DeployManifest.CustomScriptData.UserFiles.Count > 0)
      {
        Trace.Out().Information("Adding user-defined files");
        foreach (var userFile in package.DeployManifest.CustomScriptData.UserFiles)
        {
          // Copied without overwrite, so two user files with the same name from different folders
          // make the second copy throw.
          File.Copy(userFile, Path.Combine(package.AdditionalFilesPath, Path.GetFileName(userFile)));
        }
      }

      // If there is custom patch xml then persist it.
      if (!string.IsNullOrEmpty(package.CustomPatchFilePath)) {
        // After the copy the temporary file is deleted and CustomPatchFilePath points at this
        // copy, which is the path BuildSdkZipFile passes to the packager as a custom patch.
        var filePath = Path.Combine(package.AdditionalFilesPath, "customPatch.xml");
        File.Copy(package.CustomPatchFilePath, filePath);
        File.Delete(package.CustomPatchFilePath);
        package.CustomPatchFilePath = filePath;
      }
    }

    internal static string ReplaceInstallerNode(PackageInfo packageInfo, string deploymentFolder)
    {
      Argument.NotNull(packageInfo, "packageInfo");
      Trace.Out().Information("Modifying the SDP for the SDK Packager");

      var sdpContents = packageInfo.XmlFragment;

      var (installerNodeStart, length) = FindInstallerNode(sdpContents);
      // Without a command-line, MSI or MSP installer node there is nothing to replace, so null is
      // returned.
      if (installerNodeStart < 0)
      {
        return null;
      }

      var newNodeCommandLine = string.Format(CultureInfo.InvariantCulture, DependentActionCommandLine, deploymentFolder);

      // The node is cut out and the new one is inserted at the same index, so the text before and
      // after it stays unchanged.
      return sdpContents
          .Remove(installerNodeStart, length)
          .Insert(installerNodeStart, newNodeCommandLine);
    }

    /// <summary>
    /// The batch script that installs the SDP's first item from the deployment folder: the command line program,
    /// msiexec /i for an MSI or msiexec /p for an MSP, each with the item's own arguments; it returns the
    /// installer's exit code.
    /// </summary>
    internal static string BuildNewBatchScript(SoftwareDistributionPackage sdp)
    {
      Argument.NotNull(sdp, "sdp");
      var item = sdp.InstallableItems.FirstOrDefault();
      // An SDP with no installable items has nothing to install, so this throws instead of
      // producing an empty script.
      if (item == null)
      {
        throw new InvalidOperationException(Resources.InvalidSdpXml);
      }

      var fileName = item.OriginalSourceFile?.FileName;
      var arguments = sdp.InstallCommandLine() ?? string.Empty;
      string command;
      switch (item)
      {
        case WindowsInstallerItem _:
          // %~dp0 expands to the folder of the running batch file, with a trailing backslash, so
          // the installer is found beside the script wherever that folder is placed.
          command = string.Format(CultureInfo.InvariantCulture, "msiexec.exe /i \"%~dp0{0}\" {1}", fileName, arguments);
          break;
        case WindowsInstallerPatchItem _:
          command = string.Format(CultureInfo.InvariantCulture, "msiexec.exe /p \"%~dp0{0}\" {1}", fileName, arguments);
          break;
        default:
          command = string.Format(CultureInfo.InvariantCulture, "\"%~dp0{0}\" {1}", fileName, arguments);
          break;
      }

      // TrimEnd drops the trailing space left when there are no arguments: for an MSI item named
      // setup.msi with none, the middle line is msiexec.exe /i "%~dp0setup.msi".
      return string.Join(Environment.NewLine, "@echo off", command.TrimEnd(), "exit /b %ERRORLEVEL%");
    }

    internal static void SerializeDeployManifest(PackageInfo package)
    {
      var xmlSerializer = new XmlSerializer(typeof(DeployManifest));

      // StreamWriter creates or overwrites DeployManifest.xml in the additional-files folder, and
      // the using block flushes and closes it once serialization ends.
      using (TextWriter writer = new StreamWriter(Path.Combine(package.AdditionalFilesPath, CustomizationFileName)))
      {
        xmlSerializer.Serialize(writer, package.DeployManifest);
      }
    }

    private static (int startIndex, int length) FindInstallerNode(string sdpXml)
    {
      Argument.NotNull(sdpXml, "sdpXml");

      // Finds the first command line, MSI or MSP installer node of the SDP, so that it can be
      // replaced by a node that runs the deployment package.

      var nodeIndex = -1;
      var installerName = string.Empty;

      // Kinds are tried in this fixed order, so a command-line node wins even if an MSI or MSP
      // node comes earlier in the XML. Within a kind, the first occurrence is used.
      foreach (var installer in new string[]
      {
                "cmd:CommandLineInstallerData",
                "msi:MsiInstallerData",
                "msp:MspInstallerData"
      })
      {
        nodeIndex = sdpXml.IndexOf("<" + installer, StringComparison.Ordinal);

        if (nodeIndex >= 0)
        {
          installerName = installer;
          break;
        }
      }

      if (nodeIndex < 0)
      {
        return (nodeIndex, 0);
      }

      var lookLocation = "</" + installerName + ">";

      var end = sdpXml.IndexOf(lookLocation, nodeIndex, StringComparison.Ordinal);

      if (end < 0)
      {
        // Without a closing tag the node is taken to end at the first > after its start, which
        // fits a self-closing element.
        end = sdpXml.IndexOf(">", nodeIndex, StringComparison.Ordinal);
      }
      else
      {
        // End becomes the index of the closing tag's last character. For a node at 10 whose
        // 23-character </msi:MsiInstallerData> starts at 50, end is 72 and the length returned is
        // 72 - 10 + 1 = 63.
        end += lookLocation.Length - 1;
      }

      return (nodeIndex, end - nodeIndex + 1);
    }
  }
}
