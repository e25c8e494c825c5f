/*
 * Lets XAML declare a mapping inline: each ProvideValue call builds a new Mapping from FieldName,
 * Converter and ConversionBehavior.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling {
	public class MappingExtension : MarkupExtension {
		public string FieldName { get; set; }
		public IValueConverter Converter { get; set; }
		public MappingConversionBehavior ConversionBehavior { get; set; }
		public MappingExtension() {
		}
		public MappingExtension(string fieldName) {
			FieldName = fieldName;
		}
		/// <summary>
		/// Unlike the implicit string conversion, an unset FieldName still yields a Mapping object,
		/// with a null field name.
		/// </summary>
		public override object ProvideValue(IServiceProvider serviceProvider) {
			return new Mapping {
				FieldName = FieldName,
				Converter = Converter,
				ConversionBehavior = ConversionBehavior
			};
		}
	}
}
