/*
 * Loads a catalog manifest into a queryable model of files, packages, referenced manifests and
 * resources, and separately offers a static signature check on a manifest stream that Create does
 * not call. Create hands the stream to DeserializeManifest, which walks the root's children and
 * sends each child element to the ManifestSectionReader registered under its name, storing the
 * parsed object in _sections. Create then requires the files and packages sections and copies them
 * into typed fields. Any section, including ones from extension readers, can be fetched later
 * through TryGetSectionAs, and file paths are resolved against the directory given to Create.
 */
namespace MELRERO.Engines.Catalog
{
   using System;
   using System.Collections.Generic;
   using System.Deployment.Internal.CodeSigning;
   using System.Globalization;
   using System.IO;
   using System.Linq;
   using System.Security.Cryptography;
   using System.Security.Cryptography.Xml;
   using System.Xml;

   using MELRERO.Core;
   using MELRERO.Engines.Crypto;
   using MELRERO.Core.Xml;

   using Properties;

   public sealed class CoreFilesModel
   {
      private const string FilesSectionName = "files";
      private const string PackagesSectionName = "packages";
      private const string ReferencedManifestsSectionName = "referencedManifests";
      private const string ResourcesSectionName = "resources";
      /// <summary>
      /// Key of the file entry looked up by WindowsPatchDataFile, FileWindowsPatchData and
      /// WindowsPatchDataPath.
      /// </summary>
      private const string WindowsPatchData = "WINDOWSPATCHDATA";

      /// <summary>
      /// Root element names DeserializeManifest accepts; any other root name is rejected as an
      /// invalid manifest.
      /// </summary>
      private static readonly string[] _validDocumentElements = new[] { "manifest", "protectManifest", "partnerManifest" };

      /// <summary>
      /// Maps section name to the object that section's reader returned; a section appearing twice
      /// keeps the later result.
      /// </summary>
      private readonly Dictionary<string, object> _sections = new Dictionary<string, object>();
      /// <summary>
      /// Never null after Create: a null argument is stored as the empty string.
      /// </summary>
      private string _dataFilesDirectory;
      /// <summary>
      /// Keyed by CoreFile.Key; a manifest with duplicate keys fails in DeserializeFiles.
      /// </summary>
      private Dictionary<string, CoreFile> _files;
      private IReadOnlyCollection<CorePackage> _packages;
      private IReadOnlyCollection<CoreReferencedManifest> _referencedManifests;
      private Version _schemaVersion;

      private DateTime _timestamp;

      private CoreFilesModel()
      {
      }

      public IReadOnlyCollection<CoreFile> CoreFiles
      {
         get { return _files.Values; }
      }

      public IReadOnlyCollection<CorePackage> CorePackages
      {
         get { return _packages; }
      }

      public IReadOnlyCollection<CoreReferencedManifest> CoreReferencedManifests
      {
         get { return _referencedManifests; }
      }

      public string FileWindowsPatchData
      {
         get { return WindowsPatchDataFile.Name; }
      }

      public Version SchemaVersion
      {
         get { return _schemaVersion; }
      }

      public DateTime Timestamp
      {
         get { return _timestamp; }
      }

      public CoreFile WindowsPatchDataFile
      {
         // Indexing throws KeyNotFoundException when no file has this key, whereas
         // WindowsPatchDataPath goes through GetCoreFile and throws ArgumentOutOfRangeException.
         get { return _files[WindowsPatchData]; }
      }

      public string WindowsPatchDataPath
      {
         get { return GetCoreFilePath(WindowsPatchData); }
      }

