/*
 * Maps an XML product catalogue onto classes for XmlSerializer. A products root holds vendor
 * elements, each vendor holds family elements, each family holds version elements, and each
 * version holds product elements that carry architectures and lifecycle levels. Every attribute,
 * including dates, ordinals and the isOs flag, is kept as the raw string from the XML, so any
 * parsing or comparison happens in the code that reads these objects.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dalrotia.SoftwareUpdater.Core.Base.CalvavexProductData
{
    /// <summary>
    /// XmlRoot only takes effect when this class is the top object passed to the serializer; nested
    /// inside Product, the element name comes from the XmlElement on Product.Architectures.
    /// </summary>
    [XmlRoot(ElementName = "architectures")]
    public class Architectures
    {
        /// <summary>
        /// XmlElement on a list means each repeated architecture child is read straight into one
        /// string of its text, with no extra wrapper element between them.
        /// </summary>
        [XmlElement(ElementName = "architecture")]
        public List<string> Architecture { get; set; }
    }

    [XmlRoot(ElementName = "level")]
    public class Level
    {
        [XmlAttribute(AttributeName = "createdOn")]
        public string CreatedOn { get; set; }
        [XmlAttribute(AttributeName = "endOfLife")]
        public string EndOfLife { get; set; }
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }
        /// <summary>
        /// Ordinal stays a string, so sorting levels by it compares text: "10" sorts before "9"
        /// unless the caller parses it first.
        /// </summary>
        [XmlAttribute(AttributeName = "ordinal")]
        public string Ordinal { get; set; }
        [XmlAttribute(AttributeName = "spId")]
        public string SpId { get; set; }
        [XmlAttribute(AttributeName = "updatedOn")]
        public string UpdatedOn { get; set; }
    }

    [XmlRoot(ElementName = "levels")]
    public class Levels
    {
        [XmlElement(ElementName = "level")]
        public List<Level> Level { get; set; }
    }

    [XmlRoot(ElementName = "product")]
    public class Product
    {
        [XmlElement(ElementName = "architectures")]
        public Architectures Architectures { get; set; }
        [XmlAttribute(AttributeName = "createdOn")]
        public string CreatedOn { get; set; }
        [XmlAttribute(AttributeName = "endOfLife")]
        public string EndOfLife { get; set; }
        [XmlAttribute(AttributeName = "id")]
        public string Id { get; set; }
        [XmlAttribute(AttributeName = "isOs")]
        public string IsOs { get; set; }
        [XmlElement(ElementName = "levels")]
        public Levels Levels { get; set; }

        [XmlAttribute(AttributeName = "lifecycleUrl")]
        public string LifecycleUrl { get; set; }
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }
        [XmlAttribute(AttributeName = "productBit")]
        public string ProductBit { get; set; }
        [XmlAttribute(AttributeName = "searchCriteria")]
        public string SearchCriteria { get; set; }
        [XmlAttribute(AttributeName = "updatedOn")]
        public string UpdatedOn { get; set; }
    }

    /// <summary>
    /// Inside this namespace, Version refers to this class rather than System.Version, because
    /// types in the enclosing namespace win over those brought in by using directives; code that
    /// imports both namespaces must qualify the name.
    /// </summary>
    [XmlRoot(ElementName = "version")]
    public class Version
    {
        [XmlAttribute(AttributeName = "alias")]
        public string Alias { get; set; }
        [XmlAttribute(AttributeName = "id")]
        public string Id { get; set; }
        [XmlAttribute(AttributeName = "major")]
        public string Major { get; set; }
        [XmlAttribute(AttributeName = "minor")]
        public string Minor { get; set; }
        [XmlElement(ElementName = "product")]
        public List<Product> Product { get; set; }
    }

    [XmlRoot(ElementName = "family")]
    public class Family
    {
        [XmlAttribute(AttributeName = "id")]
        public string Id { get; set; }
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }
        [XmlElement(ElementName = "version")]
        public List<Version> Version { get; set; }
    }

    [XmlRoot(ElementName = "vendor")]
    public class Vendor
    {
        [XmlElement(ElementName = "family")]
        public List<Family> Family { get; set; }
        [XmlAttribute(AttributeName = "id")]
        public string Id { get; set; }
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }
    }

    [XmlRoot(ElementName = "products")]
    public class Products
    {
        [XmlElement(ElementName = "vendor")]
        public List<Vendor> Vendor { get; set; }
    }
}
