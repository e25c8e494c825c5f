/*
 * Builds an immutable description of one manifest file entry from a file element: its attributes
 * become scalar fields, and child digest and delta elements become read-only lists. Create is the
 * only way to construct one. It expects the reader on the element's start tag and, after reaching
 * the element's end, leaves the reader past it, so a caller can call Create repeatedly over
 * sibling file elements. Children are handed to Digest.Create and DeltaEntity.Create, and unknown
 * children are stepped over.
 */
namespace MELRERO.Engines.Catalog
{
   using System;
   using System.Collections.Generic;
   using System.Xml;

   using MELRERO.Core;
   using MELRERO.Core.Xml;

   public sealed class CoreFile
   {
      private readonly string _clientRelativePath;
      private readonly DateTime _dateTime;
      /// <summary>
      /// Taken from the clientRelativePath attribute of a deltas child; null when the file element
      /// is empty or has no deltas child, and if several deltas children appear the last one's
      /// value is kept.
      /// </summary>
      private readonly string _deltaClientRelativePath;
      /// <summary>
      /// Never null: an empty list when no delta children exist, otherwise deltas in document
      /// order.
      /// </summary>
      private readonly IReadOnlyList<DeltaEntity> _deltas;
      private readonly string _description;
      /// <summary>
      /// Never null; gathers digests both from inside a digests wrapper and from bare digest
      /// children, in document order.
      /// </summary>
      private readonly IReadOnlyList<Digest> _digests;
      private readonly Uri _downloadUri;
      private readonly FileType _fileType;
      private readonly string _key;
      private readonly string _name;
      private readonly bool _optional;
      private readonly string _packageRef;
      private readonly long _size;
      private readonly Version _version;

      private CoreFile(
         string key,
         string name,
         Uri downloadUri,
         DateTime dateTime,
         Version version,
         FileType fileType,
         long size,
         string description,
         bool optional,
         string packageRef,
         IReadOnlyList<DeltaEntity> deltas,
         string clientRelativePath,
         string deltaClientRelativePath,
         IReadOnlyList<Digest> digests)
      {
         _key = key;
         _name = name;
         _downloadUri = downloadUri;
         _dateTime = dateTime;
         _version = version;
         _fileType = fileType;
         _size = size;
         _description = description;
         _optional = optional;
         _packageRef = packageRef;
         _deltas = deltas;
         _clientRelativePath = clientRelativePath;
         _deltaClientRelativePath = deltaClientRelativePath;
         _digests = digests;
      }

      public string ClientRelativePath
      {
         get { return _clientRelativePath; }
      }

      public DateTime DateTime
      {
         get { return _dateTime; }
      }

      public string DeltaClientRelativePath
      {
         get { return _deltaClientRelativePath; }
      }

      public IReadOnlyList<DeltaEntity> Deltas
      {
         get { return _deltas; }
      }

      public string Description
      {
         get { return _description; }
      }

      public IReadOnlyList<Digest> Digests
      {
         get { return _digests; }
      }

      public Uri DownloadUri
      {
         get { return _downloadUri; }
      }

      public FileType FileType
      {
         get { return _fileType; }
      }

      public bool IsOptional
      {
         get { return _optional; }
      }

      public string Key
      {
         get { return _key; }
      }

      public string Name
      {
         get { return _name; }
      }

      public string PackageRef
      {
         get { return _packageRef; }
      }

      public long Size
      {
         get { return _size; }
      }

      public Version Version
      {
         get { return _version; }
      }