      /// <summary>
      /// Requires exactly one Signature element with exactly one KeyInfo clause, that clause being
      /// X509Data with a certificate accepted by SignatureVerifier.IsSTCertificate, and a signature
      /// that verifies with that certificate; each failure throws CryptographicException, and
      /// success simply returns.
      /// </summary>
      public static void CheckManifestSignature(Stream manifestStream)
      {
         // Add a namespace qualified name algorithms
         CryptoConfig.AddAlgorithm(
            typeof(RSAPKCS1SHA256SignatureDescription),
            "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256");

         // Null resolvers on both the document and the reader stop external resources from being
         // resolved while loading.
         var signedXml = new XmlDocument { XmlResolver = null };
         // Disposing the reader leaves the stream open because CloseInput defaults to false, but
         // its position has advanced, so reusing the stream for Create requires repositioning it.
         using (XmlReader reader = XmlReader.Create(manifestStream, new XmlReaderSettings { XmlResolver = null }))
         {
            signedXml.Load(reader);
         }

         var signedDoc = new SignedXml(signedXml);

         // GetElementsByTagName searches the whole document by qualified name, so a Signature
         // element at any depth counts toward the single-signature rule.
         XmlNodeList nodeList = signedXml.GetElementsByTagName("Signature");
         if (nodeList.Count == 0)
         {
            throw new CryptographicException(Resources.NoSignatureInDocument);
         }

         if (nodeList.Count > 1)
         {
            throw new CryptographicException(Resources.MoreThatOneSignatureInDocument);
         }

         signedDoc.LoadXml((XmlElement)nodeList[0]);

         if (signedDoc.KeyInfo.Count == 0)
         {
            throw new CryptographicException(Resources.NoKeyInfoInDocument);
         }

         if (signedDoc.KeyInfo.Count > 1)
         {
            throw new CryptographicException(Resources.MoreThatOneKeyInfoInDocument);
         }

         // With exactly one KeyInfo clause allowed, this finds something only when that single
         // clause is X509Data.
         KeyInfoX509Data x509Data = signedDoc.KeyInfo.OfType<KeyInfoX509Data>().FirstOrDefault();
         if (x509Data == null)
         {
            throw new CryptographicException(Resources.NoX509ClauseInDocument);
         }

         if (x509Data.Certificates.Count == 0)
         {
            throw new CryptographicException(Resources.NoX509CertificateInDocument);
         }

         // The first embedded certificate accepted by IsSTCertificate is used, and the other
         // certificates in the clause are ignored.
         var keyInfoCert = x509Data.Certificates.Cast<System.Security.Cryptography.X509Certificates.X509Certificate2>()
            .FirstOrDefault(SignatureVerifier.IsSTCertificate) ?? throw new CryptographicException(Resources.DocumentNotSignedByST);
         // With verifySignatureOnly set to true, SignedXml checks the signature against the
         // certificate's key without validating the certificate itself.
         if (!signedDoc.CheckSignature(keyInfoCert, true))
         {
            throw new CryptographicException(Resources.InvalidDocumentSignature);
         }
      }

      public static CoreFilesModel Create(Stream manifestXml, string dataFilesDirectory)
      {
         // Same as the three-argument overload with no extension section readers.
         return Create(manifestXml, dataFilesDirectory, Array.Empty<ManifestSectionReader>());
      }

