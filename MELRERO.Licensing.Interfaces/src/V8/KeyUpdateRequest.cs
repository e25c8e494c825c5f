/*
 * Body of the AddOrUpdate call, pairing an activation key string with a subscription timeout.
 */
using System;
using System.Runtime.Serialization;

namespace MELRERO.Licensing.Interfaces.V8
{
    /// <summary>
    /// No Name is given, so the contract name is the class name. Both members are optional, and an
    /// absent timeout leaves DateTime.MinValue.
    /// </summary>
    [DataContract(Namespace = "http://schemas.smb.evteto.com/Services/Licensing/V8")]
    public sealed class KeyUpdateRequest
    {
        private string _activationKey;
        [DataMember]
        public string ActivationKey
        {
            get { return _activationKey; }
            set { _activationKey = value; }
        }

        private DateTime _subscriptionTimeout;
        [DataMember]
        public DateTime SubscriptionTimeout
        {
            get { return _subscriptionTimeout; }
            set { _subscriptionTimeout = value; }
        }
    }
}
