/*
 * Reports the number of seats in use as the single required member of the optional DeploymentData
 * section.
 */
using System.Runtime.Serialization;

namespace MELRERO.Licensing.Serialization.V92
{
    [DataContract(Name = "MachineIdentification", Namespace = "http://schemas.patchvendor.example/Services/Licensing/V92")]
    public sealed class DeploymentDataDto
    {
        private int _seatsInUse;

        /// <summary>
        /// An int cannot be null, so 0 is written when this is unset.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int SeatsInUse
        {
            get { return _seatsInUse; }
            set { _seatsInUse = value; }
        }
    }
}
