// Stand-in for DevExpress.Mvvm.UI.Native's converter factory (DevExpress WPF, outside code that no registry serves),
// written from 014's callers: a value converter made from two delegates.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DevExpress.Mvvm.UI.Native {
	public static class DelegateConverterFactory {
		/// <summary>A converter from TIn to TOut by convert, and back by convertBack (none when it is null).</summary>
		public static IValueConverter CreateValueConverter<TIn, TOut>(Func<TIn, TOut> convert, Func<TOut, TIn> convertBack) {
			return new DelegateConverter<TIn, TOut>(convert, convertBack);
		}
		class DelegateConverter<TIn, TOut> : IValueConverter {
			readonly Func<TIn, TOut> convert;
			readonly Func<TOut, TIn> convertBack;
			public DelegateConverter(Func<TIn, TOut> convert, Func<TOut, TIn> convertBack) { this.convert = convert; this.convertBack = convertBack; }
			public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
				return value is TIn || value == null && default(TIn) == null ? convert((TIn)value) : DependencyProperty.UnsetValue;
			}
			public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
				if(convertBack == null) return DependencyProperty.UnsetValue;
				return value is TOut || value == null && default(TOut) == null ? convertBack((TOut)value) : DependencyProperty.UnsetValue;
			}
		}
	}
}