      /// <summary>
      /// The reader must be on a file element, which MustBeOnElement enforces; all attributes are
      /// read before any child node because moving into the children leaves the element's
      /// attributes behind.
      /// </summary>
      public static CoreFile Create(XmlReader reader)
      {
         Argument.NotNull(reader, nameof(reader));
         reader.MustBeOnElement("file");

         // get the attributes
         var dateTime = reader.GetAttributeAsDateTime("dateTime");
         string description = reader.GetOptionalAttributeAsString("description");
         // A type value that Enum.TryParse cannot map falls back to FileType.Unspecified instead
         // of throwing; TryParse also accepts numeric strings.
         FileType fileType = Enum.TryParse(reader.GetAttributeAsString("type"), out fileType) ? fileType : FileType.Unspecified;
         string key = reader.GetAttributeAsString("key");
         string name = reader.GetAttributeAsString("name");
         bool optional = reader.GetAttributeAsBoolean("optional");
         string packageRef = reader.GetOptionalAttributeAsString("packageRef");
         long size = reader.GetAttributeAsInt64("size");
         string clientRelativePath = reader.GetOptionalAttributeAsString("clientRelativePath");
         // Version.Parse needs two to four numeric parts, so "1.2.3" parses while "1" throws.
         var version = Version.Parse(reader.GetAttributeAsString("version"));
         // The downloadUri attribute must be an absolute URI, otherwise the Uri constructor throws
         // UriFormatException.
         var downloadUri = new Uri(reader.GetAttributeAsString("downloadUri"));

         var deltaList = new List<DeltaEntity>();
         var digestList = new List<Digest>();
         string deltaClientRelativePath = null;

         // Attribute reads may leave the reader on an attribute node; MoveToElement returns it to
         // the element so IsEmptyElement describes the element itself.
         reader.MoveToElement();
         if (reader.IsEmptyElement)
         {
            // An empty element has no end tag, so one Read reaches the next sibling, and the
            // result has empty lists and a null delta path.
            reader.Read();

            return new CoreFile(
               key,
               name,
               downloadUri,
               dateTime,
               version,
               fileType,
               size,
               description,
               optional,
               packageRef,
               deltaList,
               clientRelativePath,
               null,
               digestList);
         }

         // Set when a branch has already advanced the reader onto the next unread node, so the
         // next iteration must not call Read again or that node would be lost.
         bool currentAlreadyPastNext = false;
         XmlNodeType nodeType = reader.NodeType;
         // Also stops at end of input, where NodeType becomes None, so a truncated document cannot
         // loop forever.
         while (nodeType != XmlNodeType.None)
         {
            if (currentAlreadyPastNext)
            {
               currentAlreadyPastNext = false;
            }
            else
            {
               reader.Read();
            }

            nodeType = reader.NodeType;

            if (nodeType == XmlNodeType.Element || nodeType == XmlNodeType.EndElement)
            {
               // end of file element
               if (nodeType == XmlNodeType.EndElement || reader.IsEmptyElement)
               {
                  // Only an end tag or empty element named file finishes the entry; the Read moves
                  // past it so the caller's loop lands on the next sibling.
                  if (string.Equals(reader.LocalName, "file", StringComparison.Ordinal))
                  {
                     reader.Read();
                     break;
                  }
               }

               // ReadToDescendant positions on the first digest inside the wrapper, and each
               // Digest.Create call must advance the reader for this loop to end.
               if (reader.IsOnElement("digests"))
               {
                  reader.ReadToDescendant("digest");

                  while (reader.IsOnElement("digest"))
                  {
                     digestList.Add(Digest.Create(reader));
                  }
               }
               else if (reader.IsOnElement("digest"))
               {
                  while (reader.IsOnElement("digest"))
                  {
                     digestList.Add(Digest.Create(reader));
                  }

                  // The run of bare digests leaves the reader on the node after the last one,
                  // which this iteration has not examined yet.
                  currentAlreadyPastNext = true;
               }
               else if (reader.IsOnElement("deltas"))
               {
                  // The deltas element carries the shared client path for all deltas, so it is
                  // read before the reader moves into the children.
                  deltaClientRelativePath = reader.GetAttributeAsString("clientRelativePath");
                  // Returns from the attribute to the element so ReadToDescendant searches the
                  // element's children.
                  reader.MoveToElement();
                  reader.ReadToDescendant("delta");

                  while (reader.IsOnElement("delta"))
                  {
                     deltaList.Add(DeltaEntity.Create(reader));
                  }
               }
               else
               {
                  // Unknown non-empty elements are skipped as a whole and the reader lands on the
                  // following node; unknown empty elements need nothing, because the next Read
                  // steps over them.
                  if (!reader.IsEmptyElement)
                  {
                     reader.Skip();
                     currentAlreadyPastNext = true;
                  }
               }
            }
         }

         return new CoreFile(
            key,
            name,
            downloadUri,
            dateTime,
            version,
            fileType,
            size,
            description,
            optional,
            packageRef,
            deltaList,
            clientRelativePath,
            deltaClientRelativePath,
            digestList);
      }
    }
}
