using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using MELRERO.Core;

namespace MELRERO.Agent.Common
{
    /// <summary>Represents an immutable console identity.</summary>
    public struct ConsoleIdentity : IEquatable<ConsoleIdentity>
    {
        private readonly Guid _consoleId;

        /// <summary>Initializes a new instance of the <see cref="ConsoleIdentity"/> struct.</summary>
        /// <param name="consoleId">The identity of the console.</param>
        /// <exception cref="ArgumentException"><paramref name="consoleId"/> is an empty GUID.</exception>
        public ConsoleIdentity( Guid consoleId )
        {
            // An empty GUID is rejected, so every identity built through this constructor has a
            // non-empty ID.
            Argument.NotEmpty( consoleId, nameof( consoleId ) );
            _consoleId = consoleId;
        }

        /// <summary>Gets the unique console identity.</summary>
        /// <value>The unique console identity.</value>
        public Guid ConsoleId => _consoleId;

        /// <summary>Determines whether this console identity is equal to another object.</summary>
        /// <param name="obj">The object.</param>
        /// <returns><c>true</c> if this console identity is equal to <paramref name="obj"/>, otherwise <c>false</c>.</returns>
        public override bool Equals( object obj )
        {
            // A bare Guid boxed as object never equals this value, even when it holds the same ID.
            return obj is ConsoleIdentity && Equals( (ConsoleIdentity) obj );
        }

        /// <summary>Gets a 32-bit integer hash code representing this value.</summary>
        /// <returns>A 32-bit integer hash code.</returns>
        public override int GetHashCode()
        {
            // Hashing and equality both use only the wrapped Guid, so they stay consistent with
            // each other.
            return _consoleId.GetHashCode();
        }

        /// <summary>Gets a string representation of this identity.</summary>
        /// <returns>A string representation of this identity.</returns>
        public override string ToString()
        {
            // Uses the Guid's default format, 36 characters with hyphens.
            return _consoleId.ToString();
        }

        /// <summary>Returns a value indicating whether this console identity is equal to another.</summary>
        /// <param name="other">The other console identity.</param>
        /// <returns><c>true</c> if the console identities are equal, otherwise <c>false</c>.</returns>
        public bool Equals( ConsoleIdentity other )
        {
            return _consoleId == other._consoleId;
        }

        /// <summary>Tests two values for equality.</summary>
        /// <param name="left">The left argument.</param>
        /// <param name="right">The right argument.</param>
        /// <returns><c>true</c> if <paramref name="left"/> is equal to <paramref name="right"/>, otherwise <c>false</c>.</returns>
        public static bool operator ==( ConsoleIdentity left, ConsoleIdentity right )
        {
            return left.Equals( right );
        }

        /// <summary>Tests two values for inequality.</summary>
        /// <param name="left">The left argument.</param>
        /// <param name="right">The right argument.</param>
        /// <returns><c>true</c> if <paramref name="left"/> is not equal to <paramref name="right"/>, otherwise <c>false</c>.</returns>
        public static bool operator !=( ConsoleIdentity left, ConsoleIdentity right )
        {
            return !( left == right );
        }
    }
}