      public static CoreFilesModel Create(Stream manifestXml, string dataFilesDirectory, IReadOnlyCollection<ManifestSectionReader> extensions)
      {
         Argument.NotNull(manifestXml, nameof(manifestXml));
         Argument.NotNull(extensions, nameof(extensions));

         // The four built-in readers come first; an extension whose SectionName repeats a built-in
         // or another extension makes ToDictionary in DeserializeManifest throw ArgumentException.
         var sections = new List<ManifestSectionReader>(4 + extensions.Count)
         {
            new ManifestSectionReader(ResourcesSectionName, DeserializeResources),
            new ManifestSectionReader(FilesSectionName, DeserializeFiles),
            new ManifestSectionReader(PackagesSectionName, DeserializePackages),
            new ManifestSectionReader(ReferencedManifestsSectionName, DeserializeReferencedManifests),
         };
         sections.AddRange(extensions);

         CoreFilesModel model = DeserializeManifest(manifestXml, sections);

         // files and packages are mandatory, while resources and referencedManifests may be
         // absent.
         if (!model._sections.TryGetValue(FilesSectionName, out object files))
         {
            throw new InvalidDataException(string.Format(CultureInfo.CurrentCulture, Resources.ExpectedSectionMissing_1, FilesSectionName));
         }

         if (!model._sections.TryGetValue(PackagesSectionName, out object packages))
         {
            throw new InvalidDataException(string.Format(CultureInfo.CurrentCulture, Resources.ExpectedSectionMissing_1, PackagesSectionName));
         }

         model._dataFilesDirectory = dataFilesDirectory ?? string.Empty;
         // These casts match what DeserializeFiles and DeserializePackages return, and extensions
         // cannot replace those readers because duplicate section names throw.
         model._files = (Dictionary<string, CoreFile>)files;
         model._packages = (IReadOnlyCollection<CorePackage>)packages;
         // A missing referencedManifests section becomes an empty array, so
         // CoreReferencedManifests is never null.
         if (!model.TryGetSectionAs(ReferencedManifestsSectionName, out model._referencedManifests))
         {
            model._referencedManifests = Array.Empty<CoreReferencedManifest>();
         }

         return model;
      }

      public CoreFile GetCoreFile(string key)
      {
         // An unknown key throws ArgumentOutOfRangeException, and a null key makes the dictionary
         // throw ArgumentNullException; TryGetCoreFile reports false for an unknown key instead.
         if (!_files.TryGetValue(key, out CoreFile file))
         {
            throw new ArgumentOutOfRangeException(nameof(key), key, Resources.InvalidCoreFileKey);
         }

         return file;
      }

      public bool TryGetCoreFile(string key, out CoreFile coreFile)
      {
         return _files.TryGetValue(key, out coreFile);
      }

      public bool TryGetCoreResource(string key, out CoreResource coreResource)
      {
         // Resources are optional, so without a resources section every lookup reports false
         // rather than throwing.
         if (!TryGetSectionAs(ResourcesSectionName, out Dictionary<string, CoreResource> resources))
         {
            coreResource = null;
            return false;
         }

         return resources.TryGetValue(key, out coreResource);
      }

      public bool TryGetSectionAs<T>(string sectionName, out T section)
      {
         bool found = _sections.TryGetValue(sectionName, out object o);
         // The cast throws InvalidCastException when the stored object is not a T, for example
         // asking the files section, which holds a Dictionary, for a List<CoreFile>.
         section = found ? (T)o : default;

         return found;
      }

      /// <summary>
      /// Called with the reader on the files start tag; returns the entries keyed by Key and leaves
      /// the reader past the section so DeserializeManifest can continue.
      /// </summary>
      private static Dictionary<string, CoreFile> DeserializeFiles(XmlReader reader)
      {
         var fileMap = new Dictionary<string, CoreFile>();

         if (!reader.IsEmptyElement)
         {
            // When no file descendant exists, ReadToDescendant stops on the section's end tag and
            // the loop below does not run.
            reader.ReadToDescendant("file");

            while (reader.IsOnElement("file"))
            {
               var file = CoreFile.Create(reader);
               // Dictionary.Add throws ArgumentException on a repeated key, so two file entries
               // with the same key fail the whole load.
               fileMap.Add(file.Key, file);
            }
         }

         // Steps past the node where reading stopped, which is the section's end tag after a list
         // of files, or the empty element itself.
         reader.Read();
         return fileMap;
      }

