/*
 * Converts between strings and Mapping objects for property editing: a field name becomes a
 * Mapping, and the none marker stands for no mapping.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DevExpress.Xpf.Core;
using DevExpress.Utils.Design;
using DevExpress.XtraScheduler.Native;
using System.Xaml;
namespace DevExpress.Xpf.Scheduling.Common {
	public class MappingConverter : StringConverter {
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
			string s = value as string;
			// Empty text, or text equal to DesignSR.NoneString compared case-insensitively, yields
			// null instead of a Mapping.
			if (string.IsNullOrEmpty(s) || string.Compare(s, DesignSR.NoneString, true, DateTimeFormatHelper.PreferredDateTimeCulture) == 0)
				return null;
			return new Mapping() { FieldName = s };
		}
		/// <summary>
		/// Any value that is not a Mapping, including null, is shown as DesignSR.NoneString, which
		/// ConvertFrom turns back into null.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
			Mapping m = value as Mapping;
			if (m != null)
				return m.FieldName;
			return DesignSR.NoneString;
		}
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
			return destinationType == typeof(Mapping) || base.CanConvertTo(context, destinationType);
		}
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}
	}
}
