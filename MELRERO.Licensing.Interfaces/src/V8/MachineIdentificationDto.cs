/*
 * Identifies the requesting machine to ILicense by an identity byte array and a checksum byte
 * array, both required.
 */
using System.Runtime.Serialization;

namespace MELRERO.Licensing.Interfaces.V8
{
    /// <summary>
    /// Has the same members and contract name as the V92 class but a different XML namespace, so
    /// the two are distinct wire types.
    /// </summary>
    [DataContract(Name = "MachineIdentification", Namespace = "http://schemas.smb.evteto.com/Services/Licensing/V8")]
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
