/*
 * Request data naming a product, version and quantity; the parameterless constructor leaves them
 * at default values, null strings and zero quantity.
 */
namespace MILATEC.Client.Api.DataModels
{
    public class LicenseRequest
    {
        public LicenseRequest()
        {
        }

        public LicenseRequest(string name, string version, int quantity)
        {
            ProductName = name;
            ProductVersion = version;
            Quantity = quantity;
        }

        public string ProductName { get; set; }
        public string ProductVersion { get; set; }
        public int Quantity { get; set; }
    }
}
