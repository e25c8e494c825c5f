/*
 * Device record returned after creation: the request's string fields plus date_added,
 * date_churned, date_updated, a hidden flag, state, user_state and an others block.
 */
namespace Dalrotia.SoftwareUpdater.Core.DeviceCreate.Response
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
        public string model { get; set; }
        public string name { get; set; }
        public string os { get; set; }
        public Others others { get; set; }
        public string state { get; set; }
        public string type { get; set; }
        public int user_state { get; set; }
    }

    /// <summary>
    /// Declares no members, so it carries no data in this namespace.
    /// </summary>
    public class Others
    {
    }
}
