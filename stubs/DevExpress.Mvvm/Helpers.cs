// Stand-in for small helpers of DevExpress.Mvvm (DevExpress WPF, outside code that no registry serves), written from
// 014's callers: property names from expressions, field setters with a change callback, a cache of frozen solid brushes.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Media;

namespace DevExpress.Mvvm.Native {
	public static class ExpressionHelper {
		public static string GetPropertyName<T>(Expression<Func<T>> expression) {
			Expression body = expression.Body is UnaryExpression unary ? unary.Operand : expression.Body;
			MemberExpression member = body as MemberExpression;
			if(member == null) throw new ArgumentException("The expression does not name a property.", nameof(expression));
			return member.Member.Name;
		}
	}

	public static class EnumerableExtensions {
		/// <summary>The index of the first element that matches predicate, or -1.</summary>
		public static int IndexOf<T>(this IEnumerable<T> source, Func<T, bool> predicate) {
			int index = 0;
			foreach(T item in source) {
				if(predicate(item)) return index;
				index++;
			}
			return -1;
		}
	}

	public static class SetPropertyHelper {
		/// <summary>Stores value and calls changed when it differs from the stored one; true when it did.</summary>
		public static bool Set<T>(ref T storage, T value, Action changed) {
			if(EqualityComparer<T>.Default.Equals(storage, value)) return false;
			storage = value;
			changed?.Invoke();
			return true;
		}
	}
}

namespace DevExpress.Mvvm.UI.Native {
	/// <summary>One frozen SolidColorBrush per colour.</summary>
	public static class BrushesCache {
		static readonly Dictionary<Color, SolidColorBrush> brushes = new Dictionary<Color, SolidColorBrush>();
		public static SolidColorBrush GetBrush(Color color) {
			lock(brushes) {
				SolidColorBrush brush;
				if(!brushes.TryGetValue(color, out brush)) {
					brush = new SolidColorBrush(color);
					brush.Freeze();
					brushes.Add(color, brush);
				}
				return brush;
			}
		}
	}
}
