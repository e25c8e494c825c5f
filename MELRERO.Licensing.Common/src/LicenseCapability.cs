/*
 * Packs a license capability as an integer id plus a 32-bit value, which the caller reads as an
 * AvailabilityType, a plain number or a date. Each capability takes exactly 8 bytes, id first and
 * then value, both in BitConverter's machine byte order. Serialize writes that layout to a stream
 * and Deserialize splits a byte array back into capabilities, so both ends must share a byte
 * order. Dates are packed as day, month and two year bytes, and ValueAsTimeout unpacks them the
 * same way. Equality and hashing use both id and value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using MELRERO.Licensing.Common.Properties;

#pragma warning disable CA1815

namespace MELRERO.Licensing.Common
{
    public struct LicenseCapability : IEquatable<LicenseCapability>
    {
        readonly int _id;
        readonly int _value;

        /// <summary>
        /// Matches the 4-byte id plus the 4-byte value written by Serialize and read by
        /// FromRawBytes.
        /// </summary>
        public const int SerializedSize = 8;

        LicenseCapability(int id, int value)
        {
            _id = id;
            _value = value;
        }

        public int Id
        {
            get
            {
                return _id;
            }
        }

        public static bool operator ==(LicenseCapability left, LicenseCapability right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(LicenseCapability left, LicenseCapability right)
        {
            return !left.Equals(right);
        }


        public static LicenseCapability Create(int capabilityId, AvailabilityType availability)
        {
            // The enum is stored as its integer value; ValueAsAvailabilityType casts it back
            // without checking the range.
            return new LicenseCapability(capabilityId, (int) availability);
        }

        public static LicenseCapability Create(int capabilityId, int numeric)
        {
            return new LicenseCapability(capabilityId, numeric);
        }

        [SuppressMessage("Globalization", "CA1305:Specify IFormatProvider", Justification = "This method should not be localized")]
        public static LicenseCapability Create(int capabilityId, DateTime expiresOn)
        {
            // Only whole dates are accepted, because the packed value has no room for a time of
            // day.
            if (expiresOn.TimeOfDay != TimeSpan.Zero)
            {
                throw new ArgumentOutOfRangeException(nameof(expiresOn), expiresOn,
                    Resources.DateMustNotHaveTimeComponent);
            }

            byte[] buffer = BitConverter.GetBytes((ushort) expiresOn.Year);
            // The bytes are day, month, then the two year bytes in GetBytes order. For example,
            // year 2048 is 0x0800, so on a little-endian machine the bytes are day, month, 0x00,
            // 0x08.
            int value = BitConverter.ToInt32(new[] {(byte) expiresOn.Day, (byte) expiresOn.Month, buffer[0], buffer[1]}, 0);

            return new LicenseCapability(capabilityId, value);
        }


        public static LicenseCapability[] Deserialize(byte[] license)
        {
            Core.Argument.NotNull(license, nameof(license));

            // An empty array passes and yields no capabilities; 24 bytes yield 3, while 20 bytes
            // are rejected.
            if ((license.Length%SerializedSize) != 0)
            {
                throw new ArgumentException(Resources.InvalidLicenseCapabilityVectorLength, nameof(license));
            }

            int capabilityCount = license.Length/SerializedSize;
            var entries = new LicenseCapability[capabilityCount];

            // One scratch buffer is reused for every entry; FromRawBytes copies the values out
            // before the next overwrite.
            var temp = new byte[SerializedSize];
            for (int i = 0; i < capabilityCount; ++i)
            {
                Array.Copy(license, (i*SerializedSize), temp, 0, SerializedSize);
                entries[i] = FromRawBytes(temp);
            }

            return entries;
        }

        public static void Serialize(IEnumerable<LicenseCapability> capabilities, Stream stream)
        {
            Core.Argument.NotNull(capabilities, nameof(capabilities));
            Core.Argument.NotNull(stream, nameof(stream));

            foreach (LicenseCapability capability in capabilities)
            {
                capability.Serialize(stream);
            }
        }


        public AvailabilityType ValueAsAvailabilityType()
        {
            return (AvailabilityType) _value;
        }

        public int ValueAsNumeric()
        {
            return _value;
        }

        [SuppressMessage("Globalization", "CA1305:Specify IFormatProvider", Justification = "This method should not be localized")]
        public DateTime ValueAsTimeout()
        {
            byte[] buffer = BitConverter.GetBytes(_value);
            byte day = buffer[0];
            byte month = buffer[1];
            var year = BitConverter.ToUInt16(buffer, 2);

            // Test if we have no timeout.
            if (year < 1 || (year == 1 && (day < 1 || month < 1)))
            {
                return DateTime.MaxValue;
            }

            // A zero value gives year 0 and so returns DateTime.MaxValue. Other impossible
            // day/month/year combinations reach the DateTime constructor, which throws
            // ArgumentOutOfRangeException. The result is marked UTC whatever Kind was passed to
            // Create.
            return new DateTime(year, month, day, 0, 0, 0, DateTimeKind.Utc);
        }


        public override bool Equals(object obj)
        {
            if (obj is LicenseCapability other)
            {
                return Equals(other);
            }

            return false;
        }

        public override int GetHashCode()
        {
            return _id.GetHashCode() ^ _value.GetHashCode();
        }


        public bool Equals(LicenseCapability other)
        {
            return (_id == other._id) && (_value == other._value);
        }
        
        static LicenseCapability FromRawBytes(byte[] bytes)
        {
            int id = BitConverter.ToInt32(bytes, 0);
            int value = BitConverter.ToInt32(bytes, 4);

            return new LicenseCapability(id, value);
        }

        void Serialize(Stream stream)
        {
            stream.Write(BitConverter.GetBytes(_id), 0, 4);
            stream.Write(BitConverter.GetBytes(_value), 0, 4);
        }
    }
}
