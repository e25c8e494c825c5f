/*
 * Serializes and parses a fixed 32-byte binary header that precedes a serialized payload,
 * optionally followed by up to 65535 extended bytes. Write emits the magic number, version,
 * payload-type GUID, format byte, three zero bytes and a two-byte extended length, in that order.
 * Read checks the magic number, then hands off to ReadAfterMagicNumber, which parses the remaining
 * fields in the same order. Multi-byte integers go through BitConverter, so both sides use the
 * machine's byte order. A short or invalid field raises InvalidDataException naming that field.
 */
namespace MELRERO.Engines
{
    using System;
    using System.Globalization;
    using System.IO;
    using MELRERO.Core;
    using MELRERO.Core.IO;

    /// <summary>
    /// Defines header information that prepends a serialized stream.
    /// </summary>
    public sealed class StreamHeader
    {
        /// <summary>
        /// Written right after the magic number; the reader rejects any other value, so streams
        /// written with a different version fail to read.
        /// </summary>
        private const ushort Version = 1;

        /// <summary>
        /// Null means there is no extended data; when present, its length must fit the two-byte
        /// size field.
        /// </summary>
        private readonly byte[] _extendedData;
        private readonly Guid _payloadType;
        private readonly SerializationFormat _serializationFormat;

        /// <summary>
        /// The magic number as an <b>Int64</b>.
        /// </summary>
        public const long MagicNumber = 8243105062445405267L;

        /// <summary>
        /// Initializes a new instance of the <b>StreamHeader</b> class.
        /// </summary>
        /// <param name="payloadType">The payload type.</param>
        /// <param name="serializationFormat">The serialization format.</param>
        /// <param name="extendedData">The extended data, or null.</param>
        public StreamHeader(Guid payloadType, SerializationFormat serializationFormat, byte[] extendedData)
        {
            // The length is written as a ushort, so 65535 bytes is the most allowed. The array is
            // stored by reference, and GetExtendedData returns that same array.
            if (extendedData != null && extendedData.Length > ushort.MaxValue)
            {
                throw new ArgumentOutOfRangeException(nameof(extendedData));
            }

            this._extendedData = extendedData;
            this._serializationFormat = serializationFormat;
            this._payloadType = payloadType;
        }

        /// <summary>
        /// Gets the serialization format.
        /// </summary>
        /// <value>
        /// The serialization format.
        /// </value>
        public SerializationFormat SerializationFormat => this._serializationFormat;

        /// <summary>
        /// Gets the payload type.
        /// </summary>
        /// <value>
        /// The payload type.
        /// </value>
        public Guid PayloadType => this._payloadType;

        /// <summary>
        /// Gets the extended data.
        /// </summary>
        /// <returns>The extended data, or null.</returns>
        public byte[] GetExtendedData() => this._extendedData;

        /// <summary>
        /// Reads a <b>StreamHeader</b> from a <paramref name="stream"/>.
        /// </summary>
        /// <param name="stream">The stream to read from.</param>
        /// <returns>The <b>StreamHeader</b>.</returns>
        public static StreamHeader Read(Stream stream)
        {
            Argument.NotNull(stream, nameof(stream));

            // A read of fewer than eight bytes, or any value other than MagicNumber, means the
            // stream does not begin with a header.
            byte[] magicNumber = new byte[sizeof(long)];
            if (stream.GreedyRead(magicNumber, 0, magicNumber.Length) < magicNumber.Length ||
                BitConverter.ToInt64(magicNumber, 0) != StreamHeader.MagicNumber)
            {
                throw new InvalidDataException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        Properties.Resources.StreamHeaderIsInvalid,
                        "magic number"));
            }

