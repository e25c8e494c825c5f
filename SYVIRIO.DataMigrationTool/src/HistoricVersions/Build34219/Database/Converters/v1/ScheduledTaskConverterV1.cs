/*
 * Upgrades one v1 scheduled task row by editing its serialized XML instead of deserializing it.
 * The text is parsed into an XmlDocument, six default elements are appended to the root, and the
 * document is written back to a string. That string becomes the v2 row under the same name.
 */
using System.Globalization;
using System.IO;
using System.Xml;
using MELRERO.Core;
using SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Accessors;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34219.Database.Converters.v1
{
   internal sealed class ScheduledTaskConverterV1 : Converter
   {
      internal ScheduledTaskConverterV1()
      {
         ConvertsFromVersion = 1;
         ConvertsTable = "ScheduledTaskAccessor";
      }

      internal override SharedStorageAccessor Convert(SharedStorageAccessor input)
      {
         Argument.NotNull(input, "input");

         // Insert new fields: Cve, TaskType, UpdateApplications, UseIntune, ...
         var old = (Accessors.v1.ScheduledTaskAccessor) input;

         // Both the document and the reader have a null resolver, so parsing does not fetch
         // external DTDs or entities.
         var doc = new XmlDocument {XmlResolver = null};
         using (var stringReader = new StringReader(old.ScheduledTaskSerialized))
         {
            using (var xmlReader = XmlReader.Create(stringReader, new XmlReaderSettings {XmlResolver = null}))
            {
               // Load throws XmlException on text that is not well-formed XML, and the exception
               // leaves Convert for this row.
               doc.Load(xmlReader);
            }
         }

         // cve
         var cve = doc.CreateElement("Cve");
         cve.InnerText = "false";
         // The new elements go after the existing children. For example, <Root><A/></Root> ends as
         // <Root><A/><Cve>false</Cve> and so on, up to <UseSccm>false</UseSccm></Root>.
         doc.DocumentElement?.AppendChild(cve);

         // type
         var type = doc.CreateElement("TaskType");
         type.InnerText = "Custom";
         doc.DocumentElement?.AppendChild(type);

         // update applications
         var updateApplications = doc.CreateElement("UpdateApplications");
         updateApplications.InnerText = "false";
         doc.DocumentElement?.AppendChild(updateApplications);

         // use recommended products filter
         var useRecommendedProductsFilter = doc.CreateElement("UseRecommendedProductsFilter");
         useRecommendedProductsFilter.InnerText = "false";
         doc.DocumentElement?.AppendChild(useRecommendedProductsFilter);

         // use intune
         var updateIntune = doc.CreateElement("UseIntune");
         updateIntune.InnerText = "false";
         doc.DocumentElement?.AppendChild(updateIntune);

         // use sccm
         var useSccm = doc.CreateElement("UseSccm");
         useSccm.InnerText = "false";
         doc.DocumentElement?.AppendChild(useSccm);

         // write
         using (var stringWriter = new StringWriter(CultureInfo.InvariantCulture))
         {
            using (var xmlWriter = XmlWriter.Create(stringWriter))
            {
               doc.WriteTo(xmlWriter);
               // The writer buffers its output, so it is flushed before the StringBuilder is read;
               // without the flush the string could be cut short.
               xmlWriter.Flush();
               var serialized = stringWriter.GetStringBuilder().ToString();

               // The instance name is copied unchanged, so the row keeps its key.
               return new Accessors.v2.ScheduledTaskAccessor(old.InstanceName, serialized);
            }
         }
      }
   }
}
