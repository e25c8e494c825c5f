/*
 * Builds a nested request as a data contract: HashRequest wraps a P, which wraps a P2 holding a
 * verb, a resource and headers. Only DataMember members are serialized, keyed by their property
 * names unless a Name is given.
 */
using System.Runtime.Serialization;

namespace Dalrotia.SoftwareUpdater.Core.Base.ConfigurationChangeRequest
{
    [DataContract]
    public class Headers
    {
        /// <summary>
        /// Name supplies the hyphenated If-None-Match key, which a C# identifier cannot hold.
        /// </summary>
        [DataMember(Name = "If-None-Match")]
        public string IfNoneMatch { get; set; }
    }

    [DataContract]
    public class P2
    {
        [DataMember]
        public Headers headers { get; set; }
        [DataMember]
        public string resource { get; set; }
        [DataMember]
        public string verb { get; set; }
    }

    [DataContract]
    public class P
    {
        [DataMember]
        public string c { get; set; }
        [DataMember]
        public string id { get; set; }
        [DataMember]
        public P2 p { get; set; }
        [DataMember]
        public int timeout { get; set; }
    }

    [DataContract]
    public class HashRequest
    {
        [DataMember]
        public string c { get; set; }
        [DataMember]
        public string id { get; set; }
        [DataMember]
        public P p { get; set; }
    }
}
