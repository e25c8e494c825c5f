/*
 * Machine identity for the V92 data collection contract: an identity byte array and a checksum
 * byte array, both required.
 */
using System.Runtime.Serialization;

namespace MELRERO.Licensing.Interfaces.V92
{
    /// <summary>
    /// Has the same members as the V8 class but a different XML namespace, so the two are not
    /// interchangeable on the wire.
    /// </summary>
    [DataContract(Name = "MachineIdentification", Namespace = "http://schemas.calvavex.com/Services/Licensing/V92")]
    public sealed class MachineIdentificationDto
    {
        private byte[] _identity;

        [DataMember(IsRequired = true)]
        public byte[] Identity
        {
            get { return _identity; }
            set { _identity = value; }
        }

        private byte[] _checksum;

        [DataMember(IsRequired = true)]
        public byte[] Checksum
        {
            get { return _checksum; }
            set { _checksum = value; }
        }
    }
}
