using System.Collections.Generic;
using MELRERO.Core;
using MELRERO.Engines;

namespace MELRERO.Agent.Common
{
    /// <summary>Represents a header of tagged binary values, such as the one that precedes an agent result.</summary>
    public sealed class BinaryHeader
    {
        private readonly IReadOnlyDictionary<short, BinaryHeaderValue> _values;

        /// <summary>Initializes a new instance of the <see cref="BinaryHeader"/> class.</summary>
        /// <param name="values">The values, keyed by their tags.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="values"/> is <c>null</c>.</exception>
        public BinaryHeader( IReadOnlyDictionary<short, BinaryHeaderValue> values )
        {
            Argument.NotNull( values, nameof( values ) );
            _values = values;
        }

        /// <summary>Gets the value with the specified tag.</summary>
        /// <param name="tag">The tag of the value.</param>
        /// <returns>The value.</returns>
        /// <exception cref="KeyNotFoundException">The header holds no value with <paramref name="tag"/>.</exception>
        public BinaryHeaderValue Get( short tag ) => _values[tag];

        /// <summary>Gets the value with the specified tag, if the header holds one.</summary>
        /// <param name="tag">The tag of the value.</param>
        /// <returns>The value, or <c>null</c> when the header holds no value with <paramref name="tag"/>.</returns>
        public BinaryHeaderValue TryGet( short tag ) => _values.TryGetValue( tag, out var value ) ? value : null;
    }
}
