// Stand-in for the outside ILS.Common library: a machine registration request.
namespace ILS.Common.DataModels
{
    public class ClientRegistrationDto
    {
        public string MachineId { get; set; }
        public string HostName { get; set; }
    }
}
