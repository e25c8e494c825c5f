// Stand-in for the outside ILS.Common library: a change of machine identity.
namespace ILS.Common.DataModels
{
    public class MachineIdentityChangeDto
    {
        public string OldMachineId { get; set; }
        public string NewMachineId { get; set; }
    }
}
