/*
 * Appends one serialized DiaryEntryRaw per line to the diary file. Each public method fills a
 * fixed set of fields for its entry kind and leaves the rest empty. AddEntry builds the record
 * with a UTC timestamp, serializes it, and appends it under a process-wide lock. Only after a
 * successful write does it pass the line to InternalDiaryEventProxy, which tells its listeners. A
 * failed write is logged and the caller is not told.
 */
using System;
using System.IO;
using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.Core.Base;
using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.Interfaces;
using Dalrotia.SoftwareUpdater.Core.Utils;
using NLog;

namespace Dalrotia.SoftwareUpdater.DiaryStats
{
    /// <summary>
    /// Adds entries to the diary file, one serialized DiaryEntryRaw a line.
    /// </summary>
    public class DiaryWriter : IDiaryWriter
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Static, so every writer in this process shares it and their appends never interleave; it
        /// does not cover other processes.
        /// </summary>
        private static readonly object FileLock = new object();
        private readonly string diaryFilePath;

        public DiaryWriter(string diaryFilePath = null)
        {
            // A null path means the product's diary path, the same default DiaryReader uses.
            this.diaryFilePath = diaryFilePath ?? ProductInfo.FullDiaryFilePath;
        }

        public void AddProductOutdatedEntry(string product, string version, string latestVersion, string nameAndArchitecture)
        {
            // The latest version goes into OtherVersion.
            AddEntry(DiaryEntryType.ProductOutdated, product, version, latestVersion, string.Empty, nameAndArchitecture);
        }

        public void AddProductsOutdatedCount(string text, int count)
        {
            // The text and count are joined into Param: "Outdated: " and 3 give "Outdated: 3".
            AddEntry(DiaryEntryType.ProductsOutdatedCount, string.Empty, string.Empty, string.Empty, text + count, string.Empty);
        }

        public void AddAllUptodateEntry()
        {
            AddEntry(DiaryEntryType.AllUptodate, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        public void AddProductLinkClicked(string product, string version, string url)
        {
            // The clicked URL is kept in Param.
            AddEntry(DiaryEntryType.ProductLinkClicked, product, version, string.Empty, url, string.Empty);
        }

        public void AddProductUninstallTriggeredEntry(string product, string version, string nameAndArchitecture)
        {
            // The uninstall, modify and repair entries below fill the same fields and differ only
            // in type.
            AddEntry(DiaryEntryType.UninstallTriggered, product, version, string.Empty, string.Empty, nameAndArchitecture);
        }

        public void AddProductModifyTriggeredEntry(string product, string version, string nameAndArchitecture)
        {
            AddEntry(DiaryEntryType.ModifyTriggered, product, version, string.Empty, string.Empty, nameAndArchitecture);
        }

        public void AddProductRepairTriggeredEntry(string product, string version, string nameAndArchitecture)
        {
            AddEntry(DiaryEntryType.RepairTriggered, product, version, string.Empty, string.Empty, nameAndArchitecture);
        }

        private void AddEntry(DiaryEntryType type, string product, string version, string otherVersion, string param, string nameAndArchitecture)
        {
            // Nulls become empty strings, so each line carries every field.
            var entry = new DiaryEntryRaw
            {
                EntryType = type,
                EntryDateTime = DateTime.UtcNow,
                Product = product ?? string.Empty,
                Version = version ?? string.Empty,
                OtherVersion = otherVersion ?? string.Empty,
                Param = param ?? string.Empty,
                NameAndArchitecture = nameAndArchitecture ?? string.Empty
            };
            // Serialized before the lock is taken, so the lock covers only the file work.
            var line = Helper.SerializeObject<DiaryEntryRaw>(entry);
            try
            {
                lock (FileLock)
                {
                    // Creates the folder on first use; if it already exists, nothing changes.
                    Directory.CreateDirectory(Path.GetDirectoryName(diaryFilePath));
                    // Appends, so earlier entries are kept.
                    File.AppendAllText(diaryFilePath, line + Environment.NewLine);
                }
            }
            catch (Exception e)
            {
                // The entry is lost and no notice is sent.
                Logger.Error("Diary entry not written: " + e.Message);
                return;
            }
            // Runs outside the lock, so listeners do not hold up other writers.
            InternalDiaryEventProxy.Instance.OnNewEntryAdded(this, line);
        }
    }
}
