/*
 * Parses a delta element into an immutable record of a download URI, the versions it goes from and
 * to, and its size; CoreFile.Create collects these from a deltas child.
 */
namespace MELRERO.Engines.Catalog
{
   using System;
   using System.Xml;

   using MELRERO.Core;
   using MELRERO.Core.Xml;

   public sealed class DeltaEntity
   {
      private readonly Uri _downloadUri;
      private readonly Version _fromVersion;
      private readonly long _size;
      private readonly Version _toVersion;

      private DeltaEntity(Uri downloadUri, Version fromVersion, Version toVersion, long size)
      {
         _downloadUri = downloadUri;
         _fromVersion = fromVersion;
         _toVersion = toVersion;
         _size = size;
      }

      public Uri DownloadUri
      {
         get { return _downloadUri; }
      }

      public Version FromVersion
      {
         get { return _fromVersion; }
      }

      public long Size
      {
         get { return _size; }
      }

      public Version ToVersion
      {
         get { return _toVersion; }
      }

      public static DeltaEntity Create(XmlReader reader)
      {
         Argument.NotNull(reader, nameof(reader));
         reader.MustBeOnElement("delta");

         // get the attributes
         const string DownloadUriAttribute = "downloadUri";
         string downloadUriValue = reader.GetAttributeAsString(DownloadUriAttribute);
         // An empty downloadUri value gives a null URI instead of a UriFormatException from the
         // constructor.
         Uri downloadUri = string.IsNullOrEmpty(downloadUriValue) ? null : new Uri(downloadUriValue);
         // Unlike the other attributes, size has no empty-value fallback.
         long size = reader.GetAttributeAsInt64("size");

         const string FromVersionAttribute = "fromVersion";
         string fromVersionValue = reader.GetAttributeAsString(FromVersionAttribute);
         // An empty value means null; otherwise Version.Parse needs two to four parts, so "2.1"
         // parses while "2" throws.
         Version fromVersion = string.IsNullOrEmpty(fromVersionValue) ? null : Version.Parse(fromVersionValue);

         const string ToVersionAttribute = "toVersion";
         string toVersionValue = reader.GetAttributeAsString(ToVersionAttribute);
         Version toVersion = string.IsNullOrEmpty(toVersionValue) ? null : Version.Parse(toVersionValue);

         reader.MoveToElement();
         // Returns to the element, then Read steps one node past its start tag so the deltas loop
         // in CoreFile.Create can continue.
         reader.Read();

         return new DeltaEntity(downloadUri, fromVersion, toVersion, size);
      }
   }
}
