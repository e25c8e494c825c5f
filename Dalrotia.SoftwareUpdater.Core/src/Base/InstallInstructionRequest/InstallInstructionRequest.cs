/*
 * Builds the nested install-instruction query: InstallInstructionRequest wraps a P, which wraps a
 * P2 holding the verb, the resource and a Body, and the Body's Meta carries a list of Filter
 * entries. Members are serialized under their property names as written.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalrotia.SoftwareUpdater.Core.Base.InstallInstructionRequest
{
    [DataContract]
    public class Filter
    {
        /// <summary>
        /// Filter properties use snake_case because their names are the serialized keys; renaming
        /// one changes the key, and each of the six values is a string.
        /// </summary>
        [DataMember]
        public string app { get; set; }
        [DataMember]
        public string device_id { get; set; }
        [DataMember]
        public string language { get; set; }
        [DataMember]
        public string os_version { get; set; }
        [DataMember]
        public string platform_architecture { get; set; }
        [DataMember]
        public string version { get; set; }
    }

    [DataContract]
    public class Meta
    {
        [DataMember]
        public List<Filter> filter { get; set; }
    }

    [DataContract]
    public class Body
    {
        [DataMember]
        public Meta meta { get; set; }
    }

    [DataContract]
    public class P2
    {
        [DataMember]
        public Body body { get; set; }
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
    }

    [DataContract]
    public class InstallInstructionRequest
    {
        [DataMember]
        public string c { get; set; }
        [DataMember]
        public string id { get; set; }
        [DataMember]
        public P p { get; set; }
    }
}
