using System.Collections.Generic;

namespace MELRERO.Core.Collections
{
    /// <summary>
    /// Compares byte arrays by their contents.
    /// </summary>
    public sealed class ByteArrayEqualityComparer : IEqualityComparer<byte[]>
    {
        public static ByteArrayEqualityComparer Default { get; } = new ByteArrayEqualityComparer();

        /// <summary>
        /// Whether both arrays are <see langword="null"/>, or hold the same bytes in the same order.
        /// </summary>
        public static bool Equals(byte[] x, byte[] y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (x == null || y == null || x.Length != y.Length) return false;
            for (int i = 0; i < x.Length; i++)
                if (x[i] != y[i]) return false;
            return true;
        }

        bool IEqualityComparer<byte[]>.Equals(byte[] x, byte[] y) => Equals(x, y);

        public int GetHashCode(byte[] obj)
        {
            if (obj == null) return 0;
            int hash = 17;
            foreach (byte b in obj)
                hash = hash * 31 + b;
            return hash;
        }
    }
}
