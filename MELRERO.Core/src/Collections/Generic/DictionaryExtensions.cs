using System.Diagnostics.CodeAnalysis;

namespace MELRERO.Core.Collections.Generic
{
	/// <summary>
	/// Provides extension methods for the <see cref="System.Collections.Generic.IDictionary{TKey, TValue}"/> and
	/// <see cref="System.Collections.Generic.Dictionary{TKey, TValue}"/> interfaces.
	/// </summary>
	public static class DictionaryExtensions
	{
		/// <summary>
		/// Gets the value associated with the specified key or the default value for the type of the value parameter if no
		/// such key is found.
		/// </summary>
		/// <typeparam name="TKey">The type of keys in the dictionary.</typeparam>
		/// <typeparam name="TValue">The type of values in the dictionary.</typeparam>
		/// <param name="dictionary">The <see cref="System.Collections.Generic.Dictionary{TKey,TValue}"/> that is to return a value.</param>
		/// <param name="key">The key whose value is sought.</param>
		/// <returns>
		/// The value associated with key or the default value for type <c>TValue</c> if the key is not found in the dictionary.
		/// </returns>
		/// <exception cref="System.ArgumentNullException">
		/// <para><paramref name="dictionary"/> is <see cref="System.String.IsNullOrEmpty(string)">null</see>.</para>
		/// </exception>
		/// <exception cref="System.ArgumentNullException">
		/// <para><paramref name="key"/> is <see cref="System.String.IsNullOrEmpty(string)">null</see>.</para>
		/// </exception>
		/// <remarks>
		/// Similar functionality as the <c cref="Dictionary.TryGetValue">System.Collections.Generic.Dictionary[TKey, TValue].TryGetValue</c> method,
		/// this extension returns the default value when the key is not found.
		///
		/// <para>
		/// The default of a reference types is <see langword="null" />.
		/// The default of a numeric type is 0 (zero).
		/// </para>
		/// <para>
		/// The default of a string is <see langword="null" />.
		/// </para>
		/// <note type="caution">
		/// It is not possible to distinguish a key that has a default value of the dictionary with a missing key.
		/// Try using the <c cref="Dictionary.TryGetValue">System.Collections.Generic.Dictionary[TKey, TValue].TryGetValue</c> method instead.
		/// </note>
		/// </remarks>
		/// <example>
		/// <code>
		/// if (!File.TryGetValue(@"msiexec.exe", out fileInfo))
		///		Console.WriteLine("File does not exist");
		/// </code>
		/// </example>
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static TValue GetValueOrDefault<TKey, TValue>(this System.Collections.Generic.Dictionary<TKey, TValue> dictionary,
															 TKey key)
		{
			// Only the dictionary is checked here; a null key is handed to TryGetValue, and its
			// handling depends on the dictionary.
			Argument.NotNull(dictionary, "dictionary");

			TValue value;
			// A missing key and a stored default value give the same result, so callers that need
			// to tell them apart must use TryGetValue.
			if (!dictionary.TryGetValue(key, out value))
				return default(TValue);

			return value;
		}

