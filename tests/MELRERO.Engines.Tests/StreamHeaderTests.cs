/*
 * Writes a StreamHeader holding a payload type, a format and three bytes of extended data,
 * followed by one extra byte. It reads the header back, checks each field, and checks that reading
 * stops exactly where the header ends. Truncated or foreign bytes must raise InvalidDataException.
 */
using System;
using System.IO;
using Xunit;

namespace MELRERO.Engines.Tests
{
    public class StreamHeaderTests
    {
        [Fact]
        public void Header_RoundTripsAndATruncatedOrForeignStreamIsRejected()
        {
            var payloadType = Guid.NewGuid();
            var stream = new MemoryStream();
            StreamHeader.Write(new StreamHeader(payloadType, SerializationFormat.Xml, new byte[] { 9, 8, 7 }), stream);
            // The trailing 42 shows that Read consumes the header and nothing more.
            stream.WriteByte(42);
            stream.Position = 0;

            var header = StreamHeader.Read(stream);
            Assert.Equal(payloadType, header.PayloadType);
            Assert.Equal(SerializationFormat.Xml, header.SerializationFormat);
            Assert.Equal(new byte[] { 9, 8, 7 }, header.GetExtendedData());
            Assert.Equal(42, stream.ReadByte());

            // The first 20 bytes of a valid stream are too few for the whole header.
            var truncated = new MemoryStream(stream.ToArray(), 0, 20);
            Assert.Throws<InvalidDataException>(() => StreamHeader.Read(truncated));
            // Forty zero bytes are rejected as well, even though no truncation is involved.
            Assert.Throws<InvalidDataException>(() => StreamHeader.Read(new MemoryStream(new byte[40])));
        }
    }
}
