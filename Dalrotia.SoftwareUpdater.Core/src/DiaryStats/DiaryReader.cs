/*
 * Reads the diary file line by line into DiaryEntry objects. Blank lines are dropped, each
 * remaining line goes through the serialization helper, and nulls are discarded before each raw
 * entry is wrapped.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dalrotia.SoftwareUpdater.Core;
using Dalrotia.SoftwareUpdater.Core.Base;
using Dalrotia.SoftwareUpdater.Core.Utils;

namespace Dalrotia.SoftwareUpdater.DiaryStats
{
    /// <summary>
    /// Reads the diary file written by DiaryWriter; lines that do not read as an entry are skipped.
    /// </summary>
    public class DiaryReader
    {
        private readonly string diaryFilePath;

        public DiaryReader(string diaryFilePath = null)
        {
            // A null path means the product's diary path.
            this.diaryFilePath = diaryFilePath ?? ProductInfo.FullDiaryFilePath;
        }

        public IEnumerable<DiaryEntry> LoadDiaryEntries()
        {
            // A missing diary gives an empty list, not an error.
            if (!File.Exists(diaryFilePath))
            {
                return new List<DiaryEntry>();
            }
            // ToList reads and parses the whole file during this call, not lazily; the "as" cast
            // drops any line the helper returns as null or as another type.
            return File.ReadAllLines(diaryFilePath)
                .Where(line => !string.IsNullOrWhiteSpace(line))
                .Select(line => Helper.DeserializeObject<DiaryEntryRaw>(line) as DiaryEntryRaw)
                .Where(raw => raw != null)
                .Select(raw => new DiaryEntry(raw))
                .ToList();
        }
    }
}
