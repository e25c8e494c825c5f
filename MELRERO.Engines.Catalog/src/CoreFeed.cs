using System;
using System.Xml;
using MELRERO.Core;
using MELRERO.Core.Xml;
namespace MELRERO.Engines.Catalog
{
    /// <summary>
    /// Feed description of a core
    /// </summary>
    [Serializable()]
    public sealed class CoreFeed
    {
        private readonly string _description;
        private readonly Uri _feedUri;
        private readonly string _key;
        /// <summary>
        /// Instances are built only through Create, so each one reflects a single feed element.
        /// </summary>
        private CoreFeed(string key, Uri feedUri, string description)
        {
            _key = key;
            _feedUri = feedUri;
            _description = description;
        }
        /// <summary>
        /// Description of the Feed
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }
        }
        /// <summary>
        /// Uri of the Feed
        /// </summary>
        public Uri FeedUri
        {
            get
            {
                return _feedUri;
            }
        }
        /// <summary>
        /// Key of the Feed
        /// </summary>
        public string Key
        {
            get
            {
                return _key;
            }
        }
        /// <summary>
        /// Create a new feed from a given xmlreader
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public static CoreFeed Create(XmlReader reader)
        {
            Argument.NotNull(reader, "reader");
            reader.MustBeOnElement("feed");
            string description = reader.GetAttributeAsString("description");
            string key = reader.GetAttributeAsString("key");
            string feedUriString = reader.GetAttributeAsString("feedUri");
            // An absent or empty feedUri attribute yields a null FeedUri rather than an exception;
            // any other value must parse as a Uri, or the constructor throws.
            Uri feedUri = string.IsNullOrEmpty(feedUriString) ? null : new Uri(feedUriString);
            // Returns the reader from any attribute back to the element node, so the following
            // Read advances past the element itself.
            reader.MoveToElement();
            // Moves one node forward, which may land on the element's first child when it has
            // content; callers read on from there.
            reader.Read(); // skip
            return new CoreFeed(key, feedUri, description);
        }
    }
}
