/*
 * Azure table row for one stored dictation file, partitioned by a caller-given key, with the
 * dictation number as text for its row key.
 */
using Microsoft.WindowsAzure.Storage.Table;
namespace MELRERO.Core.Common
{
    public class DictationAzureHistory : TableEntity
    {
        public string Ujid { set; get; }

        public int dictationId { set; get; }
        public string filename { set; get; }

        public string filepath { set; get; }
        
        public DictationAzureHistory(string first, int Id)
        {
            this.PartitionKey = first;

            this.RowKey = Id.ToString();
        }

        public DictationAzureHistory() { }
    }
}
