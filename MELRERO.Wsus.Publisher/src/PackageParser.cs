using System;
using System.IO;
using System.Text;
using System.Xml;
using Microsoft.UpdateServices.Administration;
using MELRERO.Core;

namespace MELRERO.Wsus.Publisher
{
  /// <summary>
  /// Turns the SDP XML that a catalog or the update server holds into packages and documents.
  /// </summary>
  public static class PackageParser
  {
    /// <summary>
    /// The fragment is written to a temporary file for the package to load, and the file is always deleted.
    /// </summary>
    public static SoftwareDistributionPackage CreateSoftwareDistributionPackage(String xmlFragment)
    {
      Argument.NotNullOrEmpty(xmlFragment, nameof(xmlFragment));
      var tempFile = Path.GetTempFileName();
      try
      {
        File.WriteAllText(tempFile, xmlFragment, Encoding.UTF8);
        return new SoftwareDistributionPackage(tempFile);
      }
      finally
      {
        File.Delete(tempFile);
      }
    }

    /// <summary>
    /// Returns the XML indented, one element a line, for display.
    /// </summary>
    public static String CreateDocXml(String xml)
    {
      Argument.NotNull(xml, nameof(xml));
      using (var reader = XmlReader.Create(new StringReader(xml), new XmlReaderSettings { XmlResolver = null, IgnoreWhitespace = true }))
      {
        var document = new XmlDocument { XmlResolver = null };
        document.Load(reader);
        var text = new StringBuilder();
        using (var writer = XmlWriter.Create(text, new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true }))
        {
          document.Save(writer);
        }
        return text.ToString();
      }
    }

    /// <summary>
    /// Loads an editable document, keeping white space so that an edited package is saved as it was read.
    /// </summary>
    public static XmlDocument EditXmlDoc(XmlReader reader)
    {
      Argument.NotNull(reader, nameof(reader));
      var document = new XmlDocument { XmlResolver = null, PreserveWhitespace = true };
      document.Load(reader);
      return document;
    }
  }
}