      private static CoreFilesModel DeserializeManifest(Stream manifestStream, IEnumerable<ManifestSectionReader> sections)
      {
         var model = new CoreFilesModel();

         // Indexed by SectionName, so each child element of the root is matched to its reader by
         // exact element name.
         var sectionMap = sections.ToDictionary(section => section.SectionName);

         using (XmlReader reader = XmlReaderExtensions.CreateContentOnly(manifestStream))
         {
            // The first content node must be an element named manifest, protectManifest or
            // partnerManifest.
            if (reader.MoveToContent() != XmlNodeType.Element ||
                !Array.Exists(_validDocumentElements, docElement => docElement == reader.Name))
            {
               throw new InvalidOperationException(Resources.InvalidManifest);
            }

            string docEleName = reader.Name;

            // The root must carry schemaVersion and timestamp; schemaVersion needs two to four
            // numeric parts for Version.Parse.
            model._schemaVersion = Version.Parse(reader.GetAttributeAsString("schemaVersion"));
            model._timestamp = reader.GetAttributeAsDateTime("timestamp");

            // An empty root or a root whose next node is not an element is rejected, so a manifest
            // needs at least one section.
            if (!reader.Read() || reader.NodeType != XmlNodeType.Element)
            {
               throw new InvalidOperationException(Resources.InvalidManifest);
            }

            var success = true;
            // Runs until the root's end tag or until Read reports end of input; section readers
            // and Skip advance the reader themselves, so only non-element nodes are read here.
            while (success && (reader.NodeType != XmlNodeType.EndElement || reader.Name != docEleName))
            {
               if (reader.NodeType != XmlNodeType.Element)
               {
                  success = reader.Read();
                  continue;
               }

               if (sectionMap.TryGetValue(reader.Name, out ManifestSectionReader section))
               {
                  // Each section reader must leave the reader past its section, as the built-in
                  // readers do with their final Read, otherwise this loop would meet the same
                  // element again.
                  model._sections[reader.Name] = section.Parse(reader);
               }
               else
               {
                  // Signature elements are expected and skipped silently; other unknown sections
                  // are traced and skipped.
                  if (reader.Name != "Signature")
                  {
                     Trace.Out().Verbose("No reader defined for manifest section '{0}'.", reader.Name);
                  }
                  reader.Skip();
               }
            }
         }

         return model;
      }

      /// <summary>
      /// Same reader protocol as DeserializeFiles, but it keeps document order in a list, so
      /// repeated package keys are kept rather than rejected.
      /// </summary>
      private static List<CorePackage> DeserializePackages(XmlReader reader)
      {
         var packageList = new List<CorePackage>();

         if (!reader.IsEmptyElement)
         {
            reader.ReadToDescendant("package");
            while (reader.IsOnElement("package"))
            {
               var package = CorePackage.Create(reader);
               packageList.Add(package);
            }
         }

         reader.Read();

         return packageList;
      }

      /// <summary>
      /// Same protocol again; an empty or childless section yields an empty list.
      /// </summary>
      private static List<CoreReferencedManifest> DeserializeReferencedManifests(XmlReader reader)
      {
         var referencedManifestList = new List<CoreReferencedManifest>();

         if (!reader.IsEmptyElement)
         {
            reader.ReadToDescendant("referencedManifest");

            while (reader.IsOnElement("referencedManifest"))
            {
               var referencedManifest = CoreReferencedManifest.Create(reader);
               referencedManifestList.Add(referencedManifest);
            }
         }

         reader.Read();

         return referencedManifestList;
      }

      /// <summary>
      /// Resources are keyed like files, so a repeated resource key makes Add throw
      /// ArgumentException.
      /// </summary>
      private static Dictionary<string, CoreResource> DeserializeResources(XmlReader reader)
      {
         var coreResources = new Dictionary<string, CoreResource>();

         if (!reader.IsEmptyElement)
         {
            reader.ReadToDescendant("resource");

            while (reader.IsOnElement("resource"))
            {
               var coreResource = CoreResource.Create(reader);
               coreResources.Add(coreResource.Key, coreResource);
            }
         }

         reader.Read();

         return coreResources;
      }

      private string GetCoreFilePath(string key)
      {
         CoreFile file = GetCoreFile(key);
         return GetFullFilePath(file);
      }

      private string GetFullFilePath(CoreFile file)
      {
         // With an empty directory the result is the bare file name; "data" and "a.bin" give
         // "data\a.bin" on Windows, and a rooted file name is returned as is by Path.Combine.
         return Path.Combine(_dataFilesDirectory, file.Name);
      }
    }
}
