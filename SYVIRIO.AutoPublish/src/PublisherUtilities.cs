using Microsoft.UpdateServices.Administration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MELRERO.Core.IO;
using SYVIRIO.Branding;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.AutoUpdate;
using SYVIRIO.Controllers.Catalog;
using SYVIRIO.Controllers.Categories;
using SYVIRIO.Controllers.Licensing;
using SYVIRIO.Controllers.Settings;
using SYVIRIO.Controllers.Wmi;

namespace SYVIRIO.AutoPublish
{
    internal sealed class PublisherUtilities
    {
        private const int GuidByteCount = 16;
        private const int RevisionByteCount = 4;

        private readonly string _onBehalfOfSid;
        private readonly Guid _publicationId;
        private readonly SettingsData _settingsData;

        public PublisherUtilities(Guid publicationId, string onBehalfOfSid, SettingsData settingsData)
        {
            _publicationId = publicationId;
            _onBehalfOfSid = onBehalfOfSid;
            _settingsData = settingsData;
        }

        internal static bool IsDebugMode
        {
            get
            {
#if DEBUG            
                return true;
#else
                return false;
#endif
            }
        }

        public static IReadOnlyList<UpdateRevisionId> GetUpdateRevisionIdList(string updateRevisionIdsFileName)
        {
            var updateRevisionIds = new List<UpdateRevisionId>();
            if (string.IsNullOrEmpty(updateRevisionIdsFileName) || !File.Exists(updateRevisionIdsFileName))
            {
                Logging.WriteLog(Properties.Resources.ErrorReadingFileX_1, updateRevisionIdsFileName);
                return null;
            }

            bool error = false;
            int streamReadBytes;
            using (FileStream serializedUpdates = File.Open(updateRevisionIdsFileName, FileMode.Open))
            {
                var guidBuffer = new byte[GuidByteCount];
                var revisionBuffer = new byte[RevisionByteCount];

                while ((streamReadBytes = serializedUpdates.GreedyRead(guidBuffer, 0, GuidByteCount)) == GuidByteCount)
                {
                    if (serializedUpdates.GreedyRead(revisionBuffer, 0, RevisionByteCount) == RevisionByteCount)
                    {
                        updateRevisionIds.Add(new UpdateRevisionId(new Guid(guidBuffer), BitConverter.ToInt32(revisionBuffer, 0)));
                    }
                    else
                    {
                        error = true;
                        break;
                    }
                }
            }

            DeleteInputFile(updateRevisionIdsFileName);
            
            if (error || streamReadBytes != 0)
            {
                Logging.WriteLog(Properties.Resources.ErrorReadingFileX_1, updateRevisionIdsFileName);
                return null;
            }

            return updateRevisionIds;
        }

        internal async Task CheckForProgramUpdateAsync()
        {
            if (!_settingsData.RunDisconnected)
            {
                AutoUpdateResult autoUpdateResult = await AutoUpdateClient.CheckForUpdateAsync(CancellationToken.None).ConfigureAwait(false);
                EndOfLifeMessage endOfLifeMessage = autoUpdateResult?.FindCurrentMessage();
                if (endOfLifeMessage != null)
                {
                    Logging.WriteLog(Properties.Resources.WarningMessage_1, autoUpdateResult.EndOfLifeString(endOfLifeMessage));
                }
            }
        }

        internal static bool CheckLicense()
        {
            if (Licensing.IsLicensed)
            {
                return true;
            }
            Logging.WriteLog(Licensing.IsUnregistered ? Properties.Resources.LicenseError_1 : Properties.Resources.LicenseExpiredError_1, Branded.ShortProductName);
            return false;
        }

        internal static void DeleteInputFile(string filePath)
        {
            if (!IsDebugMode)
            {
                File.Delete(filePath);
            }
        }

        internal static IReadOnlyList<Category> GetCategoriesToRemove(string categoryListFileName, ISccmConnection sccmConnection)
        {
            if (string.IsNullOrEmpty(categoryListFileName) || !File.Exists(categoryListFileName))
            {
                Logging.WriteLog(Properties.Resources.ErrorReadingFileX_1, categoryListFileName);
                return null;
            }

            string categoryIdentifiers = File.ReadAllText(categoryListFileName);
            string[] categoriesIdsToDelete = categoryIdentifiers.Split(',');
            DeleteInputFile(categoryListFileName);

            IReadOnlyList<Category> categories;
            using (var sccmCommands = new SccmCommands(sccmConnection))
            {
                categories = sccmCommands.FindCategorySubscriptions();
            }

            return categories.Where(category => categoriesIdsToDelete.Contains(category.CategoryInstanceUniqueId)).ToArray();
        }

        internal void InitializeProxy()
        {
            ProxyConfiguration.Configure(_settingsData, _onBehalfOfSid);
        }

        internal void OverrideOfflineSettings(bool offline)
        {
            _settingsData.RunDisconnected = offline;
            if (offline)
            {
                Logging.WriteLog(Properties.Resources.RunningOffline);
            }
        }

        internal static void SetWorkingDirectory()
        {
            string workingDirectory = Path.Combine(global::SYVIRIO.Controllers.PropertiesController.DataFilesLocation, "Packager");
            if (!Directory.Exists(workingDirectory))
            {
                Directory.CreateDirectory(workingDirectory);
            }
            Directory.SetCurrentDirectory(workingDirectory);
        }

        internal static bool TrialLicenseLimitedExceeded(global::MELRERO.Wsus.Publisher.PackageInfo info)
        {
            bool limited = false;
            if (Licensing.IsTrialActive)
            {
                TrialLicenseInfo counts = CatalogManager.STProductCounts(new[] { info.VendorProduct });
                limited = counts.PublishedProducts >= Licensing.MaxTrialProducts && counts.NewProducts > 0;
            }
            return limited;
        }

        internal Task UpdateOrAddStatusAsync(global::MELRERO.Wsus.Publisher.WsusUpdate wsusUpdate, global::MELRERO.Wsus.Publisher.OperationStatus status, string details)
        {
            return ActiveOperationStates.UpdateOrAddAsync(_publicationId, wsusUpdate.UniqueId, wsusUpdate.Title, status, details, CancellationToken.None);
        }

        internal Task UpdateOrAddStatusAsync(global::MELRERO.Wsus.Publisher.PackageInfo packageInfo, global::MELRERO.Wsus.Publisher.OperationStatus status, string details)
        {
            return ActiveOperationStates.UpdateOrAddAsync(_publicationId, packageInfo.UniqueId, packageInfo.Title, status, details, CancellationToken.None);
        }
    }
}
