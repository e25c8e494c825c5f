using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using MELRERO.Agent.Common.Properties;
using MELRERO.Core;

namespace MELRERO.Agent.Common
{
    /// <summary>Represents an agent identity, held as a 20 byte digest.</summary>
    public struct AgentIdentity : IEquatable<AgentIdentity>
    {
        /// <summary>
        /// The 20-byte digest is packed into two longs and an int (8 + 8 + 4 bytes), so the struct
        /// compares and hashes by value without holding an array.
        /// </summary>
        private const int HashSize = 20;
        private readonly long _data1;
        private readonly long _data2;
        private readonly int _data3;

        /// <summary>Initializes a new instance of the <see cref="AgentIdentity"/> struct.</summary>
        /// <param name="digest">The digest data.</param>
        /// <exception cref="ArgumentNullException"><paramref name="digest"/> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="digest"/> has an incorrect length.</exception>
        public AgentIdentity( byte[] digest )
        {
            Argument.NotNull( digest, nameof( digest ) );

            // Any length other than 20 is rejected before BitConverter runs, which would otherwise
            // fail on a short array or silently ignore extra bytes.
            if ( digest.Length != HashSize )
                throw new ArgumentException(
                    string.Format( CultureInfo.CurrentCulture, Resources.AgentDigestWrongLength_1, digest.Length ),
                    nameof( digest ) );

            // BitConverter uses the machine's byte order and GetDigest uses the same order, so the
            // digest bytes round-trip unchanged.
            _data1 = BitConverter.ToInt64( digest, 0 );
            _data2 = BitConverter.ToInt64( digest, 8 );
            _data3 = BitConverter.ToInt32( digest, 16 );
        }

        /// <summary>Initializes a new instance of the <see cref="AgentIdentity"/> struct.</summary>
        /// <param name="digest">The base-16 encoded hash value.</param>
        /// <exception cref="ArgumentNullException"><paramref name="digest"/> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="digest"/> has an incorrect length.</exception>
        public AgentIdentity( string digest )
            : this( digest.FromHexString() )
        {
        }

        /// <summary>Tests two values for equality.</summary>
        /// <param name="left">The left argument.</param>
        /// <param name="right">The right argument.</param>
        /// <returns><c>true</c> if <paramref name="left"/> is equal to <paramref name="right"/>, otherwise <c>false</c>.</returns>
        public static bool operator ==( AgentIdentity left, AgentIdentity right )
        {
            return left.Equals( right );
        }

        /// <summary>Tests two values for inequality.</summary>
        /// <param name="left">The left argument.</param>
        /// <param name="right">The right argument.</param>
        /// <returns><c>true</c> if <paramref name="left"/> is not equal to <paramref name="right"/>, otherwise <c>false</c>.</returns>
        public static bool operator !=( AgentIdentity left, AgentIdentity right )
        {
            return !( left == right );
        }

        /// <summary>Gets the digest representing a unique agent identity.</summary>
        /// <returns>
        ///     A 20 byte array representing the identity of an agent.
        /// </returns>
        [SuppressMessage( "Microsoft.Security", "CA5350:DoNotUseWeakCryptographicAlgorithms" )]
        public byte[] GetDigest()
        {
            // Rebuilds the digest by reversing the constructor's layout: offsets 0, 8 and 16, for
            // a total of 20 bytes.
            var digest = new byte[ HashSize ];

            Buffer.BlockCopy( BitConverter.GetBytes( _data1 ), 0, digest, 0, 8 );
            Buffer.BlockCopy( BitConverter.GetBytes( _data2 ), 0, digest, 8, 8 );
            Buffer.BlockCopy( BitConverter.GetBytes( _data3 ), 0, digest, 16, 4 );

            return digest;
        }

        /// <summary>Determines whether this agent identity is equal to another object.</summary>
        /// <param name="obj">The object.</param>
        /// <returns><c>true</c> if this agent identity is equal to <paramref name="obj"/>, otherwise <c>false</c>.</returns>
        public override bool Equals( object obj )
        {
            // A boxed value of any other type, a raw byte array included, never compares equal.
            return obj is AgentIdentity && Equals( (AgentIdentity) obj );
        }

        /// <summary>Gets a 32-bit integer hash code representing this value.</summary>
        /// <returns>A 32-bit integer hash code.</returns>
        public override int GetHashCode()
        {
            // Different identities can share a hash; Equals still compares all three fields.
            return _data1.GetHashCode() ^ _data2.GetHashCode() ^ _data3.GetHashCode();
        }

        /// <summary>Returns a value indicating whether this agent identity is equal to another.</summary>
        /// <param name="other">The other agent identity.</param>
        /// <returns><c>true</c> if the agent identities are equal, otherwise <c>false</c>.</returns>
        public bool Equals( AgentIdentity other )
        {
            return _data1 == other._data1 && _data2 == other._data2 && _data3 == other._data3;
        }

        /// <summary>Gets a string representation of this identity.</summary>
        /// <returns>A string representation of this identity.</returns>
        public override string ToString()
        {
            // Hex text of the digest; 20 bytes give 40 characters.
            return GetDigest().ToHexString();
        }
    }
}
