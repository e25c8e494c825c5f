// Stand-in for DevExpress's sequence and time span helpers (DevExpress.Mvvm.Native and the DevExpress namespace;
// outside code that no registry serves), written from 014's callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Mvvm.Native {
	public static class LinqExtensions {
		public static void ForEach<T>(this IEnumerable<T> source, Action<T> action) {
			foreach(T item in source.ToList()) action(item);
		}
		public static IEnumerable<T> Yield<T>(this T item) { yield return item; }
		/// <summary>The value under key, made by create and stored first when there is none.</summary>
		public static TValue GetOrAdd<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TValue> create) {
			if(!dictionary.TryGetValue(key, out TValue value)) dictionary[key] = value = create();
			return value;
		}
		public static bool IsSingle<T>(this IEnumerable<T> source) { return source.Take(2).Count() == 1; }
		public static T MinBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> key) { return source.OrderBy(key).FirstOrDefault(); }
		public static T MaxBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> key) { return source.OrderByDescending(key).FirstOrDefault(); }
		/// <summary>The index of item in a list sorted by comparison, or the bitwise complement of where it would go.</summary>
		public static int BinarySearch<T>(this IList<T> list, T item, Func<T, T, int> comparison) {
			int low = 0, high = list.Count - 1;
			while(low <= high) {
				int middle = low + (high - low) / 2;
				int order = comparison(list[middle], item);
				if(order == 0) return middle;
				if(order < 0) low = middle + 1;
				else high = middle - 1;
			}
			return ~low;
		}
	}
}

namespace DevExpress {
	public static class CollectionExtensions {
		public static int FindIndex<T>(this IEnumerable<T> source, Func<T, bool> match) {
			int index = 0;
			foreach(T item in source) {
				if(match(item)) return index;
				index++;
			}
			return -1;
		}
		public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items) {
			foreach(T item in items.ToList()) collection.Add(item);
		}
		/// <summary>The value under key, or the type's default when there is none.</summary>
		public static TValue Get<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) {
			TValue value;
			return dictionary.TryGetValue(key, out value) ? value : default(TValue);
		}
		/// <summary>The sequence as a list (itself when it is one); null stays null.</summary>
		public static IList<T> AsListOrDefault<T>(this IEnumerable<T> source) {
			return source == null ? null : source as IList<T> ?? source.ToList();
		}
	}
	public static class TimeSpanExtensions {
		/// <summary>span times factor, rounded to ticks and held within TimeSpan's range.</summary>
		public static TimeSpan MultiplyExact(this TimeSpan span, double factor) {
			double ticks = Math.Round(span.Ticks * factor);
			if(ticks >= TimeSpan.MaxValue.Ticks) return TimeSpan.MaxValue;
			if(ticks <= TimeSpan.MinValue.Ticks) return TimeSpan.MinValue;
			return TimeSpan.FromTicks((long)ticks);
		}
		public static double Divide(this TimeSpan span, TimeSpan divisor) { return span.Ticks / (double)divisor.Ticks; }
	}
}
