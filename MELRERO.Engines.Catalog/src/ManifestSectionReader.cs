/*
 * Pairs a section name with a parser delegate supplied by the caller; Parse passes the XmlReader
 * to that delegate and returns whatever object it produces.
 */
using System;
using System.Xml;

namespace MELRERO.Engines.Catalog
{
    public sealed class ManifestSectionReader
    {
        private readonly Func<XmlReader, object> _parser;
        private readonly string _sectionName;


        public ManifestSectionReader(string sectionName, Func<XmlReader, object> parser)
        {
            _parser = parser;
            _sectionName = sectionName;
        }


        public string SectionName
        {
            get { return _sectionName; }
        }


        public object Parse(XmlReader reader)
        {
            return _parser(reader);
        }
    }
}
