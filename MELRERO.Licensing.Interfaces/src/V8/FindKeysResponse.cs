/*
 * Result of IKeyMaintenance.FindNewAsync: the activation keys as plain strings. The array is an
 * optional member, so it may be absent and read as null.
 */
using System.Runtime.Serialization;

namespace MELRERO.Licensing.Interfaces.V8
{
    [DataContract(Name = "FindKeysResponse", Namespace = "http://schemas.smb.evteto.com/Services/Licensing/V8")]
    public sealed class FindKeysResponse
    {
        private string[] _activationKeys;
        [DataMember]
        public string[] ActivationKeys
        {
            get { return _activationKeys; }
            set { _activationKeys = value; }
        }
    }
}
