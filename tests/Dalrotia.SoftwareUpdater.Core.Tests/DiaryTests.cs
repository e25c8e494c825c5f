using System.Collections.Generic;
using System.Linq;
using Dalrotia.SoftwareUpdater.Core.Base;
using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.Utils;
using Dalrotia.SoftwareUpdater.DiaryStats;
using Xunit;

namespace Dalrotia.SoftwareUpdater.Core.Tests
{
    public class DiaryTests
    {
        [Fact]
        public void WrittenEntriesAreReadBackAndAnnounced()
        {
            using (var folder = new TempFolder())
            {
                var diaryFile = folder.File("diary.json");
                var announced = new List<string>();
                InternalDiaryEventProxy.Instance.NewEntryAdded += (s, e) => announced.Add(e);
                var writer = new DiaryWriter(diaryFile);

                writer.AddProductsOutdatedCount("Number of outdated products: ", 1);
                writer.AddProductOutdatedEntry("Editor", "1.0", "2.0", "Editor-x64");

                var entries = new DiaryReader(diaryFile).LoadDiaryEntries().ToList();
                Assert.Equal(new[] { DiaryEntryType.ProductsOutdatedCount, DiaryEntryType.ProductOutdated }, entries.Select(e => e.EntryType).ToArray());
                Assert.Equal("Number of outdated products: 1", entries[0].Param);
                Assert.Equal(new[] { "Editor", "1.0", "2.0", "Editor-x64" },
                    new[] { entries[1].Product, entries[1].Version, entries[1].OtherVersion, entries[1].NameAndArchitecture });
                var last = (DiaryEntryRaw)Helper.DeserializeObject<DiaryEntryRaw>(announced.Last());
                Assert.Equal("Editor", last.Product);
                Assert.Equal(0, new DiarySummary(diaryFile).TotalUpdatedAppDetections);
            }
        }
    }
}
