/*
 * Maps the install-instruction reply: InstallInstructionResponse wraps a P, which wraps a P2
 * holding headers, a status list and a Body whose data list carries one Datum per entry. Each
 * Datum holds its Attributes, such as the download URL, install parameter, language and version,
 * plus Relationships pointing to an app by id and type.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalrotia.SoftwareUpdater.Core.Base.InstallInstructionsResponse
{
    [DataContract]
    public class Headers
    {
        [DataMember(Name = "Content-Type")]
        public string ContentType { get; set; }

        [DataMember]
        public string Etag { get; set; }

        /// <summary>
        /// Name maps the Content-Signature header onto Signature; the C# name can change freely,
        /// but the Name string must match the key in the reply.
        /// </summary>
        [DataMember(Name = "Content-Signature")]
        public string Signature { get; set; }
    }

    [DataContract]
    public class Data
    {
        [DataMember]
        public string id { get; set; }
        [DataMember]
        public string type { get; set; }
    }

    [DataContract]
    public class App
    {
        [DataMember]
        public Data data { get; set; }
    }

    [DataContract]
    public class Relationships
    {
        [DataMember]
        public App app { get; set; }
    }

    [DataContract]
    public class Attributes
    {

        /// <summary>
        /// binary_integrity_sha and the three lists are typed as object, so their entries are left
        /// in whatever shape the serializer produces rather than a fixed type.
        /// </summary>
        [DataMember]
        public object binary_integrity_sha { get; set; }
        [DataMember]
        public string download_url { get; set; }
        [DataMember]
        public string install_parameter { get; set; }
        [DataMember]
        public string language { get; set; }
        [DataMember]
        public List<object> platform_architectures { get; set; }
        [DataMember]
        public List<object> post_install_dependencies { get; set; }
        [DataMember]
        public List<object> pre_install_dependencies { get; set; }
        [DataMember]
        public string service_installable { get; set; }
        [DataMember]
        public string version { get; set; }
    }

    [DataContract]
    public class Datum
    {
        [DataMember]
        public Attributes attributes { get; set; }
        /// <summary>
        /// Datum.id is an int, so the reply must give it as a number, while Data.id under
        /// relationships is kept as a string.
        /// </summary>
        [DataMember]
        public int id { get; set; }
        [DataMember]
        public Relationships relationships { get; set; }
        [DataMember]
        public string type { get; set; }
    }

    [DataContract]
    public class Body
    {
        [DataMember]
        public List<Datum> data { get; set; }
    }

    [DataContract]
    public class P2
    {
        [DataMember]
        public Body body { get; set; }
        [DataMember]
        public Headers headers { get; set; }
        [DataMember]
        public List<object> status { get; set; }
    }

    [DataContract]
    public class P
    {
        [DataMember]
        public P2 p { get; set; }
    }

    [DataContract]
    public class InstallInstructionResponse
    {
        [DataMember]
        public P p { get; set; }
    }
}