            return StreamHeader.ReadAfterMagicNumber(stream);
        }

        /// <summary>
        /// Writes a <paramref name="header"/> to a <paramref name="writer"/>.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="writer">The writer.</param>
        public static void Write(StreamHeader header, Stream writer)
        {
            Argument.NotNull(header, nameof(header));
            Argument.NotNull(writer, nameof(writer));

            // Offsets are magic 0–7, version 8–9, GUID 10–25, format 26, padding 27–29 and
            // extended length 30–31: 32 fixed bytes before any extended data.
            writer.Write(BitConverter.GetBytes(StreamHeader.MagicNumber), 0, sizeof(long));
            writer.Write(BitConverter.GetBytes(StreamHeader.Version), 0, sizeof(ushort));
            writer.Write(header._payloadType.ToByteArray(), 0, 16);
            // The format is stored as a single byte.
            writer.WriteByte(unchecked((byte)header._serializationFormat));
            // Padding is always written as zeros, and the reader skips these bytes without
            // checking them.
            writer.Write(new byte[3], 0, 3);
            // A null array is written as length 0. Because the reader returns null when the length
            // is 0, an empty array comes back as null.
            writer.Write(BitConverter.GetBytes(unchecked((ushort?)header._extendedData?.Length ?? 0)), 0, sizeof(ushort));

            if (header._extendedData != null)
            {
                // The data immediately follows the length field, with no terminator, so the reader
                // relies on the length alone.
                writer.Write(header._extendedData, 0, header._extendedData.Length);
            }
        }

        /// <summary>
        /// Starts at the version field, so the stream must already be positioned just past the
        /// eight magic-number bytes.
        /// </summary>
        internal static StreamHeader ReadAfterMagicNumber(Stream stream)
        {
            byte[] version = new byte[sizeof(ushort)];
            if (stream.GreedyRead(version, 0, version.Length) < version.Length ||
                BitConverter.ToUInt16(version, 0) != StreamHeader.Version)
            {
                throw new InvalidDataException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        Properties.Resources.StreamHeaderIsInvalid,
                        "version"));
            }

            byte[] payloadTypeBytes = new byte[16];
            // The 16 bytes are passed to the Guid byte-array constructor, which matches the
            // ToByteArray layout used by Write.
            if (stream.GreedyRead(payloadTypeBytes, 0, payloadTypeBytes.Length) < payloadTypeBytes.Length)
            {
                throw new InvalidDataException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        Properties.Resources.StreamHeaderIsInvalid,
                        "payload type"));
            }

            byte[] format = new byte[1];
            // Only byte values that are defined SerializationFormat members are accepted; any
            // other value is treated as corrupt.
            if (stream.GreedyRead(format, 0, format.Length) < format.Length ||
                !Enum.IsDefined(typeof(SerializationFormat), unchecked((int)format[0])))
            {
                throw new InvalidDataException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        Properties.Resources.StreamHeaderIsInvalid,
                        "serialization format"));
            }

            byte[] reserved = new byte[3];
            // These bytes only have to be present; their contents are ignored.
            if (stream.GreedyRead(reserved, 0, reserved.Length) < reserved.Length)
            {
                throw new InvalidDataException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        Properties.Resources.StreamHeaderIsInvalid,
                        "RESERVED"));
            }

            byte[] extendedSize = new byte[sizeof(ushort)];
            if (stream.GreedyRead(extendedSize, 0, extendedSize.Length) < extendedSize.Length)
            {
                throw new InvalidDataException(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        Properties.Resources.StreamHeaderIsInvalid,
                        "extended size"));
            }

            // For example, the bytes 05 00 on a little-endian machine give 5, so five more bytes
            // are read as extended data.
            ushort extendedDataLength = BitConverter.ToUInt16(extendedSize, 0);
            if (extendedDataLength > 0)
            {
                byte[] extendedData = new byte[extendedDataLength];
                // If the stream ends before the stated length is reached, the header is treated as
                // truncated rather than returning partial data.
                if (stream.GreedyRead(extendedData, 0, extendedDataLength) < extendedDataLength)
                {
                    throw new InvalidDataException(
                        string.Format(
                            CultureInfo.CurrentCulture,
                            Properties.Resources.StreamHeaderIsInvalid,
                            "extended data"));
                }

                return new StreamHeader(new Guid(payloadTypeBytes), unchecked((SerializationFormat)format[0]), extendedData);
            }

            // A length of zero gives a header with null extended data.
            return new StreamHeader(new Guid(payloadTypeBytes), unchecked((SerializationFormat)format[0]), null);
        }
    }
}
