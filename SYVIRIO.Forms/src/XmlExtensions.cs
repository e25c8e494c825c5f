// XmlExtensions.cs
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace SYVIRIO.Forms {
	internal static class XmlExtensions {
		internal static string FormatXml(this string xml) {
			if (string.IsNullOrWhiteSpace(xml)) {
				return xml;
			}
			string compactXml;
			try {
				// Re-serialising without formatting strips the input's existing indentation, so
				// the writer below re-indents from a compact string; unparseable input is returned
				// unchanged.
				compactXml = XElement.Parse(xml).ToString(SaveOptions.DisableFormatting);
			}
			catch (XmlException) {
				return xml;
			}
			// Indents with tabs, drops any XML declaration, and removes namespace declarations
			// already in scope.
			XmlWriterSettings settings = new XmlWriterSettings {
				NamespaceHandling = NamespaceHandling.OmitDuplicates,
				OmitXmlDeclaration = true,
				Indent = true,
				IndentChars = "\t",
				NewLineChars = Environment.NewLine
			};
			try {
				using (StringReader textReader = new StringReader(compactXml)) {
					using (XmlReader xmlReader = XmlReader.Create(textReader)) {
						using (StringWriter strWriter = new StringWriter(CultureInfo.InvariantCulture)) {
							using (XmlWriter xmlWriter = XmlWriter.Create(strWriter, settings)) {
								xmlWriter.WriteNode(xmlReader, false);
							}
							// Read only after the XmlWriter's using block has disposed it, which
							// flushes its buffered output into strWriter.
							return strWriter.ToString();
						}
					}
				}
			}
			catch (XmlException) {
				return xml;
			}
		}

		/// <summary>
		/// True only when the text parses as a single-root XElement; null or whitespace gives
		/// false.
		/// </summary>
		internal static bool IsXml(this string xmlCandidate) {
			if (string.IsNullOrWhiteSpace(xmlCandidate)) {
				return false;
			}
			try {
				XElement.Parse(xmlCandidate);
			}
			catch (XmlException) {
				return false;
			}
			return true;
		}
	}
}
