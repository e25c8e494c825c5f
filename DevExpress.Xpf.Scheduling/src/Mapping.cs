/*
 * Describes how one appointment field maps to a source field: a field name plus an optional value
 * converter and conversion behavior. A string converts implicitly to a Mapping, and a null or
 * empty string gives null. FieldNamePath splits FieldName into path segments on first use and
 * caches the result until FieldName changes.
 */
using System;
using DevExpress.Mvvm;
using System.ComponentModel;
using DevExpress.Xpf.Scheduling.Common;
using System.Windows.Data;
using DevExpress.XtraScheduler;
using DevExpress.Mvvm.Native;

namespace DevExpress.Xpf.Scheduling {
	[TypeConverter(typeof(MappingConverter))]
	public class Mapping : FreezableBase {
		/// <summary>
		/// The property names are computed once from expressions and passed to SetProperty for
		/// change notification.
		/// </summary>
		static readonly string FieldNameName = BindableBase.GetPropertyName(() => default(Mapping).FieldName);
		static readonly string ConverterName = BindableBase.GetPropertyName(() => default(Mapping).Converter);
		static readonly string ConversionBehaviorName = BindableBase.GetPropertyName(() => default(Mapping).ConversionBehavior);
		public static implicit operator Mapping(string fieldName) {
			if (string.IsNullOrEmpty(fieldName))
				return null;
			else
				return new Mapping(fieldName);
		}
		public Mapping() {
			conversionBehavior = MappingConversionBehavior.None;
		}
		public Mapping(string fieldName) {
			this.fieldName = fieldName;
			conversionBehavior = MappingConversionBehavior.None;
		}
		string fieldName;
		/// <summary>
		/// Clearing the cached path makes FieldNamePath split the new name on its next read.
		/// </summary>
		public string FieldName { get { return fieldName; } set { if (SetProperty(ref fieldName, value, FieldNameName)) fieldNamePath = null; } }
		IValueConverter converter;
		public IValueConverter Converter { get { return converter; } set { SetProperty(ref converter, value, ConverterName); } }
		MappingConversionBehavior conversionBehavior;
		public MappingConversionBehavior ConversionBehavior { get { return conversionBehavior; } set { SetProperty(ref conversionBehavior, value, ConversionBehaviorName); } }
		internal IValueConverter ActualConverter { get; set; }
		string[] fieldNamePath;
		internal string[] FieldNamePath { get { return fieldNamePath ?? (fieldNamePath = DataBinder.SplitPath(FieldName)); } }
		protected override void FreezeCore() {
		}
	}
}
