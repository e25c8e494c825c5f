using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using MELRERO.Core;

namespace MELRERO.Agent.Common
{
    /// <summary>Represents a unique pairing of console and company identities.</summary>
    public struct CompanyConsoleIdentity : IEquatable<CompanyConsoleIdentity>
    {
        private readonly Guid _companyId;
        private readonly Guid _consoleId;

        /// <summary>Initializes a new instance of the <see cref="CompanyConsoleIdentity"/> struct.</summary>
        /// <param name="companyId">The company identity</param>
        /// <param name="consoleId">The console ID.</param>
        public CompanyConsoleIdentity( Guid companyId, Guid consoleId )
        {
            // Both GUIDs must be non-empty; because of the check order, an empty company ID is
            // reported before the console ID.
            Argument.NotEmpty( companyId, nameof( companyId ) );
            Argument.NotEmpty( consoleId, nameof( consoleId ) );

            _companyId = companyId;
            _consoleId = consoleId;
        }

        /// <summary>Initializes a new instance of the <see cref="CompanyConsoleIdentity"/> struct.</summary>
        /// <param name="companyId">The company identity</param>
        /// <param name="consoleId">The console ID.</param>
        public CompanyConsoleIdentity( Guid companyId, ConsoleIdentity consoleId )
            : this( companyId, consoleId.ConsoleId )
        {
        }

        /// <summary>Gets the company identity.</summary>
        /// <value>The company identity.</value>
        public Guid CompanyId => _companyId;

        /// <summary>Gets the console identity.</summary>
        /// <value>The console identity.</value>
        public Guid ConsoleId => _consoleId;

        /// <summary>Determines whether this company/console identity is equal to another object.</summary>
        /// <param name="obj">The object.</param>
        /// <returns><c>true</c> if this console identity is equal to <paramref name="obj"/>, otherwise <c>false</c>.</returns>
        public override bool Equals( object obj )
        {
            // A boxed ConsoleIdentity or bare Guid never equals this value, even when the IDs
            // match.
            return obj is CompanyConsoleIdentity && Equals( (CompanyConsoleIdentity) obj );
        }

        /// <summary>Gets a 32-bit integer hash code representing this value.</summary>
        /// <returns>A 32-bit integer hash code.</returns>
        public override int GetHashCode()
        {
            // XOR makes swapped pairs hash alike, e.g. (A, B) and (B, A); Equals still tells them
            // apart because it compares each field to its own counterpart.
            return _companyId.GetHashCode() ^ _consoleId.GetHashCode();
        }

        /// <summary>Gets a string representation of this identity.</summary>
        /// <returns>A string representation of this identity.</returns>
        [SuppressMessage( "Microsoft.Globalization",
            "CA1303:DoNotPassLiteralsAsLocalizedParameters",
            MessageId = "_consoleId" )]
        public override string ToString()
        {
            // Console first, then company, as "console@company", formatted with the invariant
            // culture so the text does not depend on the current locale.
            return string.Format( CultureInfo.InvariantCulture, "{0}@{1}", _consoleId, _companyId );
        }

        /// <summary>Returns a value indicating whether this company/console identity is equal to another.</summary>
        /// <param name="other">The other company/console identity.</param>
        /// <returns><c>true</c> if the company/console identities are equal, otherwise <c>false</c>.</returns>
        public bool Equals( CompanyConsoleIdentity other )
        {
            // Equality needs both IDs to match; a matching console ID alone is not enough.
            return _consoleId == other._consoleId && _companyId == other._companyId;
        }

        /// <summary>Tests two values for equality.</summary>
        /// <param name="left">The left argument.</param>
        /// <param name="right">The right argument.</param>
        /// <returns><c>true</c> if <paramref name="left"/> is equal to <paramref name="right"/>, otherwise <c>false</c>.</returns>
        public static bool operator ==( CompanyConsoleIdentity left, CompanyConsoleIdentity right )
        {
            return left.Equals( right );
        }

        /// <summary>Tests two values for inequality.</summary>
        /// <param name="left">The left argument.</param>
        /// <param name="right">The right argument.</param>
        /// <returns><c>true</c> if <paramref name="left"/> is not equal to <paramref name="right"/>, otherwise <c>false</c>.</returns>
        public static bool operator !=( CompanyConsoleIdentity left, CompanyConsoleIdentity right )
        {
            return !( left == right );
        }
    }
}
