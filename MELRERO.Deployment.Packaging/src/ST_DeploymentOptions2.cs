/*
 * Converts managed InstallationParameters into the unmanaged options struct passed to
 * IPackager.BuildDeploymentPackage. Create turns each string, nested struct and array into a
 * pointer or NativeArray allocated through the supplied GCHandleHolder, and ToNativeFlags packs
 * the boolean settings into one bitmask. The returned struct holds only pointers owned by that
 * holder, so the holder must stay alive until the native call has finished.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Cryptography.X509Certificates;
using MELRERO.Engines.Catalog;
using MELRERO.Engines.Crypto;
using MELRERO.Engines.Interop;
using MELRERO.Deployment.Packaging.Properties;
using Marshal = System.Runtime.InteropServices.Marshal;

namespace MELRERO.Deployment.Packaging
{
    /// <summary>
    /// Sequential layout with Pack = 8 and Unicode strings fixes the field order and alignment the
    /// native side reads, so fields must not be reordered, added or removed here alone.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    unsafe internal struct ST_DeploymentOptions2
    {
        /// <summary>
        /// Left as default(NativeArray) unless distribution servers are configured and at least one
        /// of them has a credential.
        /// </summary>
        internal NativeArray Credentials;
        /// <summary>
        /// Null when distribution servers are not configured.
        /// </summary>
        internal ST_DistributionServerConfiguration* DistributionServerConfig;
        internal NativeArray CustomActions;
        internal char* AdditionalMsiOptions;
        internal char* OfflineStatusHandlerPath;
        internal char* OnlineStatusHandlerPath;
        internal char* OnlineTrackingServiceUri;
        internal char* RemoteDialogTitleText;
        internal char* RemoteDialogCaptionText;
        internal char* TaskFolderPath;
        /// <summary>
        /// Each reboot pointer is null when the matching reboot options object is null.
        /// </summary>
        internal ST_SafeRebootOptions* PreDeploymentSafeRebootParams;
        internal ST_SafeRebootOptions* PostDeploymentSafeRebootParams;
        internal ST_DeploymentOptionsFlags Flags;

        /// <summary>
        /// Every pointer in the result comes from handles.Alloc or NativeArray.Create on the same
        /// holder.
        /// </summary>
        internal static ST_DeploymentOptions2 Create(GCHandleHolder handles,
            InstallationParameters installationParameters,
            X509Certificate2 certificate)
        {
            // Unspecified is rejected up front. Uninstall later becomes UninstallModeFlag, and any
            // other mode leaves that flag clear.
            if (installationParameters.DeployMode == DeployMode.Unspecified)
                throw new ArgumentOutOfRangeException(nameof(installationParameters), installationParameters.DeployMode, Resources.InvalidDeploymentMode);

            // AdditionalMsiOptions is never filled from the parameters. It always comes from
            // allocating a null string.
            var addlOptions = handles.Alloc((string)null);
            // The null-conditional passes null to Alloc when OfflineStatus is missing, and the
            // next two lines do the same when OnlineStatus is missing.
            var offlinePath = handles.Alloc(installationParameters.OfflineStatus?.StatusHandlerLibrary);
            var onlinePath = handles.Alloc(installationParameters.OnlineStatus?.StatusHandlerLibrary);
            var trackingServiceUri = handles.Alloc(installationParameters.OnlineStatus?.TrackingService.ToString());
            var remoteDialogTitle = handles.Alloc(installationParameters.RemoteDialogTitleText);
            var remoteDialogText = handles.Alloc(installationParameters.RemoteDialogDescriptionText);
            var taskFolderPath = handles.Alloc(installationParameters.TaskFolderPath);

            NativeArray credentials;
            // Only servers with a credential are packaged. For example, three configured servers
            // with one credential give a one-entry array.
            if (installationParameters.ConfiguredToUseDistributionServers && installationParameters.DistributionServerConfiguration.DistributionServers.Any(ds => ds.Credential != null))
            {
                var builder = new EncryptedCredentialsPackageBuilder();
                foreach (var distributionServer in installationParameters.DistributionServerConfiguration.DistributionServers.Where(ds => ds.Credential != null))
                {
                    builder.Add(distributionServer.Credential, distributionServer.Name);
                }

                // The credentials are encrypted with the certificate's public key, so this branch
                // needs a non-null certificate.
                var encryptedCredentials = builder.Build(certificate.PublicKey);
                credentials = NativeArray.Create(handles, encryptedCredentials, ST_EncryptedCredentials.Create);
            }
            else
            {
                credentials = default(NativeArray);
            }

            ST_DistributionServerConfiguration* distributionServerConfig;
            if (installationParameters.ConfiguredToUseDistributionServers)
            {
                // The managed struct is built first, and then handles.Alloc stores it and returns
                // the address cast to a typed pointer.
                var managedStruct = ST_DistributionServerConfiguration.Create(handles, installationParameters.DistributionServerConfiguration);
                distributionServerConfig = (ST_DistributionServerConfiguration*)handles.Alloc(managedStruct);
            }
            else
            {
                distributionServerConfig = null;
            }

            var rebootPreParams = (installationParameters.PreDeploymentRebootOptions == null) ? (ST_SafeRebootOptions*)null :
                (ST_SafeRebootOptions*)handles.Alloc(ST_SafeRebootOptions.Create(handles, installationParameters.PreDeploymentRebootOptions));
            var rebootPostParams = (installationParameters.PostDeploymentRebootOptions == null) ? (ST_SafeRebootOptions*)null :
                (ST_SafeRebootOptions*)handles.Alloc(ST_SafeRebootOptions.Create(handles, installationParameters.PostDeploymentRebootOptions));

            // Custom actions whose type is 0 are dropped. For example, types {0, 2, 0} leave a
            // single action to marshal.
            var customAcitons = installationParameters.CustomActionParameters.Where(c => c.CustomActionType != 0).ToArray();
            // The initializer order does not matter, because the memory layout follows the field
            // declarations above.
            return new ST_DeploymentOptions2
            {
                Credentials = credentials,
                DistributionServerConfig = distributionServerConfig,
                CustomActions = NativeArray.Create(handles, customAcitons, ST_CustomAction.Create),
                AdditionalMsiOptions = addlOptions,
                OnlineStatusHandlerPath = onlinePath,
                OnlineTrackingServiceUri = trackingServiceUri,
                OfflineStatusHandlerPath = offlinePath,
                RemoteDialogCaptionText = remoteDialogText,
                TaskFolderPath = taskFolderPath,
                RemoteDialogTitleText = remoteDialogTitle,
                PreDeploymentSafeRebootParams = rebootPreParams,
                PostDeploymentSafeRebootParams = rebootPostParams,
                Flags = ToNativeFlags(installationParameters),
            };
        }

        /// <summary>
        /// Starts from NotSetFlag and ORs in one bit for each setting that is on.
        /// </summary>
        private static ST_DeploymentOptionsFlags ToNativeFlags(InstallationParameters installationParameters)
        {
            var flags = ST_DeploymentOptionsFlags.NotSetFlag;
            // This test is inverted: BackupFilesFlag is set unless SuppressBackup is true. For
            // example, SuppressBackup false with QuietMode true gives BackupFilesFlag |
            // QuietModeFlag.
            if (!installationParameters.SuppressBackup)
                flags |= ST_DeploymentOptionsFlags.BackupFilesFlag;
            if (installationParameters.RemoveTempFiles)
                flags |= ST_DeploymentOptionsFlags.RemoveTempFilesFlag;
            if (installationParameters.QuietMode)
                flags |= ST_DeploymentOptionsFlags.QuietModeFlag;
            if (installationParameters.ShutdownExchange)
                flags |= ST_DeploymentOptionsFlags.ShutdownExchangeFlag;
            if (installationParameters.ShutdownSql)
                flags |= ST_DeploymentOptionsFlags.ShutdownSqlFlag;
            if (installationParameters.ShutdownIis)
                flags |= ST_DeploymentOptionsFlags.ShutdownIisFlag;
            // Only DeployMode.Uninstall sets this bit, since Create has already thrown for
            // Unspecified.
            if (installationParameters.DeployMode == DeployMode.Uninstall)
                flags |= ST_DeploymentOptionsFlags.UninstallModeFlag;
            if (installationParameters.PatchAllSqlInstances)
                flags |= ST_DeploymentOptionsFlags.PatchAllSqlInstancesFlag;
            if (installationParameters.RemoteDialogShown)
                flags |= ST_DeploymentOptionsFlags.RemoteDialogShownFlag;
            if (installationParameters.PostDeployRebootOnlyIfRequired)
                flags |= ST_DeploymentOptionsFlags.PostDeployRebootOnlyIfRequiredFlag;
            if (installationParameters.IsPostInstallationRebootExternal)
                flags |= ST_DeploymentOptionsFlags.PostDeployExternalRebootFlag;

            return flags;
        }
    }
}
