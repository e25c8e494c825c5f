using System.Runtime.Serialization;

namespace MELRERO.Licensing.Interfaces.V92
{
    /// <summary>
    /// Deployment information about the host which was reported using the request.
    /// </summary>
    [DataContract(Name = "MachineIdentification", Namespace = "http://schemas.calvavex.com/Services/Licensing/V92")]
    public sealed class DeploymentDataDto
    {
        private int _seatsInUse;

        [DataMember(IsRequired = true)]
        public int SeatsInUse
        {
            get { return _seatsInUse; }
            set { _seatsInUse = value; }
        }
    }
}
