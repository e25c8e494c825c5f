using System;
using System.Text;
using MELRERO.Core;
using MELRERO.Engines.Properties;


namespace MELRERO.Engines
{
    /// <summary>
    /// Represents a binary header value.
    /// </summary>
    /// <remarks>
    /// HTTP supports the ability to send binary values using Base64 encoding. The 
    /// <see cref="BinaryHeaderValue"/> class allows a .NET application to send binary 
    /// header values and provides easy access to the bytes of the value.
    /// </remarks>
    public sealed class BinaryHeaderValue
    {
        private readonly byte[] _content;


        internal const int MaxSize = ushort.MaxValue;


        /// <summary>
        /// Initializes a new instance of the <see cref="BinaryHeaderValue"/> class using
        /// the specified array of bytes.
        /// </summary>
        /// <param name="content">The content to store in the 
        /// <see cref="BinaryHeaderValue"/> object.</param>
        /// <exception cref="ArgumentOutOfRangeException">The number of bytes in 
        /// the <paramref name="content"/> array is too large.</exception>
        public BinaryHeaderValue(byte[] content)
        {
            Argument.NotNull(content, nameof(content));
            // The limit is 65535 bytes, the largest length a ushort can hold; an empty array is
            // accepted.
            if (content.Length > MaxSize)
            {
                throw new ArgumentOutOfRangeException(nameof(content), Resources.ArrayArgumentTooLong);
            }
            // The caller's array is kept without copying, so later changes to it change this
            // value.
            _content = content;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="BinaryHeaderValue"/> class using
        /// the specified <see cref="DateTime"/> structure.
        /// </summary>
        /// <param name="content">The value to store in the 
        /// <see cref="BinaryHeaderValue"/> object.</param>
        public BinaryHeaderValue(DateTime content)
        {
            // ToBinary packs ticks and Kind into one long, so AsDateTime can restore both; the
            // result is always 8 bytes.
            _content = BitConverter.GetBytes(content.ToBinary());
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="BinaryHeaderValue"/> class using
        /// the specified <see cref="Guid"/> structure.
        /// </summary>
        /// <param name="content">The value to store in the 
        /// <see cref="BinaryHeaderValue"/> object.</param>
        public BinaryHeaderValue(Guid content)
        {
            _content = content.ToByteArray();
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="BinaryHeaderValue"/> class using
        /// the specified <see langword="Int16"/>.
        /// </summary>
        /// <param name="content">The value to store in the 
        /// <see cref="BinaryHeaderValue"/> object.</param>
        public BinaryHeaderValue(short content)
        {
            _content = BitConverter.GetBytes(content);
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="BinaryHeaderValue"/> class using
        /// the specified <see langword="Int32"/>.
        /// </summary>
        /// <param name="content">The value to store in the 
        /// <see cref="BinaryHeaderValue"/> object.</param>
        public BinaryHeaderValue(int content)
        {
            _content = BitConverter.GetBytes(content);
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="BinaryHeaderValue"/> class using
        /// the specified <see langword="Int64"/>.
        /// </summary>
        /// <param name="content">The value to store in the 
        /// <see cref="BinaryHeaderValue"/> object.</param>
        public BinaryHeaderValue(long content)
        {
            _content = BitConverter.GetBytes(content);
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="BinaryHeaderValue"/> class using
        /// the specified <see  langword="String"/> structure.
        /// </summary>
        /// <param name="content">The value to store in the 
        /// <see cref="BinaryHeaderValue"/> object. The string will be UTF8-encoded when 
        /// stored.</param>
        /// <exception cref="ArgumentOutOfRangeException">The number of bytes in 
        /// the encoded string is too large.</exception>
        public BinaryHeaderValue(string content)
        {
            Argument.NotNull(content, nameof(content));
            // The length check runs on the encoded bytes, not on the character count: a character
            // outside ASCII takes 2 to 4 UTF-8 bytes, so fewer than 65535 characters can still
            // exceed the limit.
            byte[] encodedContent = Encoding.UTF8.GetBytes(content);
            if (encodedContent.Length > MaxSize)
            {
                throw new ArgumentOutOfRangeException(nameof(content), Resources.EncodedStringTooLong);
            }
            _content = encodedContent;
        }


        /// <summary>
        /// Gets a value as an array of bytes.
        /// </summary>
        /// <returns>
        /// An array of bytes containing the content of the value.
        /// </returns>
        public byte[] AsByteArray()
        {
            // Returns the stored array itself, so a caller that writes to it changes this value.
            return _content;
        }


        /// <summary>
        /// Gets the binary header value as a <see cref="DateTime"/> structure.
        /// </summary>
        /// <returns>
        /// A <see cref="DateTime"/> value.
        /// </returns>
        public DateTime AsDateTime()
        {
            // The stored bytes are the little-endian image of DateTime.ToBinary, so Kind (and for
            // local times the offset) survives the round trip; a value built from fewer than 8
            // bytes throws here.
            return DateTime.FromBinary(BitConverter.ToInt64(_content, 0));
        }


        /// <summary>
        /// Gets the binary header value as a <see cref="Guid"/> structure.
        /// </summary>
        /// <returns>
        /// A <see cref="Guid"/> value.
        /// </returns>
        public Guid AsGuid()
        {
            // Needs exactly 16 bytes, as produced by the Guid constructor; any other length
            // throws.
            return new Guid(_content);
        }


        /// <summary>
        /// Gets the binary header value as a 16-bit integer.
        /// </summary>
        /// <returns>
        /// A 16-bit integer value.
        /// </returns>
        public short AsInt16()
        {
            // Reads only the first 2 bytes, so a longer value (say, one built from an int) is read
            // silently in part rather than rejected; a shorter one throws.
            return BitConverter.ToInt16(_content, 0);
        }


        /// <summary>
        /// Gets the binary header value as a 32-bit integer.
        /// </summary>
        /// <returns>
        /// A 32-bit integer value.
        /// </returns>
        public int AsInt32()
        {
            // Reads the first 4 bytes with the same rule as AsInt16.
            return BitConverter.ToInt32(_content, 0);
        }


        /// <summary>
        /// Gets the binary header value as a 64-bit integer.
        /// </summary>
        /// <returns>
        /// A 64-bit integer value.
        /// </returns>
        public long AsInt64()
        {
            // Reads the first 8 bytes; a value shorter than 8 bytes throws.
            return BitConverter.ToInt64(_content, 0);
        }


        /// <summary>
        /// Gets the binary header value as a <see langword="String"/> structure.
        /// </summary>
        /// <returns>
        /// A <see langword="String"/> value.
        /// </returns>
        public string AsString()
        {
            // Decodes any bytes, so a non-string value yields replacement characters instead of an
            // error.
            return Encoding.UTF8.GetString(_content);
        }
    }
}
