/*
 * Holds the brush and color schemas the scheduler paints with. BrushSet resolves a brush name
 * first in its own BrushInfoCollection, whose inner dictionary is kept in step with every insert,
 * remove, replace and clear, and then in its BasedOn set. CompositeBrushSet layers a custom set
 * over a base set. ResourceBrushSchema derives frozen light and dark CellBrushSchema instances
 * from BaseColor through BlendHelper2.CalcPalette and rebuilds them whenever PaletteChanged is
 * raised, while an explicitly set LightCell or DarkCell takes precedence. CellBrushSchema can
 * derive its own dark-cell brushes the same way, and CellBrushSchemaExtension builds a frozen one
 * from markup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Core;
using System.Windows.Threading;
using System.Linq.Expressions;
using System.Windows.Markup;
using System.Collections.ObjectModel;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Data.Utils;
using System.Windows.Media.Effects;
using System.ComponentModel;

namespace DevExpress.Xpf.Scheduling {
	public class ColorCollection : List<Color> {
		public ColorCollection() { }
		public ColorCollection(int capacity) : base(capacity) { }
		public ColorCollection(IEnumerable<Color> collection) : base(collection) { }
	}
	[ContentProperty("Brush")]
	public class BrushInfo {
		public string Name { get; set; }
		Brush brush;
		public Brush Brush {
			get { return brush; }
			// Freezing the assigned brush makes it read-only; a brush that cannot be frozen, such
			// as one with bindings, makes Freeze throw after the field has already been assigned.
			set {
				brush = value;
				if (value != null)
					value.Freeze();
			}
		}
		public BrushInfo() { }
		public BrushInfo(string name, Brush brush) {
			Name = name;
			Brush = brush;
		}
	}
	[ContentProperty("Brushes")]
	public class BrushSet : IBrushSet {
		/// <summary>
		/// Keeps Dictionary in step with the list so GetBrush can look a brush up by Name; each
		/// override updates the dictionary before calling the base method.
		/// </summary>
		public class BrushInfoCollection : System.Collections.ObjectModel.Collection<BrushInfo> {
			protected override void InsertItem(int index, BrushInfo item) {
				// Add throws on a duplicate or null Name, and because it runs before
				// base.InsertItem, the list is left unchanged in that case.
				Dictionary.Add(item.Name, item);
				base.InsertItem(index, item);
			}
			protected override void RemoveItem(int index) {
				// The key removed is the name of the item currently at index, read before the base
				// removal shifts the list.
				Dictionary.Remove(this[index].Name);
				base.RemoveItem(index);
			}
			protected override void SetItem(int index, BrushInfo item) {
				Dictionary[this[index].Name] = item;
				base.SetItem(index, item);
			}
			protected override void ClearItems() {
				Dictionary.Clear();
				base.ClearItems();
			}
			public Dictionary<string, BrushInfo> Dictionary { get; } = new Dictionary<string, BrushInfo>();
		}
		public Brush this[string name] { get { return GetBrush(name); } }
		public IBrushSet BasedOn { get; set; }
		public BrushInfoCollection Brushes { get; } = new BrushInfoCollection();
		public BrushSet() { }
		public BrushSet(IList<BrushInfo> list) {
			foreach (BrushInfo info in list)
				Brushes.Add(info);
		}
		/// <summary>
		/// Searches this set's own brushes first, then the BasedOn chain: a name absent here but
		/// present in BasedOn yields BasedOn's brush, and a name no set in the chain has yields
		/// null. A null name makes TryGetValue throw.
		/// </summary>
		public Brush GetBrush(string name) {
			BrushInfo info;
			if (Brushes.Dictionary.TryGetValue(name, out info))
				return info.Brush;
			if (BasedOn != null)
				return BasedOn.GetBrush(name);
			return null;
		}
	}
	class CompositeBrushSet : IBrushSet {
		readonly IBrushSet baseSet;
		readonly IBrushSet customSet;
		public CompositeBrushSet(IBrushSet baseSet, IBrushSet customSet) {
			this.baseSet = baseSet;
			this.customSet = customSet;
		}
		public Brush GetBrush(string name) {
			// The custom set wins, and the base set is consulted only when the custom set is null
			// or returns null for the name, so a custom set can override some names and inherit
			// the rest.
			return (customSet != null ? customSet.GetBrush(name) : null) ?? (baseSet != null ? baseSet.GetBrush(name) : null);
		}
	}
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class LabelColorCollection : ColorCollection {
		public LabelColorCollection() { }
	}
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ResourceBrushSchemaCollection : FreezableCollection<ResourceBrushSchema> {
		protected override Freezable CreateInstanceCore() {
			return new ResourceBrushSchemaCollection();
		}
	}
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ResourceBrushSchema : Freezable {
		static ResourceBrushSchema empty;
		/// <summary>
		/// Created on first access with a white base color, so its derived cell schemas are filled
		/// in from that color.
		/// </summary>
		public static ResourceBrushSchema Empty { get { return empty ?? (empty = new ResourceBrushSchema(Colors.White)); } }

		public static readonly DependencyProperty BaseColorProperty;
		public static readonly DependencyProperty LightCellProperty;
		public static readonly DependencyProperty DarkCellProperty;

		/// <summary>
		/// Captured at construction so palette-change handling is queued onto the dispatcher of the
		/// thread that created the schema.
		/// </summary>
		Dispatcher dispatcher;

		static ResourceBrushSchema() {
			DependencyPropertyRegistrator<ResourceBrushSchema>.New()
				.Register(x => x.BaseColor, out BaseColorProperty, null, (x, oldValue, newValue) => x.OnBaseColorChanged(oldValue, newValue))
				.Register(x => x.LightCell, out LightCellProperty, null)
				.Register(x => x.DarkCell, out DarkCellProperty, null);
		}
		public ResourceBrushSchema()
			: this(null) {
		}
		public ResourceBrushSchema(Color? baseColor) {
			this.dispatcher = Dispatcher.CurrentDispatcher;
			// Setting BaseColor runs OnBaseColorChanged, which builds the derived cell schemas
			// when baseColor has a value.
			this.BaseColor = baseColor;
			// The WeakEventHandler callback receives this schema as owner, and its second delegate
			// removes the handler from PaletteChanged. On each palette change a rebuild is queued
			// with the current BaseColor passed as both old and new value, since only the palette
			// changed.
			BlendHelper2.PaletteChanged += new WeakEventHandler<ResourceBrushSchema, EventArgs, EventHandler>(this, (owner, sender, args) => {
				owner.dispatcher.BeginInvoke((Action)(() => {
					owner.OnBaseColorChanged(owner.BaseColor, owner.BaseColor);
				}));
			}, (wh, o) => { BlendHelper2.PaletteChanged -= wh.Handler; }, _ => new EventHandler(_.OnEvent)).Handler;
		}
		public Color? BaseColor { get { return (Color?)GetValue(BaseColorProperty); } set { SetValue(BaseColorProperty, value); } }
		public CellBrushSchema LightCell { get { return (CellBrushSchema)GetValue(LightCellProperty); } set { SetValue(LightCellProperty, value); } }
		public CellBrushSchema DarkCell { get { return (CellBrushSchema)GetValue(DarkCellProperty); } set { SetValue(DarkCellProperty, value); } }
		/// <summary>
		/// Filled by OnBaseColorChanged and null while BaseColor is null.
		/// </summary>
		CellBrushSchema BaseColorLightCell { get; set; }
		CellBrushSchema BaseColorDarkCell { get; set; }
		/// <summary>
		/// Precedence is an explicitly set LightCell, then the cell derived from BaseColor,
		/// otherwise a new empty schema on each call, so callers never receive null.
		/// </summary>
		internal CellBrushSchema GetLightCellBrushSchema() {
			if (LightCell != null)
				return LightCell;
			if (BaseColorLightCell != null)
				return BaseColorLightCell;
			return new CellBrushSchema();
		}
		/// <summary>
		/// Same precedence as GetLightCellBrushSchema, applied to dark cells.
		/// </summary>
		internal CellBrushSchema GetDarkCellBrushSchema() {
			if (DarkCell != null)
				return DarkCell;
			if (BaseColorDarkCell != null)
				return BaseColorDarkCell;
			return new CellBrushSchema();
		}
		/// <summary>
		/// Freezable calls this factory to create the blank instance that cloning fills in.
		/// </summary>
		protected override Freezable CreateInstanceCore() {
			return new ResourceBrushSchema();
		}
		void OnBaseColorChanged(Color? oldValue, Color? newValue) {
			if (!newValue.HasValue) {
				BaseColorLightCell = null;
				BaseColorDarkCell = null;
				return;
			}
			var palette = BlendHelper2.CalcPalette(BaseColor.Value);

			var lightCell = palette * CellTransform.LightCell;
			var lightCellLight = palette * CellTransform.LightCell_LightBorder;
			var lightCellDark = palette * CellTransform.LightCell_DarkBorder;
			var darkCell = palette * CellTransform.DarkCell;
			var darkCellLight = palette * CellTransform.DarkCell_LightBorder;
			var darkCellDark = palette * CellTransform.DarkCell_DarkBorder;

			// Copies the palette's alpha onto each result so that the scaling changes only the
			// color channels and all six brushes share the palette's opacity.
			lightCell.A = palette.A;
			lightCellLight.A = palette.A;
			lightCellDark.A = palette.A;
			darkCell.A = palette.A;
			darkCellLight.A = palette.A;
			darkCellDark.A = palette.A;

			BaseColorLightCell = new CellBrushSchema() {
				Background = BrushesCache.GetBrush(lightCell),
				LightBorderBrush = BrushesCache.GetBrush(lightCellLight),
				DarkBorderBrush = BrushesCache.GetBrush(lightCellDark)
			};
			// Freezing makes the derived schema read-only before it is handed out by
			// GetLightCellBrushSchema; the dark one below is frozen the same way.
			BaseColorLightCell.Freeze();
			BaseColorDarkCell = new CellBrushSchema() {
				Background = BrushesCache.GetBrush(darkCell),
				LightBorderBrush = BrushesCache.GetBrush(darkCellLight),
				DarkBorderBrush = BrushesCache.GetBrush(darkCellDark)
			};
			BaseColorDarkCell.Freeze();
		}

		/// <summary>
		/// Scaling factors applied to the palette; CellBrushSchema uses the same dark-cell factors,
		/// so both classes derive dark cells identically.
		/// </summary>
		internal static class CellTransform {
			public static float DarkCell { get { return 0.88f; } }
			public static float DarkCell_LightBorder { get { return 0.75f; } }
			public static float DarkCell_DarkBorder { get { return 0.51f; } }
			public static float LightCell { get { return 1; } }
			public static float LightCell_LightBorder { get { return 0.84f; } }
			public static float LightCell_DarkBorder { get { return 0.6f; } }
		}
	}
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class CellBrushSchema : Freezable {
		public static readonly DependencyProperty BaseColorProperty;
		public static readonly DependencyProperty BackgroundProperty;
		public static readonly DependencyProperty LightBorderBrushProperty;
		public static readonly DependencyProperty DarkBorderBrushProperty;

		static CellBrushSchema() {
			DependencyPropertyRegistrator<CellBrushSchema>.New()
				.Register(x => x.BaseColor, out BaseColorProperty, null, (x, oldValue, newValue) => x.OnBaseColorChanged(oldValue, newValue))
				.Register(x => x.Background, out BackgroundProperty, (Brush)null)
				.Register(x => x.LightBorderBrush, out LightBorderBrushProperty, (Brush)null)
				.Register(x => x.DarkBorderBrush, out DarkBorderBrushProperty, (Brush)null);
		}
		public Color? BaseColor { get { return (Color?)GetValue(BaseColorProperty); } set { SetValue(BaseColorProperty, value); } }
		public Brush Background { get { return (Brush)GetValue(BackgroundProperty); } set { SetValue(BackgroundProperty, value); } }
		public Brush LightBorderBrush { get { return (Brush)GetValue(LightBorderBrushProperty); } set { SetValue(LightBorderBrushProperty, value); } }
		public Brush DarkBorderBrush { get { return (Brush)GetValue(DarkBorderBrushProperty); } set { SetValue(DarkBorderBrushProperty, value); } }
		protected override Freezable CreateInstanceCore() {
			return new CellBrushSchema();
		}
		void OnBaseColorChanged(Color? oldValue, Color? newValue) {
			// A null BaseColor leaves the current brushes in place, whereas ResourceBrushSchema
			// clears its derived cells in that case.
			if (!newValue.HasValue) return;
			var palette = BlendHelper2.CalcPalette(BaseColor.Value);

			// Only the dark-cell factors are applied, so the result matches the dark cell a
			// ResourceBrushSchema derives from the same color.
			var darkCell = palette * ResourceBrushSchema.CellTransform.DarkCell;
			var darkCellLight = palette * ResourceBrushSchema.CellTransform.DarkCell_LightBorder;
			var darkCellDark = palette * ResourceBrushSchema.CellTransform.DarkCell_DarkBorder;

			darkCell.A = palette.A;
			darkCellLight.A = palette.A;
			darkCellDark.A = palette.A;

			Background = BrushesCache.GetBrush(darkCell);
			LightBorderBrush = BrushesCache.GetBrush(darkCellLight);
			DarkBorderBrush = BrushesCache.GetBrush(darkCellDark);
			// Once BaseColor gets a value the instance is frozen, so any later set of BaseColor or
			// of a brush property throws.
			Freeze();
		}
	}
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class CellBrushSchemaExtension : MarkupExtension {
		public Brush Background { get; set; }
		public Brush LightBorderBrush { get; set; }
		public Brush DarkBorderBrush { get; set; }
		/// <summary>
		/// Builds a new frozen CellBrushSchema on every call from the brushes set on the extension;
		/// unset ones stay null.
		/// </summary>
		public override object ProvideValue(IServiceProvider serviceProvider) {
			var resource = new CellBrushSchema() {
				Background = Background,
				LightBorderBrush = LightBorderBrush,
				DarkBorderBrush = DarkBorderBrush
			};
			resource.Freeze();
			return resource;
		}
	}
}
