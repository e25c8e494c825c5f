/*
 * Binds a DayViewBase two-way to the first DayView in its scheduler's Views, so that settings the
 * target leaves alone follow that day view. The list of properties to sync is built once, by
 * reflection over public static DependencyProperty fields declared on SchedulerViewBase or
 * DayViewBase, and then cached. Properties in the exclusion list are left out of that loop. Time
 * scales and time rulers are bound afterwards by their own methods, which add extra checks. Any
 * property the target already sets or binds is skipped.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm.Native;
using System.Windows;
using System.Windows.Data;
using System.Reflection;

namespace DevExpress.Xpf.Scheduling {
	internal static class DayViewSettingsSyncHelper {
		/// <summary>
		/// The general loop never binds these properties; TimeScales, TimeRulers and
		/// TimeRulersSource are still bound, but only through BindTimeScales and BindTimeRulers.
		/// </summary>
		private static DependencyProperty[] exceptions = new [] {
			DayViewBase.ActualVisibleTimeProperty,
			DayViewBase.TimeRulerAttachedBehaviorProperty,
			DayViewBase.TimeRulersProperty,
			DayViewBase.TimeRulersSourceProperty,
			DayViewBase.TimeScalesProperty,
			SchedulerViewBase.ActualHorizontalScrollBarVisibilityProperty,
			SchedulerViewBase.ActualVerticalScrollBarVisibilityProperty,
			SchedulerViewBase.ActualResourceNavigatorVisibilityProperty,
		};
		static DependencyProperty[] propertiesToSync;
		/// <summary>
		/// The array is filled on the first call and kept in the static field, so the reflection
		/// runs only until the cache is set.
		/// </summary>
		static DependencyProperty[] GetPropertiesToSync() {
			if(propertiesToSync != null)
				return propertiesToSync;
			// FlattenHierarchy is needed so that the static fields declared on the base
			// SchedulerViewBase are returned when reflecting over DayViewBase.
			IEnumerable<FieldInfo> props = typeof(DayViewBase).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);
			props = props
				.Where(x => x.DeclaringType == typeof(SchedulerViewBase) || x.DeclaringType == typeof(DayViewBase))
				.Where(x => x.FieldType == typeof(DependencyProperty));
			IEnumerable<DependencyProperty> dependencyProperties = props.Select(x => (DependencyProperty)x.GetValue(null));
			// Enumerable.Except also removes duplicates, so each property appears once in the
			// result.
			dependencyProperties = dependencyProperties.Except(exceptions);
			propertiesToSync = dependencyProperties.ToArray();
			return propertiesToSync;
		}
		internal static DependencyProperty[] PropertiesToSync {
			get { return GetPropertiesToSync(); }
		}
		public static void BindToDayViwSettings(DayViewBase target) {
			if(target.Scheduler == null) return;
			DayView source = target.Scheduler.Views.OfType<DayView>().FirstOrDefault();
			if(source == null) return;
			// The binder works on pairs of property names; all bindings below go through this one
			// binder for the target and source pair.
			IDataBinder<DayViewBase> binder = DataBinder.New<DayViewBase>(target, source, false, false);
			foreach(DependencyProperty property in PropertiesToSync)
				if(!IsPropertySet(target, property))
					BindProperty(target, source, binder, property);
			// These run after the loop because the loop skips their properties through the
			// exclusion list.
			BindTimeScales(binder, target, source);
			BindTimeRulers(binder, target, source);
		}
		static void BindTimeScales(IDataBinder<DayViewBase> binder, DayViewBase target, DayViewBase source) {
			DependencyProperty property = DayViewBase.TimeScalesProperty;
			if(IsPropertySet(target, property)) return;
			// A collection that differs from its defaults counts as customised, so it is kept even
			// when it is not set as a dependency value.
			if(!target.TimeScales.IsDefault) return;
			BindProperty(target, source, binder, property);
		}
		static void BindTimeRulers(IDataBinder<DayViewBase> binder, DayViewBase target, DayViewBase source) {
			DependencyProperty sourceProperty = DayViewBase.TimeRulersSourceProperty;
			DependencyProperty timeRulersProperty = DayViewBase.TimeRulersProperty;
			if(IsPropertySet(target, sourceProperty)) return;
			if(IsPropertySet(target, timeRulersProperty)) return;
			if(!target.TimeRulers.IsDefault) return;
			// When the source day view uses TimeRulersSource, that property is shared; otherwise
			// the TimeRulers collection is bound, written through AssignTimeRulers and with a null
			// fallback.
			if(IsPropertySet(source, sourceProperty))
				BindProperty(target, source, binder, sourceProperty);
			else
			binder.BindTwoWay(
				timeRulersProperty.Name,
				new[] { timeRulersProperty.Name },
				(x, t) => x.GetValue(timeRulersProperty),
				(x, v) => x.AssignTimeRulers((TimeRulerCollection)v),
				null,
				true);
		}
		static void BindProperty(DayViewBase target, DayViewBase source, IDataBinder<DayViewBase> binder, DependencyProperty property) {
			binder.BindTwoWay(
				property.Name,
				new[] { property.Name },
				(x, t) => x.GetValue(property),
				(x, v) =>x.SetValue(property, v),
				property.DefaultMetadata.DefaultValue,
				true);
		}
		/// <summary>
		/// Returns true for any value source other than the default, the default style or a default
		/// style trigger, and also for a data-bound property. For example, a value inherited from a
		/// parent element reports Inherited, so it counts as set and is not synced.
		/// </summary>
		public static bool IsPropertySet(DependencyObject o, DependencyProperty property) {
			ValueSource valueSource = DependencyPropertyHelper.GetValueSource(o, property);
			bool isBinded = BindingOperations.IsDataBound(o, property);
			bool isDefault = valueSource.BaseValueSource == BaseValueSource.Default || valueSource.BaseValueSource == BaseValueSource.DefaultStyle || valueSource.BaseValueSource == BaseValueSource.DefaultStyleTrigger;
			return !isDefault || isBinded;
		}
	}
}
