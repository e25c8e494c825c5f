/*
 * Parses a package element into an immutable package description with its attributes and any
 * digest children, using the same reader protocol as CoreFile.Create: the reader starts on the
 * element's start tag and, once the element's end is reached, is left past it. Unlike a file
 * entry, a package has no version, optional flag or deltas, and its type falls back to a cab
 * package when the attribute is absent.
 */
namespace MELRERO.Engines.Catalog
{
   using System;
   using System.Collections.Generic;
   using System.Xml;

   using MELRERO.Core;
   using MELRERO.Core.Xml;

   public sealed class CorePackage
   {
      private readonly string _clientRelativePath;
      private readonly DateTime _date;
      private readonly string _description;
      /// <summary>
      /// Never null; filled from both a digests wrapper and bare digest children, in document
      /// order.
      /// </summary>
      private readonly IReadOnlyList<Digest> _digests;
      private readonly Uri _downloadUri;
      private readonly string _key;
      private readonly string _name;
      private readonly PackageType _packageType;
      private readonly long _size;

      private CorePackage(
         string key,
         string name,
         Uri downloadUri,
         DateTime date,
         long size,
         string description,
         string clientRelativePath,
         PackageType packageType,
         IReadOnlyList<Digest> digests)
      {
         _key = key;
         _name = name;
         _downloadUri = downloadUri;
         _date = date;
         _size = size;
         _description = description;
         _clientRelativePath = clientRelativePath;
         _packageType = packageType;
         _digests = digests;
      }

      public string ClientRelativePath
      {
         get { return _clientRelativePath; }
      }

      public DateTime DateTime
      {
         get { return _date; }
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

      public string Key
      {
         get { return _key; }
      }

      public string Name
      {
         get { return _name; }
      }

      public PackageType PackageType
      {
         get { return _packageType; }
      }

      public long Size
      {
         get { return _size; }
      }

      public static CorePackage Create(XmlReader reader)
      {
         Argument.NotNull(reader, nameof(reader));
         reader.MustBeOnElement("package");

         // get the attributes
         var dateTime = reader.GetAttributeAsDateTime("dateTime");
         string description = reader.GetOptionalAttributeAsString("description");
         string key = reader.GetAttributeAsString("key");
         string name = reader.GetAttributeAsString("name");
         long size = reader.GetAttributeAsInt64("size");
         string type = reader.GetOptionalAttributeAsString("type");
         // A missing type gives PackageType.Cab, but a value that names no PackageType member
         // makes Enum.Parse throw ArgumentException, where CoreFile falls back to Unspecified
         // instead.
         PackageType packageType = type == null ? PackageType.Cab : (PackageType)Enum.Parse(typeof(PackageType), type);
         string clientRelativePath = reader.GetOptionalAttributeAsString("clientRelativePath");
         // The downloadUri attribute must be an absolute URI, otherwise the Uri constructor
         // throws.
         var downloadUri = new Uri(reader.GetAttributeAsString("downloadUri"));

         var digestList = new List<Digest>();

         // Returns from the last attribute read to the element so IsEmptyElement applies to the
         // package element.
         reader.MoveToElement();
         if (reader.IsEmptyElement)
         {
            // An empty package element has no end tag, so one Read reaches the next sibling and
            // the digest list stays empty.
            reader.Read();

            return new CorePackage(
               key,
               name,
               downloadUri,
               dateTime,
               size,
               description,
               clientRelativePath,
               packageType,
               digestList);
         }

         // True when the reader already sits on an unread node, so the next iteration skips its
         // Read.
         bool currentAlreadyPastNext = false;
         XmlNodeType nodeType = reader.NodeType;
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
               // end of package element
               if (nodeType == XmlNodeType.EndElement || reader.IsEmptyElement)
               {
                  // Only an end tag or empty element named package ends the loop; the Read moves
                  // past it so the caller can parse the next package.
                  if (string.Equals(reader.LocalName, "package", StringComparison.Ordinal))
                  {
                     reader.Read();
                     break;
                  }
               }

               // Digests inside a wrapper are read one by one, each Digest.Create call advancing
               // the reader.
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

                  // Bare digests leave the reader on the node after the last one, which must not
                  // be skipped by the next Read.
                  currentAlreadyPastNext = true;
               }
               else
               {
                  // Unknown non-empty children are skipped whole; unknown empty ones are passed by
                  // the next Read.
                  if (!reader.IsEmptyElement)
                  {
                     reader.Skip();
                     currentAlreadyPastNext = true;
                  }
               }
            }
         }

         return new CorePackage(
            key,
            name,
            downloadUri,
            dateTime,
            size,
            description,
            clientRelativePath,
            packageType,
            digestList);
      }
   }
}
