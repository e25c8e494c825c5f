using System.Collections.Generic;
using System.Linq;

namespace MELRERO.Core
{
	///	<summary>
	///	An extension class for IEnumerable.
	///	</summary>
	public static class EnumerableExtensions
	{
		/// <summary>
		/// Returns the input typed as <see cref="IReadOnlyCollection<T>"/>.  If <paramref name="source"/> already
		/// implments <see cref="IReadOnlyCollection<T>"/>, it is returned directly.  Otherwise it is enumerated
		/// and returned as a new array.
		/// </summary>
		/// <typeparam name="T">Specifies the element type.</typeparam>
		/// <param name="source">The sequence to get as a <see cref="IReadOnlyCollection<T>"/>.</param>
		/// <returns>
		/// The sequence as an <see cref="IReadOnlyCollection<T>"/>.
		/// </returns>
		/// <exception cref="System.ArgumentNullException"><paramref name="source"/> is <see langword="null"/>.</exception>
		public static IReadOnlyCollection<T> AsReadOnlyCollection<T>(this IEnumerable<T> source)
        {
            Argument.NotNull(source, nameof(source));
            // A collection passed in is returned as is, so later changes to it show through. Only
            // other sequences are copied, and a lazy query is enumerated exactly once.
            return source as IReadOnlyCollection<T> ?? source.ToArray();
        }

		/// <summary>
		/// Returns the input typed as <see cref="IReadOnlyList<T>"/>.  If <paramref name="source"/> already
		/// implments <see cref="IReadOnlyList<T>"/>, it is returned directly.  Otherwise it is enumerated
		/// and returned as a new array.
		/// </summary>
		/// <typeparam name="T">Specifies the element type.</typeparam>
		/// <param name="source">The sequence to get as a <see cref="IReadOnlyList<T>"/>.</param>
		/// <returns>
		/// The sequence as an <see cref="IReadOnlyList<T>"/>.
		/// </returns>
		/// <exception cref="System.ArgumentNullException"><paramref name="source"/> is <see langword="null"/>.</exception>
		public static IReadOnlyList<T> AsReadOnlyList<T>(this IEnumerable<T> source)
        {
            Argument.NotNull(source, nameof(source));
            // A read-only collection that is not also a list is copied like any other sequence.
            // Existing lists are returned without copying.
            return source as IReadOnlyList<T> ?? source.ToArray();
        }
	}
}
