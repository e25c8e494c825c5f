/*
 * Writes a LicensingException as a licensingException XML element with errorNumber and message
 * attributes, and reads it back into a new exception. Only the number and the message are carried;
 * the inner exception, stack trace and data are dropped.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using MELRERO.Core;
using MELRERO.Core.Xml;


namespace MELRERO.Licensing.Common
{
    public static class LicensingExceptionSerializer
    {
        [SuppressMessage("Globalization", "CA1304:Specify CultureInfo", Justification = "The XmlReader handles internationalization")]
        [SuppressMessage("Globalization", "CA1305:Specify IFormatProvider", Justification = "The XmlReader handles internationalization")]
        public static LicensingException Deserialize(XmlReader reader)
        {
            Argument.NotNull(reader, nameof(reader));

            const string exceptionName = "licensingException";
            // The reader must already be positioned on the licensingException element.
            reader.MustBeOnElement(exceptionName);

            // The integer is cast without checking, so an unknown number produces an ErrorNumber
            // with no named member.
            var number = (ErrorNumber) reader.GetAttributeAsInt32("errorNumber");
            string message = reader.GetAttributeAsString("message");

            return new LicensingException(number, message);
        }

        public static void Serialize(XmlWriter writer, LicensingException exception)
        {
            Argument.NotNull(writer, nameof(writer));
            Argument.NotNull(exception, nameof(exception));

            writer.WriteStartElement("licensingException");
            writer.WriteAttributeString("errorNumber", XmlConvert.ToString((int) exception.ErrorNumber));
            writer.WriteAttributeString("message", exception.Message);

            writer.WriteEndElement();
        }
    }
}
