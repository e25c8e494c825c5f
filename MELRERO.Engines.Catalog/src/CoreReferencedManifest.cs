/*
 * Parses a referencedManifest element into an immutable record of another manifest's XML name and
 * source, its cab name and source, and a description. Create reads only attributes and moves one
 * node on, so DeserializeReferencedManifests can call it repeatedly over sibling elements.
 */
using System;
using System.Xml;

using MELRERO.Core;
using MELRERO.Core.Xml;

namespace MELRERO.Engines.Catalog
{
   public sealed class CoreReferencedManifest
   {
      private readonly string _cabName;
      private readonly Uri _cabSource;
      private readonly string _description;
      private readonly string _key;
      private readonly string _xmlName;
      private readonly Uri _xmlSource;

      /// <summary>
      /// Internal rather than private, so code in the same assembly can build instances without
      /// XML.
      /// </summary>
      internal CoreReferencedManifest(string key, string xmlName, Uri xmlSource, string cabName, Uri cabSource, string description)
      {
         _key = key;
         _xmlName = xmlName;
         _xmlSource = xmlSource;
         _cabName = cabName;
         _cabSource = cabSource;
         _description = description;
      }

      public string CabName
      {
         get { return _cabName; }
      }

      public Uri CabSource
      {
         get { return _cabSource; }
      }

      public string Description
      {
         get { return _description; }
      }

      public string Key
      {
         get { return _key; }
      }

      public string XmlName
      {
         get { return _xmlName; }
      }

      public Uri XmlSource
      {
         get { return _xmlSource; }
      }

      public static CoreReferencedManifest Create(XmlReader reader)
      {
         Argument.NotNull(reader, nameof(reader));
         reader.MustBeOnElement("referencedManifest");

         // get the attributes
         string key = reader.GetAttributeAsString("key");
         string xmlName = reader.GetAttributeAsString("xmlName");
         // Both source attributes must be absolute URIs, otherwise the Uri constructor throws
         // UriFormatException.
         var xmlSource = new Uri(reader.GetAttributeAsString("xmlSource"));
         string cabName = reader.GetAttributeAsString("cabName");
         var cabSource = new Uri(reader.GetAttributeAsString("cabSource"));
         // Unlike CoreResource, the description is read with GetAttributeAsString rather than the
         // optional getter.
         string description = reader.GetAttributeAsString("description");

         reader.MoveToElement();
         // Read moves one node past the start tag, which for an empty element is the next sibling.
         reader.Read();

         return new CoreReferencedManifest(key, xmlName, xmlSource, cabName, cabSource, description);
      }
   }
}
