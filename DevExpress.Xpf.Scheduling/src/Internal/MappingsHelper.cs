/*
 * Connects scheduler items to fields of their data source through two-way bindings, converting
 * each value on the way in and on the way out. Each public Bind method reads its Mapping from the
 * item once and registers two lambdas with the binder. One reads the item property and turns it
 * into a field value through ConvertBackCore. The other turns a field value into a property value
 * through ConvertCore. Both pass the value through the mapping's custom converter, if it has one,
 * and a type-specific default converter, ordered by the mapping's ConversionBehavior. The default
 * converters handle DBNull, colors, brushes, time zones, recurrence XML, resource id lists,
 * reminders and custom fields.
 */
namespace DevExpress.Xpf.Scheduling.Internal {
	using System;
	using System.Collections.Generic;
	using System.Collections;
	using System.Globalization;
	using System.Windows.Media;
	using System.Linq;
	using DevExpress.Mvvm.Native;
	using DevExpress.Mvvm.UI.Native;
	using System.Timers;
	using DevExpress.XtraScheduler.Internal.Implementations;
	using DevExpress.XtraScheduler.Utils;
	using DevExpress.XtraScheduler.Xml;
	using DevExpress.XtraScheduler.Native;
	using DevExpress.XtraScheduler;
	static class MappingsHelper {
		/// <summary>
		/// Data sources such as data rows report an empty field as DBNull rather than null, so both
		/// count as missing.
		/// </summary>
		static bool IsNull(object value) {
			return (value is DBNull) || value == null;
		}
		/// <summary>
		/// A missing value reads as false. Any other value goes through invariant-culture
		/// conversion, so "True" or a nonzero number gives true.
		/// </summary>
		static bool ToBoolean(object value) {
			return !MappingsHelper.IsNull(value) && Convert.ToBoolean(value, CultureInfo.InvariantCulture);
		}
		static string ToString(object value) {
			return (value is DBNull) ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// Turns DBNull into null so that item properties never hold DBNull.
		/// </summary>
		static object ToObject(object value) {
			return !MappingsHelper.IsNull(value) ? value : null;
		}
		/// <summary>
		/// Converting through Int64 and then casting lets unsigned stored values fit. In the
		/// default unchecked context, 4294967295 becomes -1 rather than throwing.
		/// </summary>
		static int ToInt(object value) {
			return (int)Convert.ToInt64(value, CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// A missing value gives Normal. Any other number is cast to the enum with no range check.
		/// </summary>
		static AppointmentType ToAppointmentType(object value) {
			return !MappingsHelper.IsNull(value) ? (AppointmentType)Convert.ToInt32(value, CultureInfo.InvariantCulture) : AppointmentType.Normal;
		}
		private static TimeRegionType ToTimeRegionType(object value) {
			return !MappingsHelper.IsNull(value) ? (TimeRegionType)Convert.ToInt32(value, CultureInfo.InvariantCulture) : TimeRegionType.Normal;
		}
		/// <summary>
		/// A missing value gives default(Color), with all channels zero. With Auto, the storage
		/// format comes from the runtime type of the stored value.
		/// </summary>
		static Color ColorConvert(object value, DXColorSavingType savingType) {
			if(MappingsHelper.IsNull(value))
				return new Color();
			// For example, an Auto mapping over an int field resolves to ArgbColor, because only
			// Color and string are matched explicitly.
			savingType = GetColorSavingType(savingType, value.GetType());
			switch(savingType) {
				case DXColorSavingType.ColorInstance: return (Color)value;
				// If ColorString is forced but the value is not a string, the as-cast yields null
				// and StringToColor returns FromArgb(0).
				case DXColorSavingType.ColorString: return StringToColor(value as string);
				case DXColorSavingType.ArgbColor: return ColorExtensions.FromArgb(MappingsHelper.ToInt(value));
				case DXColorSavingType.OleColor: return ColorExtensions.FromOle(MappingsHelper.ToInt(value));
				default: throw new NotImplementedException();
			}
		}
		/// <summary>
		/// Here Auto is resolved from the field type the binder passes in, not from a runtime
		/// value, because the value being written is always a Color.
		/// </summary>
		static object ColorConvertBack(Color value, DXColorSavingType savingType, Type targetType) {
			savingType = GetColorSavingType(savingType, targetType);
			switch(savingType) {
				case DXColorSavingType.ColorInstance: return value;
				case DXColorSavingType.ColorString: return value.ToString();
				case DXColorSavingType.ArgbColor: return ColorExtensions.ToArgb(value);
				case DXColorSavingType.OleColor: return ColorExtensions.ToOle(value);
				default: throw new NotImplementedException();
			}
		}
		/// <summary>
		/// An explicit format wins. Otherwise Color maps to ColorInstance, string maps to
		/// ColorString, and every other type falls back to ArgbColor.
		/// </summary>
		static DXColorSavingType GetColorSavingType(DXColorSavingType savingType, Type propertyType) {
			if(savingType != DXColorSavingType.Auto)
				return savingType;
			if(propertyType == typeof(Color))
				return DXColorSavingType.ColorInstance;
			if(propertyType == typeof(string))
				return DXColorSavingType.ColorString;
			return DXColorSavingType.ArgbColor;
		}
		/// <summary>
		/// A missing value gives a null brush. Brushes built from colors come from BrushesCache, so
		/// equal colors can share one brush instance.
		/// </summary>
		static Brush BrushConvert(object value, BrushSavingType savingType) {
			if(MappingsHelper.IsNull(value))
				return null;
			// With Auto, a byte[] field yields ImageBytes, a BitmapImage yields ImageSource, and
			// an int yields ArgbColor.
			savingType = GetBrushSavingType(savingType, value.GetType());
			switch(savingType) {
				case BrushSavingType.Brush: return value as Brush;
				case BrushSavingType.ImageBytes: return GetBrushFromImageSource(WpfSchedulerImageHelper.CreateImageFromBytes((byte[])value));
				case BrushSavingType.ImageSource: return GetBrushFromImageSource((ImageSource)value);
				case BrushSavingType.ColorInstance: return DevExpress.Mvvm.UI.Native.BrushesCache.GetBrush((Color)value);
				// Unlike ColorConvert, this branch calls ToString on any value, so a non-string
				// value forced to ColorString is parsed from its text form.
				case BrushSavingType.ColorString: return DevExpress.Mvvm.UI.Native.BrushesCache.GetBrush(StringToColor(value.ToString()));
				case BrushSavingType.ArgbColor: return DevExpress.Mvvm.UI.Native.BrushesCache.GetBrush(ColorExtensions.FromArgb(MappingsHelper.ToInt(value)));
				case BrushSavingType.OleColor: return DevExpress.Mvvm.UI.Native.BrushesCache.GetBrush(ColorExtensions.FromOle(MappingsHelper.ToInt(value)));
				default: throw new NotImplementedException();
			}
		}
		/// <summary>
		/// ColorConverter accepts "#AARRGGBB" but not "0x…", so a "0x" prefix is rewritten first;
		/// for example "0xFF00FF00" becomes "#FF00FF00". A null or empty name gives FromArgb(0).
		/// </summary>
		static Color StringToColor(string colorName) {
			if(string.IsNullOrEmpty(colorName))
				return ColorExtensions.FromArgb(0);
			return (Color)ColorConverter.ConvertFromString(colorName.StartsWith("0x") ? colorName.Replace("0x", "#") : colorName);
		}
		/// <summary>
		/// The brush must be an ImageBrush for the two image formats and a SolidColorBrush for the
		/// four color formats, because those branches cast to it.
		/// </summary>
		static object BrushConvertBack(Brush value, BrushSavingType savingType, Type targetType) {
			savingType = GetBrushSavingType(savingType, targetType);
			switch(savingType) {
				case BrushSavingType.Brush: return value;
				case BrushSavingType.ImageBytes: return WpfSchedulerImageHelper.GetImageBytes(((ImageBrush)value).ImageSource);
				case BrushSavingType.ImageSource: return ((ImageBrush)value).ImageSource;
				case BrushSavingType.ColorInstance: return ((SolidColorBrush)value).Color;
				case BrushSavingType.ColorString: return ((SolidColorBrush)value).Color.ToString();
				case BrushSavingType.ArgbColor: return ColorExtensions.ToArgb(((SolidColorBrush)value).Color);
				case BrushSavingType.OleColor: return ColorExtensions.ToOle(((SolidColorBrush)value).Color);
				default: throw new NotImplementedException();
			}
		}
		/// <summary>
		/// Brush and ImageSource are matched together with their subclasses, so SolidColorBrush or
		/// BitmapImage values resolve to Brush or ImageSource. Any unmatched type falls back to
		/// ArgbColor.
		/// </summary>
		static BrushSavingType GetBrushSavingType(BrushSavingType savingType, Type propertyType) {
			if(savingType != BrushSavingType.Auto)
				return savingType;
			if(propertyType == typeof(Brush) || propertyType.IsSubclassOf(typeof(Brush)))
				return BrushSavingType.Brush;
			if(propertyType == typeof(ImageSource) || propertyType.IsSubclassOf(typeof(ImageSource)))
				return BrushSavingType.ImageSource;
			if(propertyType == typeof(byte[]))
				return BrushSavingType.ImageBytes;
			if(propertyType == typeof(Color))
				return BrushSavingType.ColorInstance;
			if(propertyType == typeof(string))
				return BrushSavingType.ColorString;
			return BrushSavingType.ArgbColor;
		}
		/// <summary>
		/// Freezing the WPF Freezable makes the brush unmodifiable and usable from other threads.
		/// </summary>
		static ImageBrush GetBrushFromImageSource(ImageSource imageSource) {
			ImageBrush result = new ImageBrush(imageSource);
			result.Freeze();
			return result;
		}
		/// <summary>
		/// A missing value gives DateTime.MinValue. When the engine uses a default appointment time
		/// zone, that zone takes priority over both the saving mode and the item's own zone.
		/// </summary>
		static DateTime DateTimeConvert(object value, DateTimeSavingMode mode, TimeZoneEngine timeZoneEngine, string timeZoneId) {
			if(value == null || value is DBNull)
				return DateTime.MinValue;
			DateTime result = Convert.ToDateTime(value, CultureInfo.InvariantCulture);
			if(timeZoneEngine.UseDefaultAppointmentTimeZone)
				return timeZoneEngine.ToOperationTimeFromDefaultAppointmentTimeZone(result);
			// In Utc mode the UTC zone id replaces the item's zone. With no zone id at all, the
			// parsed value is returned unconverted.
			timeZoneId = GetTimeZoneId(mode, timeZoneId);
			if(!string.IsNullOrEmpty(timeZoneId))
				return timeZoneEngine.ToOperationTime(result, timeZoneId);
			return result;
		}
		/// <summary>
		/// Mirrors DateTimeConvert in the opposite direction, so a value read and then written back
		/// passes through the same zone.
		/// </summary>
		static DateTime DateTimeConvertBack(DateTime value, DateTimeSavingMode mode, TimeZoneEngine timeZoneEngine, string timeZoneId) {
			if(timeZoneEngine.UseDefaultAppointmentTimeZone)
				return timeZoneEngine.FromOperationTimeToDefaultAppointmentTimeZone(value);
			timeZoneId = GetTimeZoneId(mode, timeZoneId);
			if(!string.IsNullOrEmpty(timeZoneId))
				return timeZoneEngine.FromOperationTime(value, timeZoneId);
			return value;
		}
		/// <summary>
		/// In Local mode an empty zone id is written as the system's local zone id, so the stored
		/// record names the zone its dates were saved in.
		/// </summary>
		static object TimeZoneIdConvertBack(string value, DateTimeSavingMode mode) {
			if(mode == DateTimeSavingMode.Local && string.IsNullOrEmpty(value))
				return TimeZoneInfo.Local.Id;
			return value;
		}
		static string GetTimeZoneId(DateTimeSavingMode mode, string timeZoneId) {
			return mode == DateTimeSavingMode.Utc ? TimeZoneInfo.Utc.Id : timeZoneId;
		}
		/// <summary>
		/// CustomOnly applies only the custom converter. StandartFirst applies the custom converter
		/// to the raw field value and then the default converter. CustomFirst applies the default
		/// converter first and the custom converter to its result. The custom converter receives
		/// the item's SourceObject as its parameter.
		/// </summary>
		static TValue ConvertCore<T, TValue>(T o, object value, Mapping m, Func<object, TValue> defaultConverter) where T : SourceObjectContainer {
			object source = o.SourceObject;
			var actualType = typeof(TValue);
			if(m.ActualConverter != null)
				if(m.ConversionBehavior == MappingConversionBehavior.CustomOnly)
					return (TValue)m.ActualConverter.Convert(value, actualType, source, CultureInfo.InvariantCulture);
				else if(m.ConversionBehavior == MappingConversionBehavior.StandartFirst)
					return defaultConverter(m.ActualConverter.Convert(value, actualType, source, CultureInfo.InvariantCulture));
				else if (m.ConversionBehavior == MappingConversionBehavior.CustomFirst)
					return (TValue)m.ActualConverter.Convert(defaultConverter(value), actualType, source, CultureInfo.InvariantCulture);
				else throw new NotImplementedException();
			else
				return defaultConverter(value);
		}
		/// <summary>
		/// The reverse path orders the converters so that each behavior undoes ConvertCore.
		/// StandartFirst runs the default converter and then the custom ConvertBack, and
		/// CustomFirst does the opposite. Here the container itself is passed as the converter
		/// parameter, not its SourceObject.
		/// </summary>
		static object ConvertBackCore<T, TValue>(T o, TValue value, Mapping m, Func<TValue, object> defaultConverter) where T : SourceObjectContainer {
			T source = o;
			Type actualType = typeof(object);
			if(m.ActualConverter != null)
				if(m.ConversionBehavior == MappingConversionBehavior.CustomOnly)
					return m.ActualConverter.ConvertBack(value, actualType, source, CultureInfo.InvariantCulture);
				else if(m.ConversionBehavior == MappingConversionBehavior.StandartFirst)
					return m.ActualConverter.ConvertBack(defaultConverter(value), actualType, source, CultureInfo.InvariantCulture);
				else if(m.ConversionBehavior == MappingConversionBehavior.CustomFirst)
					return defaultConverter((TValue)m.ActualConverter.ConvertBack(value, actualType, source, CultureInfo.InvariantCulture));
				else throw new NotImplementedException();
			else
				return defaultConverter(value);
		}
		/// <summary>
		/// The mapping is read from o once and captured in both lambdas. The first lambda produces
		/// the field value from item x, and t is the field type requested by the binder.
		/// </summary>
		public static void BindObject<T>(T o, IDataBinder<T> binder, string prop, Func<T, Mapping> getM, Func<T, object> getProp, Action<T, object> setProp) where T : SourceObjectContainer {
			Mapping m = getM(o);
			binder.BindTwoWay(prop, m.FieldNamePath, (x, t) => ConvertBackCore(x, getProp(x), m, vv => vv),
				(x, v) => setProp(x, ConvertCore(x, v, m, ToObject)), null);
		}
		public static void BindBoolean<T>(T o, IDataBinder<T> binder, string prop, Func<T, Mapping> getM, Func<T, bool> getProp, Action<T, bool> setProp) where T : SourceObjectContainer {
			Mapping m = getM(o);
			binder.BindTwoWay(prop, m.FieldNamePath, (x, t) => ConvertBackCore(x, getProp(x), m, vv => vv),
				(x, v) => setProp(x, ConvertCore(x, v, m, ToBoolean)), null);
		}
		public static void BindString<T>(T o, IDataBinder<T> binder, string prop, Func<T, Mapping> getM, Func<T, string> getProp, Action<T, string> setProp) where T : SourceObjectContainer {
			Mapping m = getM(o);
			binder.BindTwoWay(prop, m.FieldNamePath, (x, t) => ConvertBackCore(x, getProp(x), m, vv => vv),
				(x, v) => setProp(x, ConvertCore(x, v, m, ToString)), null);
		}
		/// <summary>
		/// savingType and the field type t are captured per binding, so one Auto mapping can
		/// resolve differently for an int field and for a string field.
		/// </summary>
		public static void BindColor<T>(T o, IDataBinder<T> binder, string prop, DXColorSavingType savingType, Func<T, Mapping> getM, Func<T, Color> getProp, Action<T, Color> setProp) where T : SourceObjectContainer {
			Mapping m = getM(o);
			binder.BindTwoWay(prop, m.FieldNamePath, (x, t) => ConvertBackCore(x, getProp(x), m, vv => ColorConvertBack(vv, savingType, t)),
				(x, v) => setProp(x, ConvertCore(x, v, m, vv => ColorConvert(vv, savingType))), null);
		}
		public static void BindBrush<T>(T o, IDataBinder<T> binder, string prop, BrushSavingType savingType, Func<T, Mapping> getM, Func<T, Brush> getProp, Action<T, Brush> setProp) where T : SourceObjectContainer {
			Mapping m = getM(o);
			binder.BindTwoWay(prop, m.FieldNamePath, (x, t) => ConvertBackCore(x, getProp(x), m, vv => BrushConvertBack(vv, savingType, t)),
				(x, v) => setProp(x, ConvertCore(x, v, m, vv => BrushConvert(vv, savingType))), null);
		}
		/// <summary>
		/// The setter stores the field text as is. An empty zone is turned into the local zone only
		/// when writing back in Local mode.
		/// </summary>
		public static void BindTimeZoneId<T>(T o, IDataBinder<T> binder, DateTimeSavingMode dateTimeSavingMode) where T : SchedulerItemBase {
			Mapping m = o.Mappings.TimeZoneId;
			binder.BindTwoWay("TimeZoneId", m.FieldNamePath, (x, t) => ConvertBackCore(x, x.TimeZoneId, m, vv => TimeZoneIdConvertBack(vv, dateTimeSavingMode)),
				(x, v) => x.TimeZoneId = ConvertCore(x, v, m, ToString), null);
		}
		/// <summary>
		/// Both conversions read x.TimeZoneId at the moment they run, so the item's zone must
		/// already hold its value when dates are read or written, or they are shifted by the wrong
		/// zone.
		/// </summary>
		public static void BindDateTime<T>(T o, IDataBinder<T> binder, string prop, Func<T, Mapping> getM, Func<T, DateTime> getProp, Action<T, DateTime> setProp, DateTimeSavingMode dateTimeSavingMode) where T : SchedulerItemBase {
			Mapping m = getM(o);
			binder.BindTwoWay(prop, m.FieldNamePath, (x, t) => ConvertBackCore(x, getProp(x), m, vv => DateTimeConvertBack(vv, dateTimeSavingMode, x.timeZoneEngine, x.TimeZoneId)),
				(x, v) => setProp(x, ConvertCore(x, v, m, vv => DateTimeConvert(vv, dateTimeSavingMode, x.timeZoneEngine, x.TimeZoneId))), null);
		}
		/// <summary>
		/// The stored field holds the enum value itself unless a custom converter changes it. A
		/// missing field reads as Normal.
		/// </summary>
		public static void BindAppointmentType(AppointmentItem o, IDataBinder<AppointmentItem> binder) {
			Mapping m = o.Mappings.Type;
			binder.BindTwoWay("Type", m.FieldNamePath, (x, t) => ConvertBackCore(x, x.Type, m, vv => vv),
				(x, v) => x.Type = ConvertCore(x, v, m, ToAppointmentType), false);
		}
		public static void BindTimeRegionType(TimeRegionItem o, IDataBinder<TimeRegionItem> binder) {
			Mapping m = o.Mappings.Type;
			binder.BindTwoWay("Type", m.FieldNamePath, (x, t) => ConvertBackCore(x, x.Type, m, vv => vv),
				(x, v) => x.Type = ConvertCore(x, v, m, ToTimeRegionType), false);
		}
		/// <summary>
		/// A CustomOnly mapping with a converter skips the XML helpers entirely and hands the
		/// converter a recurrence object or a pattern reference. Every other case goes through the
		/// XML persistence helpers.
		/// </summary>
		public static void BindRecurrenceInfo<T>(T o, IDataBinder<T> binder, DateTimeSavingMode dateTimeSavingMode) where T : SchedulerItemBase {
			Mapping m = o.Mappings.RecurrenceInfo;
			if(m.ConversionBehavior == MappingConversionBehavior.CustomOnly && m.ActualConverter != null) {
				binder.BindTwoWay("RecurrenceInfo", m.FieldNamePath, (x, t) => {
					object recurrenceInfo = GetRecurrenceInfo(x);
					return m.ActualConverter.ConvertBack(recurrenceInfo, typeof(object), x, CultureInfo.InvariantCulture);
				}, (x, v) => {
						// The target type depends on the item kind: IRecurrenceInfo for a pattern,
						// PatternReference for other recurring items, and null for a normal item.
						object recurrenceInfo = m.ActualConverter.Convert(v, GetRecurrenceInfoType(x), x.SourceObject, CultureInfo.InvariantCulture);
						o.SetRecurrenceInfoCore(recurrenceInfo, false, true);
					}, null);
			} else
				binder.BindTwoWay("RecurrenceInfo", m.FieldNamePath, (x, t) => ConvertBackCore(x, x.RecurrenceInfo, m, vv => RecurrenceInfoToXml(o, dateTimeSavingMode)),
					(x, v) => o.SetRecurrenceInfoCore(ConvertCore(x, v, m, vv => RecurrenceInfoFromXml(x, vv, dateTimeSavingMode)), false, true), null);
		}
		/// <summary>
		/// A pattern carries the full recurrence rule, which is parsed with the item's zone and
		/// saving mode. Any other item is read as a PatternReference that locates it in its pattern
		/// through RecurrenceInfoId and RecurrenceIndex.
		/// </summary>
		static object RecurrenceInfoFromXml<T>(T o, object xmlData, DateTimeSavingMode dateTimeSavingMode) where T : SchedulerItemBase {
			string xml = ToString(xmlData);
			if(o.IsPattern)
				return RecurrenceInfoXmlPersistenceHelper.ObjectFromXml(xml, o.timeZoneEngine, o.TimeZoneId, dateTimeSavingMode);
			return PatternReferenceXmlPersistenceHelper.ObjectFromXml(xml);
		}
		/// <summary>
		/// A normal item writes null, which clears the field. A pattern writes its rule, and any
		/// other item writes a pattern reference.
		/// </summary>
		static string RecurrenceInfoToXml<T>(T o, DateTimeSavingMode dateTimeSavingMode) where T : SchedulerItemBase {
			if(o.IsNormal)
				return null;
			if(o.IsPattern)
				return new RecurrenceInfoXmlPersistenceHelper(o.RecurrenceInfo, dateTimeSavingMode).ToXml();
			return new PatternReferenceXmlPersistenceHelper(new PatternReference(o.RecurrenceInfoId, o.RecurrenceIndex)).ToXml();
		}
		static object GetRecurrenceInfo<T>(T o) where T : SchedulerItemBase {
			if(o.IsNormal)
				return null;
			if(o.IsPattern)
				return o.RecurrenceInfo;
			return new PatternReference(o.RecurrenceInfoId, o.RecurrenceIndex);
		}
		static Type GetRecurrenceInfoType<T>(T o) where T : SchedulerItemBase {
			if(o.IsNormal)
				return null;
			if(o.IsPattern)
				return typeof(IRecurrenceInfo);
			return typeof(PatternReference);
		}
		/// <summary>
		/// An item with an empty resource writes null, so the field stays empty rather than holding
		/// the empty-resource id.
		/// </summary>
		public static void BindItemResourceId<T>(T o, IDataBinder<T> binder) where T : SchedulerItemBase {
			BindObject(o, binder, "ResourceId", x => x.Mappings.ResourceId, x => (x.HasEmptyResource()) ? null : x.ResourceId, (x, v) => x.ResourceId = v);
		}
		public static void BindItemResourceIds<T>(T o, IDataBinder<T> binder) where T : SchedulerItemBase {
			Mapping m = o.Mappings.ResourceId;
			binder.BindTwoWay("ResourceIds", m.FieldNamePath, (x, t) => ConvertBackCore(x, x.ResourceIds, m, vv => AppointmentResourceIdsConvertBackCore(vv, t)),
					(x, v) => x.SetResourceIds(ConvertCore(x, v, m, AppointmentResourceIdsConvertCore)), null);
		}
		/// <summary>
		/// A non-string enumerable is copied into a List&lt;object&gt; because ConvertListToList is
		/// asked for IEnumerable. Strings are enumerable too, so they are excluded explicitly and
		/// parsed as XML instead.
		/// </summary>
		static IList<object> AppointmentResourceIdsConvertCore(object value) {
			if(value == null)
				return null;
			string stringValue = value as string;
			if(stringValue == null && CanConvertListToList(value, typeof(IEnumerable)))
				return (IList<object>)ConvertListToList((IEnumerable)value, typeof(IEnumerable));
			ResourceIdCollection resources = new ResourceIdCollection();
			AppointmentResourceIdCollectionXmlPersistenceHelper.ObjectFromXml(resources, ToString(value));
			// The empty-resource id is dropped, so an XML list holding only that id loads as an
			// empty collection.
			resources.Remove(EmptyResourceId.Id);
			return resources;
		}
		/// <summary>
		/// A null list, or one holding only the empty-resource id, writes null. A string field
		/// always receives XML, even though string passes CanConvertListToList.
		/// </summary>
		static object AppointmentResourceIdsConvertBackCore(IList<object> value, Type targetType) {
			if(value == null || (value.Count == 1 && ResourceBase.IsEmptyResourceId(value[0])))
				return null;
			if(targetType != typeof(string) && CanConvertListToList(value, targetType))
				return ConvertListToList(value, targetType);
			ResourceIdCollection resources = new ResourceIdCollection();
			resources.AddRange((ICollection)value);
			AppointmentResourceIdCollectionXmlPersistenceHelper helper = new AppointmentResourceIdCollectionXmlPersistenceHelper(resources);
			return helper.ToXml();
		}
		public static void BindAppointmentReminders(AppointmentItem o, IDataBinder<AppointmentItem> binder) {
			Mapping m = o.Mappings.Reminder;
			binder.BindTwoWay("Reminders", m.FieldNamePath, (x, t) => ConvertBackCore(x, x.Reminders, m, vv => AppointmentRemindersConvertBackCore(x, vv)),
					(x, v) => x.SetReminders(ConvertCore(x, v, m, vv => AppointmentRemindersConvertCore(x, vv))), null);
		}
		/// <summary>
		/// Reminder times are read in the item's zone, so TimeZoneId must be set before reminders
		/// are loaded.
		/// </summary>
		static IList<ReminderItem> AppointmentRemindersConvertCore(AppointmentItem o, object value) {
			return ReminderXmlHelper.LoadFromXml(ToString(value), o.timeZoneEngine, o.TimeZoneId);
		}
		/// <summary>
		/// A null or empty reminder list writes null rather than an empty XML document.
		/// </summary>
		static object AppointmentRemindersConvertBackCore(AppointmentItem o, IEnumerable<ReminderItem> value) {
			if(value == null || value.Count() == 0)
				return null;
			return ReminderXmlHelper.ToXml(value, o.timeZoneEngine, o.TimeZoneId);
		}
		/// <summary>
		/// Custom fields bind on the item's ExpandoDictionaryObject. Entries without a name or a
		/// mapping are skipped, and conversions receive x.owner as the container.
		/// </summary>
		public static void BindCustomFields<T>(T o, IDataBinder<ExpandoDictionaryObject> binder, MappingsBase mappings) where T : SourceObjectContainer {
			foreach(CustomFieldMapping m in mappings.CustomFieldMappings) {
				// Since C# 5, each foreach iteration gets its own m, so each lambda keeps its own
				// mapping.
				if(!string.IsNullOrEmpty(m.Name) && m.Mapping != null)
					binder.BindTwoWay(m.Name, m.Mapping.FieldNamePath, (x, t) => ConvertBackCore(x.owner, x[m.Name], m.Mapping, vv => vv),
						(x, v) => x[m.Name] = ConvertCore(x.owner, v, m.Mapping, ToObject), null);
			}
		}
		/// <summary>
		/// Only checks that both sides are IEnumerable, so strings pass as well, and callers must
		/// exclude them.
		/// </summary>
		public static bool CanConvertListToList(object value, Type targetType) {
			Type valueType = value.GetType();
			if(!typeof(IEnumerable).IsAssignableFrom(valueType))
				return false;
			if(!typeof(IEnumerable).IsAssignableFrom(targetType))
				return false;
			return true;
		}
		/// <summary>
		/// A concrete target type is instantiated by reflection and filled, and the result is null
		/// if it is not an IList. The non-generic IEnumerable, IList and ICollection yield a
		/// List&lt;object&gt;.
		/// </summary>
		public static object ConvertListToList(IEnumerable value, Type targetType) {
			IList list = null;
			if(!targetType.IsInterface) {
				list = ReflectionUtils.CreateInstance(targetType) as IList;
				if(list == null)
					return null;
				foreach(object item in value) {
					list.Add(item);
				}
				return list;
			}
			if(targetType == typeof(IEnumerable) || targetType == typeof(IList) || targetType == typeof(ICollection))
				return value.OfType<object>().ToList();
			// For other interfaces, the element type reported by GetSourceObjectType decides the
			// List<> to build. When none is found, a List<object> is returned instead.
			Type sourceType = BoundCollectionBase<object>.GetSourceObjectType(targetType, false);
			if(sourceType == null)
				return value.OfType<object>().ToList();
			Type itemsType = typeof(List<>).MakeGenericType(sourceType);
			list = ReflectionUtils.CreateInstance(itemsType) as IList;
			if(list == null)
				return null;
			// Items are added without conversion, so each item must already be of the list's
			// element type.
			foreach(object item in value) {
				list.Add(item);
			}
			return list;
		}
	}
}
