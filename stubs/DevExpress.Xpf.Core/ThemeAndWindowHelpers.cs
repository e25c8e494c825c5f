// Stand-in for theme, window, type-converter and reflection helpers of DevExpress.Xpf.Core (DevExpress WPF, outside
// code that no registry serves), written from 014's callers. Themes are not loaded here: the tree walker is only
// carried along.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;

namespace DevExpress.Xpf.Core {
	public static class ThemeManager {
		/// <summary>The theme of an element's tree, inherited by the windows it opens.</summary>
		public static readonly DependencyProperty TreeWalkerProperty = DependencyProperty.RegisterAttached("TreeWalker", typeof(object), typeof(ThemeManager),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));
		public static object GetTreeWalker(DependencyObject d) { return d.GetValue(TreeWalkerProperty); }
		public static void SetTreeWalker(DependencyObject d, object value) { d.SetValue(TreeWalkerProperty, value); }
	}
	public static class WindowProxy {
		/// <summary>What shows a window: the window itself here.</summary>
		public static Window GetWindowSurrogate(Window window) { return window; }
	}
	/// <summary>Converts a time zone to its id and back.</summary>
	public class TimeZoneInfoTypeConverter : TypeConverter {
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) { return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType); }
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) { return destinationType == typeof(string) || base.CanConvertTo(context, destinationType); }
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
			string id = value as string;
			if(id == null) return base.ConvertFrom(context, culture, value);
			return string.IsNullOrEmpty(id) ? null : TimeZoneInfo.FindSystemTimeZoneById(id);
		}
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
			if(destinationType == typeof(string)) return (value as TimeZoneInfo)?.Id ?? string.Empty;
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}

namespace DevExpress.Xpf.Core.ScrollBar.Native {
	public enum ScrollBarMode { Standard, TouchOverlap }
}

namespace DevExpress.Xpf.Core {
	/// <summary>The scroll bar mode of a scroll viewer, kept as an attached property.</summary>
	public static class ScrollBarExtensions {
		public static readonly DependencyProperty ScrollBarModeProperty = DependencyProperty.RegisterAttached("ScrollBarMode",
			typeof(ScrollBar.Native.ScrollBarMode), typeof(ScrollBarExtensions), new FrameworkPropertyMetadata(ScrollBar.Native.ScrollBarMode.Standard, FrameworkPropertyMetadataOptions.Inherits));
		public static ScrollBar.Native.ScrollBarMode GetScrollBarMode(DependencyObject d) { return (ScrollBar.Native.ScrollBarMode)d.GetValue(ScrollBarModeProperty); }
		public static void SetScrollBarMode(DependencyObject d, ScrollBar.Native.ScrollBarMode value) { d.SetValue(ScrollBarModeProperty, value); }
	}
}

namespace DevExpress.Xpf.Core.Internal {
	using Expression = System.Linq.Expressions.Expression;

	public static class ReflectionHelper {
		/// <summary>A reader of a (non-public) field.</summary>
		public static Func<TOwner, TField> CreateFieldGetter<TOwner, TField>(Type type, string fieldName, BindingFlags flags) {
			FieldInfo field = type.GetField(fieldName, flags);
			return owner => field == null ? default(TField) : (TField)field.GetValue(owner);
		}
		/// <summary>
		/// A delegate calling the instance method methodName of type: its first parameter is the instance, the rest the
		/// method's arguments.
		/// </summary>
		public static TDelegate CreateInstanceMethodHandler<TDelegate>(object instance, string methodName, BindingFlags flags, Type type) where TDelegate : class {
			MethodInfo method = type.GetMethod(methodName, flags);
			ParameterInfo[] delegateParameters = typeof(TDelegate).GetMethod("Invoke").GetParameters();
			ParameterExpression[] parameters = delegateParameters.Select(x => Expression.Parameter(x.ParameterType, x.Name)).ToArray();
			ParameterInfo[] methodParameters = method.GetParameters();
			Expression call = Expression.Call(Expression.Convert(parameters[0], type), method,
				methodParameters.Select((x, i) => (Expression)Expression.Convert(parameters[i + 1], x.ParameterType)));
			Type returnType = typeof(TDelegate).GetMethod("Invoke").ReturnType;
			Expression body = returnType == typeof(void) ? call : Expression.Convert(call, returnType);
			return Expression.Lambda<TDelegate>(body, parameters).Compile();
		}
	}
}

namespace DevExpress.Utils.Design {
	public static class DesignSR {
		public const string NoneString = "(none)";
	}
}
