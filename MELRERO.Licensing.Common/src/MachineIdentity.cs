/*
 * Immutable value that identifies a machine by a 16-byte digest, kept as two 64-bit halves so that
 * comparison and hashing work on two longs. The digest comes in as bytes or as a string converted
 * with FromHexString, and any length other than 16 is rejected. GetDigest rebuilds the same 16
 * bytes with BitConverter in the same byte order, and ToString renders them with ToHexString.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using MELRERO.Core;
using MELRERO.Licensing.Common.Properties;


namespace MELRERO.Licensing.Common
{
    [SuppressMessage("Globalization", "CA1305:Specify IFormatProvider", Justification = "This method should not be localized")]
    [SuppressMessage("Design", "CA1032:Implement standard exception constructors", Justification = "You don't need exception constructors with localized messages")]
    public readonly struct MachineIdentity : IEquatable<MachineIdentity>
    {
        const int HashSize = 16;
        readonly long _data1;
        readonly long _data2;


        [SuppressMessage("Globalization", "CA1304:Specify CultureInfo", Justification = "This class is culture independant")]
        public MachineIdentity(byte[] digest)
        {
            Core.Argument.NotNull(digest, nameof(digest));

            if (digest.Length != HashSize)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.CurrentCulture, Resources.MachineDigestWrongLength_1, digest.Length),
                    nameof(digest));
            }

            // Bytes 0 to 7 become _data1 and bytes 8 to 15 become _data2, in machine byte order.
            _data1 = BitConverter.ToInt64(digest, 0);
            _data2 = BitConverter.ToInt64(digest, 8);
        }


        public MachineIdentity(string digest)
            : this(digest.FromHexString())
        {
        }


        public static bool operator ==(MachineIdentity left, MachineIdentity right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(MachineIdentity left, MachineIdentity right)
        {
            return !(left == right);
        }


        public byte[] GetDigest()
        {
            var digest = new byte[HashSize];
            // Reverses the constructor's split; BitConverter uses the same byte order in both
            // directions, so the constructor's bytes come back unchanged.
            Buffer.BlockCopy(BitConverter.GetBytes(_data1), 0, digest, 0, 8);
            Buffer.BlockCopy(BitConverter.GetBytes(_data2), 0, digest, 8, 8);

            return digest;
        }


        public override bool Equals(object obj)
        {
            if (obj is MachineIdentity other)
            {
                return Equals(other);
            }

            return false;
        }


        public override int GetHashCode()
        {
            // XOR of the two halves: equal identities give equal hashes, and identities whose
            // halves are swapped also collide.
            return _data1.GetHashCode() ^ _data2.GetHashCode();
        }


        public override string ToString()
        {
            return GetDigest().ToHexString();
        }


        public bool Equals(MachineIdentity other)
        {
            return (_data1 == other._data1) &&
                   (_data2 == other._data2);
        }
    }
}
