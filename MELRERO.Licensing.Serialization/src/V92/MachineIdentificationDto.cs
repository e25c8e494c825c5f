/*
 * Identifies the reporting machine in V92 requests as a required Identity byte array and its
 * required Checksum, both written as base64. It matches the V8 type in shape but belongs to the
 * V92 contract namespace.
 */
using System.Runtime.Serialization;

namespace MELRERO.Licensing.Serialization.V92
{
    [DataContract(Name = "MachineIdentification", Namespace = "http://schemas.patchvendor.example/Services/Licensing/V92")]
    public sealed class MachineIdentificationDto
    {
        private byte[] _checksum;
        private byte[] _identity;

        [DataMember(IsRequired = true)]
        public byte[] Checksum
        {
            get { return _checksum; }
            set { _checksum = value; }
        }

        [DataMember(IsRequired = true)]
        public byte[] Identity
        {
            get { return _identity; }
            set { _identity = value; }
        }
    }
}
