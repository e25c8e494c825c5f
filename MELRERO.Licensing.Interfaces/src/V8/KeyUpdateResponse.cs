/*
 * Reply to AddOrUpdate, returning an activation key string together with a creation timestamp.
 */
using System;
using System.Runtime.Serialization;

namespace MELRERO.Licensing.Interfaces.V8
{
    /// <summary>
    /// As with KeyUpdateRequest, the contract takes the class name and both members are optional,
    /// so a missing CreatedOn reads as DateTime.MinValue.
    /// </summary>
    [DataContract(Namespace = "http://schemas.smb.evteto.com/Services/Licensing/V8")]
    public sealed class KeyUpdateResponse
    {
        private string _activationKey;
        [DataMember]
        public string ActivationKey
        {
            get { return _activationKey; }
            set { _activationKey = value; }
        }

        private DateTime _createdOn;
        [DataMember]
        public DateTime CreatedOn
        {
            get { return _createdOn; }
            set { _createdOn = value; }
        }
    }
}
