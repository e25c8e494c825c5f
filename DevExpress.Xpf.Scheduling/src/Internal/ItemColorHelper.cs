/*
 * Records, per item, whether color, brush and brush name were set explicitly by the public setters
 * or assigned automatically by the Internally setters, and stores the values through delegates
 * supplied by the owning item. Automatic setters give way to explicit values, which lets
 * ItemCollectionColorHelper repaint items without overriding explicit choices.
 */
using System;
using System.Windows.Media;
using DevExpress.Mvvm.UI.Native;

namespace DevExpress.Xpf.Scheduling.Internal {
	class ItemColorHelper {
		readonly Action<Color> SetColorCore;
		readonly Action<Brush> SetBrushCore;
		readonly Action<string> SetBrushNameCore;
		readonly Func<Color> GetColorCore;
		readonly Func<string> GetBrushNameCore;
		public bool IsColorSet { get; private set; }
		public bool IsBrushSet { get; private set; }
		public bool IsBrushNameSet { get; private set; }
		public bool IsColorSetInternally { get; private set; }
		public bool IsBrushSchemaSetInternally { get; private set; }
		public ResourceBrushSchema BrushSchema { get; private set; }
		public Color Color { get { return GetColorCore(); } }
		public string BrushName { get { return GetBrushNameCore(); } }
		public ItemColorHelper(Action<Color> setColorCore, Action<Brush> setBrushCore, Action<string> setBrushNameCore, Func<Color> getColorCore, Func<string> getBrushNameCore) {
			// Only the color setter gets a no-op default; the other delegates are called as given.
			SetColorCore = setColorCore ?? ((x) => {});
			SetBrushCore = setBrushCore;
			SetBrushNameCore = setBrushNameCore;
			GetColorCore = getColorCore;
			GetBrushNameCore = getBrushNameCore;
		}
		public void SetColor(Color value, bool updateBrush = true) {
			IsColorSet = true;
			IsColorSetInternally = false;
			// An explicit color replaces any automatic resource brush schema.
			IsBrushSchemaSetInternally = false;
			BrushSchema = null;
			SetColorCore(value);
			if (updateBrush)
				SetBrushInternally(BrushesCache.GetBrush(value), false);
		}
		public void SetBrush(Brush value, bool updateColor = true) {
			IsBrushSet = true;
			SetBrushCore(value);
			// force is true, so an explicit brush rewrites the color even after SetColor, and
			// updateBrush false stops the color from writing the brush back.
			if (updateColor)
				SetColorInternally(GetBrushColor(value), false, true);
		}
		public void SetBrushName(string value) {
			IsBrushNameSet = true;
			SetBrushNameCore(value);
		}
		public void SetColorInternally(Color value, bool updateBrush, bool force) {
			if (IsColorSet && !force)
				return;
			IsColorSetInternally = true;
			SetColorCore(value);
			if (updateBrush)
				SetBrushInternally(BrushesCache.GetBrush(value), false);
		}
		public void SetBrushInternally(Brush value, bool updateColor) {
			if (IsBrushSet)
				return;
			SetBrushCore(value);
			if (updateColor)
				SetColorInternally(GetBrushColor(value), false, true);
		}
		public void SetBrushIdInternally(string value) {
			if (IsBrushNameSet)
				return;
			SetBrushNameCore(value);
		}
		public void SetBrushSchemaInternally(ResourceBrushSchema schema) {
			// A null schema or an explicit color clears both the schema and its flag.
			if (schema == null || IsColorSet) {
				IsBrushSchemaSetInternally = false;
				BrushSchema = null;
				return;
			}
			IsBrushSchemaSetInternally = true;
			BrushSchema = schema;
		}
		public static Color GetBrushColor(Brush brush) {
			// Non-solid or null brushes map to White.
			return (brush as SolidColorBrush)?.Color ?? Colors.White;
		}
	}
}
