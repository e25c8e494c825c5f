using System;
using System.Xml;
using MELRERO.Core;
using MELRERO.Core.Xml;


namespace MELRERO.Engines.Catalog
{
    /// <summary>
    /// Parameter of the Xbrl-Instance Processing Configuration
    /// </summary>
    [Serializable()]
    public sealed class ParameterEntity
    {
        private readonly string _name;
        private readonly string _value;

        private ParameterEntity(string name, string value)
        {
            _name = name;
            _value = value;
        }
        /// <summary>
        /// Name of the parameter
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Value of the parameter
        /// </summary>
        public string Value
        {
            get
            {
                return _value;
            }
        }


        /// <summary>
        /// Create a new parameter from a given xmlreader
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public static ParameterEntity Create(XmlReader reader)
        {
            Argument.NotNull(reader, "reader");
            reader.MustBeOnElement("parameter");
            // Name and value are taken as given, with no check that either attribute is present or
            // non-empty.
            var result = new ParameterEntity(reader.GetAttributeAsString("name"), reader.GetAttributeAsString("value"));
            reader.MoveToElement();
            // Advances a single node past the parameter element, leaving the reader positioned for
            // the next entry.
            reader.Read(); // skip
            return result;
        }
    }
}
