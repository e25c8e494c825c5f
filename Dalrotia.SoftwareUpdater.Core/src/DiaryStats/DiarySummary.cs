using System.Linq;
using Dalrotia.SoftwareUpdater.Core.Enums;

namespace Dalrotia.SoftwareUpdater.DiaryStats
{
    /// <summary>
    /// Figures taken from the diary: how many successful updates it records.
    /// </summary>
    public class DiarySummary
    {
        public DiarySummary(string diaryFilePath)
        {
            Load(diaryFilePath);
        }

        public int TotalUpdatedAppDetections { get; private set; }

        /// <summary>
        /// Reads the diary at the path (null: the product's diary) and recounts.
        /// </summary>
        public void Load(string diaryFilePath)
        {
            TotalUpdatedAppDetections = new DiaryReader(diaryFilePath).LoadDiaryEntries()
                .Count(entry => entry.EntryType == DiaryEntryType.SuccessfullUpdate);
        }
    }
}
