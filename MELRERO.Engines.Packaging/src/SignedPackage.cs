/*
 * Holds the fixed entry paths and attribute names that make up the signed package layout, which
 * the reader and the writer share through a static import. It also parses the content-type list
 * kept in package/contentTypes.xml into a map from part name to content type. The nested
 * Properties class names the properties entry and its attributes.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using MELRERO.Core.Xml;
using MELRERO.Engines.Packaging.Properties;

namespace MELRERO.Engines.Packaging
{
    public static class SignedPackage
    {
        private const string PackageFolder = "package";

        private const string SigantureFolder = "package/signature";

        public const string ContentTypesEntryPath = "package/contentTypes.xml";

        public const string HashAlgorithmAttributeName = "hashAlogrithm";

        public const string SignatureManifestEntryName = "package/signature/manifest.xml";

        public const string SignatureManifestNamespace = "http://schemas.vendor.example/2018/07/SignatureManifest";

        public const string SignaturePath = "package/signature/signature.bin";

        internal static IReadOnlyDictionary<string, string> DeserializeContentTypes(ZipArchive archive)
        {
            ZipArchiveEntry entry = archive.GetEntry(ContentTypesEntryPath);
            if (entry == null)
            {
                throw new InvalidDataException(Resources.NoContentTypeInformation);
            }

            var contentTypesByPartName = new Dictionary<string, string>();

            using (Stream input = entry.Open())
            using (var xmlReader = XmlReaderExtensions.CreateContentOnly(input))
            {
                xmlReader.ReadToDescendant("contentTypes");
                // Finds the first entry at any depth below the root, so the entries wrapper
                // written by the builder needs no step of its own. The loop then walks the sibling
                // entry elements and stops when none is left.
                xmlReader.ReadToDescendant("entry");
                while (xmlReader.IsOnElement("entry"))
                {
                    string name = xmlReader.GetAttributeAsString("name");
                    string contentType = xmlReader.GetAttributeAsString("contentType");

                    // Dictionary.Add throws ArgumentException when the same part name appears
                    // twice.
                    contentTypesByPartName.Add(name, contentType);

                    xmlReader.ReadToNextSibling("entry");
                }

                return contentTypesByPartName;
            }
        }

        internal static class Properties
        {
            internal const string CreatedOnAttributeName = "createdOn";

            internal const string ElementName = "properties";

            internal const string Path = "package/properties.xml";

            internal const string VersionAttributeName = "version";
        }
    }
}
