/*
 * Classes shaped like a license record in a JSON reply: an entry with id and type, string
 * attributes such as expiration date and device limit, and links to app, device, license and user.
 * LicenseCreateRequest builds the JSON body that links a new license to an activation code.
 */
namespace Dalrotia.SoftwareUpdater.Core.Licensing
{
    public class Data6
    {
        public string id { get; set; }
        public string type { get; set; }
    }

    public class License
    {
        public Data6 data { get; set; }
    }

    public class Relationships2
    {
        public App app { get; set; }
        public Device device { get; set; }
        public License license { get; set; }
        public User2 user { get; set; }
    }

    public class Attributes2
    {
        public int devices_limit { get; set; }
        public string expiration_date { get; set; }
        public string key { get; set; }
        public int runtime { get; set; }
        public string runtime_unit { get; set; }
        public int subscription { get; set; }
        public string subscription_type { get; set; }
        public string type { get; set; }
    }

    /// <summary>
    /// This Datum is separate from the Datum in the UserBackendResponse namespace, and here
    /// expiration_date is a string rather than a DateTime.
    /// </summary>
    public class Datum
    {
        public Attributes2 attributes { get; set; }
        public string id { get; set; }
        public Relationships2 relationships { get; set; }
        public string type { get; set; }
    }
    public class LicenseCreateRequest
    {
        public string CreateRequest(string otc)
        {
            // The code is inserted directly between quotes as the id value. For "A1B2", the body
            // ends with "id": "A1B2"}}}}}.
            return "{\"data\": { \"relationships\": {\"activation-code\": {\"data\": {\"type\": \"activation-codes\",\"id\": \"" + otc + "\"}}}}}";
        }
    }
}
