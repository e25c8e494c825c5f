/*
 * Azure table row holding a translation file path; the constructor stores its second argument as
 * PartitionKey and its first as RowKey.
 */
using Microsoft.WindowsAzure.Storage.Table;

namespace MELRERO.Core.Common
{
    public class TranslationAzureHistory : TableEntity
    {

        public string Ujid { set; get; }

        public string filepath { get; set; }
        public TranslationAzureHistory(string first, string last)
        {
            this.PartitionKey = last;

            this.RowKey = first;
        }
    }
}
