/*
 * Identity record whose Uid and MachineId serialize to JSON, while Certificate is excluded.
 */
using Newtonsoft.Json;

namespace MILATEC.Client.Api.DataModels
{
    public class DecentralizedIdentity
    {
        public string Uid { get; set; }
        public string MachineId { get; set; }

        [JsonIgnore] 
        public string Certificate { get; set; }
    }
}
