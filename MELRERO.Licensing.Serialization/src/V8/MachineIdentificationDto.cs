/*
 * Identifies the calling machine in V8 requests as two required byte arrays, Identity and its
 * Checksum, both written as base64. The V92 namespace has a separate type with the same shape and
 * contract name.
 */
using System.Runtime.Serialization;

namespace MELRERO.Licensing.Serialization.V8
{
    [DataContract(Name = "MachineIdentification", Namespace = "http://schemas.suitevendor.example/Services/Licensing/V8")]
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
