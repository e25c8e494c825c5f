// Stand-in for the outside ILS.Common library: the identity (DID) that the portal gives a registered machine.
namespace ILS.Common.DataModels
{
    public class DecentralizedIdentifierDto
    {
        public string Uid { get; set; }
        public string MachineId { get; set; }
        public string Certificate { get; set; }
    }
}
