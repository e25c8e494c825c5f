using System.Collections.Generic;

namespace MELRERO.Core.Collections.Generic
{
	/// <summary>
	/// These helpers index into the list and do not copy it, so changes made during enumeration
	/// show up in the batches.
	/// </summary>
	public static class IReadOnlyListExtensions
	{
		/// <summary>
		/// Batches a source sequence into sequences of at most <paramref name="batchSize" /> and projecting the
		/// elements of each sub-sequence.
		/// </summary>
		/// <typeparam name="T">The type of the elements of source.</typeparam>
		/// <param name="source">The source sequence.</param>
		/// <param name="batchSize">The maximum number of elements a batch can contain.</param>
		/// <returns>An IEnumerable&lt;IEnumerable&lt;T&gt;&gt; where each inner sequence element represents a batch.</returns>
		/// <exception cref="System.ArgumentNullException">
		/// <para><paramref name="source" /> is <see langword="null" />.</para>
		/// </exception>
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// <para><paramref name="batchSize" /> is less than <c>1</c>.</para>
		/// </exception>
		public static IEnumerable<IEnumerable<T>> Batch<T>(this IReadOnlyList<T> source, int batchSize)
		{
			Argument.NotNull(source, "source");
			// The argument checks run only when enumeration starts, because this is an iterator
			// method.
			Argument.Positive(batchSize, "batchSize");

			// With 10 items and batchSize 4, starts are 0, 4 and 8, giving batches of 4, 4 and 2.
			for (int idx = 0; idx < source.Count; idx += batchSize)
				yield return source.Slice(idx, batchSize);
		}

		/// <summary>
		/// Returns at most a specified number of contiguous elements from an <c>IReadOnlyList</c>&lt;<c>T</c>&gt;.
		/// </summary>
		/// <typeparam name="T">The type of the elements of the <c>IReadOnlyList&lt;T&gt;</c>.</typeparam>
		/// <param name="source">The <c>IReadOnlyList&lt;T&gt;</c> to return the elements from.</param>
		/// <param name="startIndex">The zero-based <c>int</c> starting index of the sequence.</param>
		/// <param name="count">The number of elements to return.</param>
		/// <returns>
		/// An <c>IEnumerable&lt;T&gt;</c> that contains up to the specified number of elements from the start of the list.
		/// </returns>
		public static IEnumerable<T> Slice<T>(this IReadOnlyList<T> source, int startIndex, int count)
		{
			Argument.NotNull(source, "source");
			Argument.Nonnegative(startIndex, "startIndex");
			Argument.Positive(count, "count");

			// The loop stops at Count, so a start index past the end yields an empty sequence and
			// no exception.
			for (int i = startIndex; i < (startIndex + count) && i < source.Count; i++)
				yield return source[i];
		}
	}
}
