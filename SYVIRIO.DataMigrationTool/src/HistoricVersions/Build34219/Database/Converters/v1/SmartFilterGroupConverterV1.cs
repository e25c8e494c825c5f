/*
 * Upgrades one v1 smart filter group row. It parses the serialized XML, adds a filterCategory
 * attribute with the value Custom to the root element, and writes the result back for the v2 row.
 * The name and usage type carry over unchanged.
 */
using System.Globalization;
using System.IO;
using System.Xml;
using MELRERO.Core;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Converters.v1
{
   internal sealed class SmartFilterGroupConverterV1 : Converter
   {
      internal SmartFilterGroupConverterV1()
      {
         ConvertsFromVersion = 1;
         ConvertsTable = "SmartFilterGroupAccessor";
      }

      internal override SharedStorageAccessor Convert(SharedStorageAccessor input)
      {
         Argument.NotNull(input, "input");

         var old = (Accessors.v1.SmartFilterGroupAccessor) input;
         var doc = new XmlDocument {XmlResolver = null};

         using (var stringReader = new StringReader(old.SmartFilterGroupSerialized))
         {
            using (var xmlReader = XmlReader.Create(stringReader, new XmlReaderSettings {XmlResolver = null}))
            {
               doc.Load(xmlReader);
            }
         }

         // insert: new attribute filterCategory for the root element
         var documentElement = doc.DocumentElement;
         var attribute = doc.CreateAttribute("filterCategory");
         attribute.Value = "Custom";
         // If the root already has filterCategory, Append replaces it, so each converted row ends
         // with Custom. For example, <Group> becomes <Group filterCategory="Custom">.
         documentElement?.Attributes.Append(attribute);

         // write
         using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
         {
            using (var xmlWriter = XmlWriter.Create(stringWriter))
            {
               doc.WriteTo(xmlWriter);
               // Flush pushes buffered output into the StringWriter before its text is taken.
               xmlWriter.Flush();
               var serialized = stringWriter.GetStringBuilder().ToString();
               return new Accessors.v2.SmartFilterGroupAccessor(old.InstanceName, serialized, old.UsageType);
            }
         }
      }
   }
}
