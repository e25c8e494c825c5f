/*
 * Parses a resource element into an immutable key, absolute URI and optional description, which
 * DeserializeResources stores by key.
 */
using System;
using System.Xml;

using MELRERO.Core;
using MELRERO.Core.Xml;

namespace MELRERO.Engines.Catalog
{
   public sealed class CoreResource
   {
      private readonly string _description;
      private readonly string _key;
      private readonly Uri _uri;

      private CoreResource(string key, Uri uri, string description)
      {
         _key = key;
         _uri = uri;
         _description = description;
      }

      public string Description
      {
         get { return _description; }
      }

      public string Key
      {
         get { return _key; }
      }

      public Uri Uri
      {
         get { return _uri; }
      }

      public static CoreResource Create(XmlReader reader)
      {
         Argument.NotNull(reader, nameof(reader));
         reader.MustBeOnElement("resource");

         // get the attributes
         string key = reader.GetAttributeAsString("key");
         // The uri attribute must be an absolute URI, otherwise the Uri constructor throws.
         var uri = new Uri(reader.GetAttributeAsString("uri"));
         string description = reader.GetOptionalAttributeAsString("description");

         reader.MoveToElement();
         // MoveToElement leaves the attribute node, then Read steps one node past the start tag.
         reader.Read();

         return new CoreResource(key, uri, description);
      }
   }
}
