/*
 * Defines the data-contract shape of a signed configuration document: a list of entries plus a
 * signature string. Each entry nests through p, p and body down to a list of entities. Each entity
 * carries custom product attributes and from/to relationships that point at other items by id and
 * type. Members without an explicit name serialize under their exact property name, so lowercase
 * names such as id and latest_product_version are the keys.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalrotia.SoftwareUpdater.Core.Base
{
    [DataContract]
    public class SignedConfiguration
    {
        /// <summary>
        /// Holds the document's entries as RootObject items, not instances of the Data class below.
        /// </summary>
        [DataMember]
        public List<RootObject> Data { get; set; }

        [DataMember(Name = "signature")]
        public string Signature { get; set; }
    }

    [DataContract]
    public class Headers
    {
        /// <summary>
        /// Explicit names map the hyphenated keys Content-Type and Content-Signature onto C#
        /// identifiers; Etag keeps its own name.
        /// </summary>
        [DataMember(Name = "Content-Type")]
        public string ContentType { get; set; }

        [DataMember]
        public string Etag { get; set; }

        [DataMember(Name = "Content-Signature")]
        public string Signature { get; set; }
    }

    [DataContract]
    public class Data
    {
        /// <summary>
        /// Refers to another item by id and type, and is used by both ends of a relationship.
        /// </summary>
        [DataMember]
        public string id { get; set; }

        [DataMember]
        public string type { get; set; }
    }

    [DataContract]
    public class To
    {
        [DataMember]
        public Data data { get; set; }
    }

    [DataContract]
    public class From
    {
        [DataMember]
        public Data data { get; set; }
    }

    [DataContract]
    public class Relationships
    {
        [DataMember]
        public From from { get; set; }

        [DataMember]
        public To to { get; set; }
    }

    [DataContract]
    public class Custom
    {
        [DataMember]
        public string latest_product_version { get; set; }

        /// <summary>
        /// Several retriever entries are typed object rather than string, so they are not
        /// restricted to text the way ProductLanguageRetriever is.
        /// </summary>
        [DataMember]
        public object ProductArchitectureRetriever { get; set; }

        [DataMember]
        public object ProductDependenciesRetriever { get; set; }

        [DataMember]
        public string ProductLanguageRetriever { get; set; }

        [DataMember]
        public object ProductSpecialRetriever { get; set; }

        [DataMember]
        public object ProductVersionRetriever { get; set; }

        [DataMember]
        public string search_criteria { get; set; }

        [DataMember]
        public string vendor_url { get; set; }
    }

    [DataContract]
    public class Attributes
    {
        [DataMember]
        public Custom custom { get; set; }
    }

    [DataContract]
    public class Entity
    {
        [DataMember]
        public Attributes attributes { get; set; }

        [DataMember]
        public string id { get; set; }

        [DataMember]
        public Relationships relationships { get; set; }

        [DataMember]
        public string type { get; set; }
    }

    [DataContract]
    public class Body
    {
        [DataMember]
        public List<Entity> data { get; set; }
    }

    [DataContract]
    public class P2
    {
        [DataMember]
        public Body body { get; set; }

        [DataMember]
        public Headers headers { get; set; }

        /// <summary>
        /// Status entries are likewise untyped objects.
        /// </summary>
        [DataMember]
        public List<object> status { get; set; }
    }

    [DataContract]
    public class P
    {
        [DataMember]
        public string id { get; set; }

        [DataMember]
        public P2 p { get; set; }

        [DataMember]
        public string r { get; set; }
    }

    [DataContract]
    public class RootObject
    {
        [DataMember]
        public string id { get; set; }

        [DataMember]
        public P p { get; set; }

        [DataMember]
        public string r { get; set; }
    }
}