		/// <summary>
		/// Gets the value associated with the specified key or the default value for the type of the value parameter if no
		/// such key is found.
		/// </summary>
		/// <typeparam name="TKey">The type of keys in the dictionary.</typeparam>
		/// <typeparam name="TValue">The type of values in the dictionary.</typeparam>
		/// <param name="dictionary">The <see cref="System.Collections.Generic.IReadOnlyDictionary{TKey,TValue}"/> that is to return a value.</param>
		/// <param name="key">The key whose value is sought.</param>
		/// <returns>The value associated with key or the default value for type <c>TValue</c> if the key is not found in the dictionary.</returns>
		/// <exception cref="System.ArgumentNullException">
		/// <para><paramref name="dictionary"/> is <see cref="System.String.IsNullOrEmpty(string)">null</see>.</para>
		/// </exception>
		/// <exception cref="System.ArgumentNullException">
		/// <para><paramref name="key"/> is <see cref="System.String.IsNullOrEmpty(string)">null</see>.</para>
		/// </exception>
		/// <remarks>
		/// Similar functionality as the <c cref="ReadOnlyDictionary.TryGetValue">System.Collections.Generic.IReadOnlyDictionary[TKey, TValue].TryGetValue</c> method,
		/// this extension returns the default value when the key is not found.
		///
		/// <para>
		/// The default of a reference types is <see langword="null" />.
		/// The default of a numeric type is 0 (zero).
		/// </para>
		/// <para>
		/// The default of a string is <see langword="null" />.
		/// </para>
		/// <note type="caution">
		/// It is not possible to distinguish a key that has a default value of the dictionary with a missing key.
		/// Try using the <c cref="IDictionary.TryGetValue">System.Collections.Generic.IReadOnlyDictionary[TKey, TValue].TryGetValue</c> method instead.
		/// </note>
		/// </remarks>
		/// <example>
		/// <code>
		/// if (!File.TryGetValue(@"msiexec.exe", out fileInfo))
		///		Console.WriteLine("File does not exist");
		/// </code>
		/// </example>
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static TValue GetValueOrDefault<TKey, TValue>(this System.Collections.Generic.IReadOnlyDictionary<TKey, TValue> dictionary,
															 TKey key)
		{
			// This overload serves read-only dictionaries that do not implement IDictionary.
			Argument.NotNull(dictionary, "dictionary");

			TValue value;
			// For an int value type, a missing key returns 0, the same as a stored 0.
			if (!dictionary.TryGetValue(key, out value))
				return default(TValue);

			return value;
		}

		/// <summary>
		/// Gets the value associated with the specified key or the default value for the type of the value parameter if no
		/// such key is found.
		/// </summary>
		/// <typeparam name="TKey">The type of keys in the dictionary.</typeparam>
		/// <typeparam name="TValue">The type of values in the dictionary.</typeparam>
		/// <param name="dictionary">The <see cref="System.Collections.Generic.IDictionary{TKey,TValue}"/> that is to return a value.</param>
		/// <param name="key">The key whose value is sought.</param>
		/// <returns>The value associated with key or the default value for type <c>TValue</c> if the key is not found in the dictionary.</returns>
		/// <exception cref="System.ArgumentNullException">
		/// <para><paramref name="dictionary"/> is <see cref="System.String.IsNullOrEmpty(string)">null</see>.</para>
		/// </exception>
		/// <exception cref="System.ArgumentNullException">
		/// <para><paramref name="key"/> is <see cref="System.String.IsNullOrEmpty(string)">null</see>.</para>
		/// </exception>
		/// <remarks>
		/// Similar functionality as the <c cref="IDictionary.TryGetValue">System.Collections.Generic.IDictionary[TKey, TValue].TryGetValue</c> method,
		/// this extension returns the default value when the key is not found.
		///
		/// <para>
		/// The default of a reference types is <see langword="null" />.
		/// The default of a numeric type is 0 (zero).
		/// </para>
		/// <para>
		/// The default of a string is <see langword="null" />.
		/// </para>
		/// <note type="caution">
		/// It is not possible to distinguish a key that has a default value of the dictionary with a missing key.
		/// Try using the <c cref="IDictionary.TryGetValue">System.Collections.Generic.IDictionary[TKey, TValue].TryGetValue</c> method instead.
		/// </note>
		/// </remarks>
		/// <example>
		/// <code>
		/// if (!File.TryGetValue(@"msiexec.exe", out fileInfo))
		///		Console.WriteLine("File does not exist");
		/// </code>
		/// </example>
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static TValue GetValueOrDefault<TKey, TValue>(this System.Collections.Generic.IDictionary<TKey, TValue> dictionary,
															 TKey key)
		{
			// A type that implements both IDictionary and IReadOnlyDictionary, such as Dictionary,
			// is matched by the more specific Dictionary overload, which avoids ambiguity at the
			// call site.
			Argument.NotNull(dictionary, "dictionary");

			TValue value;
			// The result comes from the dictionary's own TryGetValue, so its key comparer decides
			// matches.
			if (!dictionary.TryGetValue(key, out value))
				return default(TValue);

			return value;
		}
	}
}
