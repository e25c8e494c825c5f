/*
 * Gives scheduler items (time regions, statuses, labels, resources) an automatic brush, color or
 * resource brush schema chosen by the item's index, while leaving alone anything set explicitly
 * through ItemColorHelper. UpdateItemColor first assigns a default palette brush name, then
 * resolves a brush name from the scheduler's ActualBrushSet, or else picks a color from the user
 * or default color collection. Indexes wrap around each list, so any item count works.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Media;
using DevExpress.Mvvm.UI.Native;

namespace DevExpress.Xpf.Scheduling.Internal {
	static class ItemCollectionColorHelper {
		public static void UpdateTimeRegionColor(SchedulerControl scheduler, TimeRegionItem item) {
			// Time regions pass no palette names and no color source, so they only get a brush
			// from their own brush name, Transparent when it is empty.
			UpdateItemColor(scheduler, item.ColorHelper, null, item.index, null, Brushes.Transparent);
		}
		public static void UpdateStatusColor(SchedulerControl scheduler, AppointmentStatusItem item) {
			UpdateItemColor(scheduler, item.ColorHelper, DefaultBrushNames.Statuses, item.index, null);
		}
		public static void UpdateLabelColor(SchedulerControl scheduler, AppointmentLabelItem item) {
			UpdateItemColor(scheduler, item.ColorHelper, DefaultBrushNames.Labels, item.index, () => GetLabelColors(scheduler));
		}
		public static void UpdateResourceColor(SchedulerControl scheduler, ResourceItem item) {
			UpdateItemColor(scheduler, item.ColorHelper, DefaultBrushNames.Resources, item.index, () => GetResourceColors(scheduler));
		}
		public static void UpdateResourceBrushSchema(SchedulerControl scheduler, ResourceItem item) {
			if (item.ColorHelper.IsColorSet)
				return;
			ResourceBrushSchemaCollection totalSchemas = GetBrushSchemas(scheduler);
			// An explicit color suppresses schemas, and a schema assigned earlier is kept while it
			// is still in the current collection, so items keep stable schemas.
			if (item.ColorHelper.IsBrushSchemaSetInternally && ContainsBrushSchema(totalSchemas, item.BrushSchema))
				return;
			int actualIndex = Math.Max(0, item.index);
			ResourceBrushSchema actualSchema = GetBrushSchema(totalSchemas, actualIndex);
			item.ColorHelper.SetBrushSchemaInternally(actualSchema);
		}
		static void UpdateItemColor(SchedulerControl scheduler, ItemColorHelper helper, string[] defaultPaletteNames, int itemIndex, Func<ColorCollection> getColors) {
			UpdateItemColor(scheduler, helper, defaultPaletteNames, itemIndex, getColors, Brushes.Transparent);
		}
		static void UpdateItemColor(SchedulerControl scheduler, ItemColorHelper helper, string[] defaultPaletteNames, int itemIndex, Func<ColorCollection> getColors, Brush defaultBrush) {
			if (helper.IsBrushSet)
				return;
			ColorCollection totalColors;
			int actualIndex;

			// Palette names cycle by index: with three names, index 5 gets names[2].
			// SetBrushIdInternally ignores this when a brush name was set explicitly.
			if (defaultPaletteNames != null && string.IsNullOrEmpty(helper.BrushName)) {
				actualIndex = Math.Max(0, itemIndex);
				helper.SetBrushIdInternally(defaultPaletteNames[actualIndex % defaultPaletteNames.Count()]);
			}

			// Only an explicit SetBrushName raises this flag, so a name assigned just above falls
			// through to the color and fallback steps below.
			if (helper.IsBrushNameSet) {
				Brush result = GetBrush(scheduler, helper.BrushName, defaultBrush);
				helper.SetBrushInternally(result, true);
				return;
			}

			if (helper.IsColorSet)
				return;
			totalColors = getColors != null ? getColors() : null;
			if (totalColors != null) {
				// A color assigned earlier survives as long as the palette still contains it, so
				// existing items do not shift colors when colors are updated again.
				if (helper.IsColorSetInternally && ContainsColor(totalColors, helper.Color))
					return;

				actualIndex = Math.Max(0, itemIndex);
				var actualColor = GetColor(totalColors, actualIndex);
				helper.SetColorInternally(actualColor, true, false);
			}
			else {
				// Reached when there is no color list, as for statuses, whose palette name from
				// above is resolved here; a null ActualBrushSet yields a null brush.
				Brush result = GetBrush(scheduler, helper.BrushName, defaultBrush);
				helper.SetBrushInternally(result, true);
			}
		}
		static Color GetColor(IEnumerable<Color> colors, int itemIndex) {
			// An empty or missing palette gives White instead of a modulo-by-zero error.
			if (colors == null || colors.Count() == 0)
				return Colors.White;
			return colors.ElementAt(itemIndex % colors.Count());
		}
		static ResourceBrushSchema GetBrushSchema(ResourceBrushSchemaCollection schemas, int itemIndex) {
			if (schemas == null || schemas.Count() == 0)
				return null;
			return schemas.ElementAt(itemIndex % schemas.Count());
		}
		static bool ContainsColor(IEnumerable<Color> colors, Color color) {
			if (colors == null)
				return false;
			return colors.Contains(color);
		}
		static bool ContainsBrushSchema(ResourceBrushSchemaCollection schemas, ResourceBrushSchema schema) {
			if (schemas == null)
				return false;
			return schemas.Contains(schema);
		}
		public static Brush GetBrush(SchedulerControl scheduler, string brushName, Brush defaultBrush) {
			if (string.IsNullOrEmpty(brushName))
				return defaultBrush;
			return scheduler.ActualBrushSet?.GetBrush(brushName);
		}
		public static ColorCollection GetLabelColors(SchedulerControl scheduler) {
			return GetActualCollection<ColorCollection>(scheduler.LabelColors, scheduler.DefaultLabelColors);
		}
		public static ColorCollection GetResourceColors(SchedulerControl scheduler) {
			return GetActualCollection<ColorCollection>(scheduler.ResourceColors, scheduler.DefaultResourceColors);
		}
		public static ResourceBrushSchemaCollection GetBrushSchemas(SchedulerControl scheduler) {
			return GetActualCollection<ResourceBrushSchemaCollection>(scheduler.ResourceBrushSchemas, scheduler.DefaultResourceBrushSchemas);
		}
		/// <summary>
		/// A user collection wins only when non-empty; when both are empty or null, the null result
		/// sends UpdateItemColor to its brush fallback.
		/// </summary>
		static TCollection GetActualCollection<TCollection>(TCollection userCollection, TCollection defaultCollection) where TCollection : class, System.Collections.IList {
			if (userCollection != null && userCollection.Count > 0)
				return userCollection;
			if (defaultCollection != null && defaultCollection.Count > 0)
				return defaultCollection;
			return null;
		}
	}
}
