namespace MELRERO.Engines.Catalog
{
    using System;
    using System.Xml;
    using MELRERO.Core;
    using MELRERO.Core.Xml;

    /// <summary>A class that encapsulate digest information from an XML element.</summary>
    public sealed class Digest
    {
        private readonly string _algorithm;
        private readonly byte[] _value;

        /// <summary>Initializes a new instance of the <see cref="Digest"/> class.</summary>
        /// <param name="algorithm">The fully qualified name of the algorithm.</param>
        /// <param name="value">      The base 64 binary value of the digest.</param>
        public Digest(string algorithm, byte[] value)
        {
            _algorithm = algorithm;
            _value = value;
        }

        /// <summary>Gets the fully qualified name of the algorithm.</summary>
        public string Algorithm => _algorithm;

        /// <summary>Creates a digest from an XML reader.</summary>
        /// <param name="reader">The source of the XML.</param>
        /// <returns>A digest.</returns>
        public static Digest Create(XmlReader reader)
        {
            Argument.NotNull(reader, nameof(reader));

            // The reader must be positioned on a digest element; both attributes are read from
            // that element.
            reader.MustBeOnElement("digest");

            var digest = new Digest(
                reader.GetAttributeAsString("algorithm"),
                Convert.FromBase64String(reader.GetAttributeAsString("value")));

            // Returning from the attributes to the element and then reading once leaves the reader
            // past the start of the digest element, ready for the caller's next node.
            reader.MoveToElement();
            reader.Read();

            return digest;
        }

        /// <summary>Gets the value of the digest.</summary>
        /// <returns>The value of the digest.</returns>
        public byte[] GetValue() => _value;
    }
}
