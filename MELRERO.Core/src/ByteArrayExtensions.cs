/*
 * Converts byte arrays to hexadecimal text and back. ToHexString writes two upper-case digits per
 * byte and FromHexString reads the pairs back, so the two round-trip; an empty array maps to ""
 * and back.
 */
using System;
using System.Globalization;
using System.Text;

namespace MELRERO.Core
{
    /// <summary>
    /// Hexadecimal text for bytes, two upper-case digits a byte, as in a certificate thumbprint.
    /// </summary>
    public static class ByteArrayExtensions
    {
        public static string ToHexString(this byte[] data)
        {
            Argument.NotNull(data, nameof(data));
            // The capacity is exact: two characters per byte.
            var text = new StringBuilder(data.Length * 2);
            foreach (byte b in data)
                text.Append(b.ToString("X2", CultureInfo.InvariantCulture));
            return text.ToString();
        }

        public static byte[] FromHexString(this string hex)
        {
            Argument.NotNull(hex, nameof(hex));
            // An odd length is rejected before any parsing. "ABC" throws, while "0A1B" gives the
            // two bytes 0x0A and 0x1B.
            if (hex.Length % 2 != 0)
                throw new FormatException("A hexadecimal string holds two digits a byte.");
            var data = new byte[hex.Length / 2];
            for (int i = 0; i < data.Length; i++)
                data[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
            return data;
        }
    }
}
