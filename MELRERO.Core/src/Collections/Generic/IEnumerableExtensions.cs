using System;
using System.Collections.Generic;
using System.Linq;

namespace MELRERO.Core.Collections.Generic
{
	public static class IEnumerableExtensions
	{
		/// <summary>
		/// Enumerates the source sequence and returns a <c>IReadOnlyCollection</c>&lt;<c>T</c>&gt;.
		/// </summary>
		/// <typeparam name="T">The generic type argument of the sequence.</typeparam>
		/// <param name="source">An <c>IEnumerable&lt;T&gt;</c> to enumerate.</param>
		/// <returns>An <c>IReadOnlyList&lt;T&gt;</c>.</returns>
		/// <exception cref="System.ArgumentNullException">
		/// <para><paramref name="source" /> is <see langword="null" />.</para>
		/// </exception>
		public static IReadOnlyCollection<T> AsReadOnlyCollection<T>(this IEnumerable<T> source)
		{
			Argument.NotNull(source, "source");

			// An existing collection is returned as is, so later changes to it remain visible;
			// only other sequences are copied.
			return (source as IReadOnlyCollection<T>) ?? source.ToArray();
		}

		/// <summary>
		/// Enumerates the source sequence and returns a <c>IReadOnlyList</c>&lt;<c>T</c>&gt;.
		/// </summary>
		/// <typeparam name="T">The generic type argument of the sequence.</typeparam>
		/// <param name="source">An <c>IEnumerable&lt;T&gt;</c> to enumerate.</param>
		/// <returns>An <c>IReadOnlyList&lt;T&gt;</c>.</returns>
		/// <exception cref="System.ArgumentNullException">
		/// <para><paramref name="source" /> is <see langword="null" />.</para>
		/// </exception>
		public static IReadOnlyList<T> AsReadOnlyList<T>(this IEnumerable<T> source)
		{
			Argument.NotNull(source, "source");

			// Returns the source itself when it is already a list; otherwise the sequence is
			// enumerated once into an array.
			return (source as IReadOnlyList<T>) ?? source.ToArray();
		}

		/// <summary>
		/// Batches the source sequence into groups of at most <paramref name="size" /> elements.
		/// </summary>
		/// <typeparam name="T">The type of the elements of source.</typeparam>
		/// <param name="source">The sequence to batch.</param>
		/// <param name="size">The size to limit the batching to.</param>
		/// <returns>An IEnumerable&lt;IEnumerable&lt;T&gt;&gt; where each inner sequence element represents a batch.</returns>
		/// <exception cref="System.ArgumentNullException">
		/// <para><paramref name="source" /> is <see langword="null" />.</para>
		/// </exception>
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// <para><paramref name="size" /> is less than <c>1</c>.</para>
		/// </exception>
		public static IEnumerable<IEnumerable<T>> Batch<T>(this IEnumerable<T> source, int size)
		{
			Argument.NotNull(source, "source");
			Argument.Positive(size, "size");

			T[] bucket = null;
			int count = 0;

			foreach (T item in source)
			{
				if (bucket == null)
					bucket = new T[size];

				bucket[count++] = item;

				if (count == size)
				{
					// Full batches come out as the array itself, and callers could cast it and
					// change its items.
					yield return bucket;

					bucket = null;
					count = 0;
				}
			}

			// A trailing partial batch is trimmed with Take; an empty source yields no batches.
			if ((bucket != null) && (count > 0))
				yield return bucket.Take(count);
		}
	}
}
