/*
 * Attributes of a device fetched by id, with the same field names as the list version, including
 * last_online and the others block.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceLicenseAll.ResponseById
{
    public class Attributes
    {
        public string brand { get; set; }
        public string country { get; set; }
        public string date_added { get; set; }
        public object date_churned { get; set; }
        public object date_updated { get; set; }
        public string hardware_id { get; set; }
        public bool hidden { get; set; }
        public string last_online { get; set; }
        /// <summary>
        /// Typed object here, while the list version types model as string.
        /// </summary>
        public object model { get; set; }
        public string name { get; set; }
        public string os { get; set; }
        public Others others { get; set; }
        public string state { get; set; }
        public string type { get; set; }
        public int user_state { get; set; }
    }
}
