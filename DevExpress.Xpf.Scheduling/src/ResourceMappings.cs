/*
 * Holds the Mapping objects that link resource fields (id, caption, color, brush, brush name,
 * visibility, group) to data members, along with how colors and brushes are saved. Each setter
 * passes the property's name to SetProperty so that a change notification is raised. Several of
 * these names are worked out once in the static constructor; the rest are literal strings. The
 * base class reads every mapping through Mappings, and CheckRequiredMappings accepts the set as
 * long as Id is assigned.
 */
namespace DevExpress.Xpf.Scheduling {
	using System.Collections.Generic;
	using System.ComponentModel;
	using DevExpress.Mvvm;
	using DevExpress.XtraScheduler.Internal;
	public class ResourceMappings : MappingsBase {
		static readonly string ColorSavingTypeName;
		static readonly string IdName;
		static readonly string CaptionName;
		static readonly string ColorName;
		static readonly string VisibleName;
		static readonly string GroupName;
		/// <summary>
		/// Reads each property's name once from a lambda over that property, so the setters can
		/// pass a cached string instead of building an expression on every assignment.
		/// </summary>
		static ResourceMappings() {
			ColorSavingTypeName = BindableBase.GetPropertyName<DXColorSavingType>(() => (new ResourceMappings()).ColorSavingType);
			IdName = BindableBase.GetPropertyName<Mapping>(() => (new ResourceMappings()).Id);
			CaptionName = BindableBase.GetPropertyName<Mapping>(() => (new ResourceMappings()).Caption);
			ColorName = BindableBase.GetPropertyName<Mapping>(() => (new ResourceMappings()).Color);
			VisibleName = BindableBase.GetPropertyName<Mapping>(() => (new ResourceMappings()).Visible);
			GroupName = BindableBase.GetPropertyName<Mapping>(() => (new ResourceMappings()).Group);
		}
		DXColorSavingType colorSavingType;
		BrushSavingType brushSavingType;
		Mapping id;
		Mapping caption;
		Mapping color;
		Mapping brush;
		Mapping brushName;
		Mapping visible;
		Mapping group;
		/// <summary>
		/// Hidden from editor browsing, like Color below, though it can still be set and still
		/// raises change notification.
		/// </summary>
		[System.ComponentModel.DefaultValue(DXColorSavingType.Auto), EditorBrowsable(EditorBrowsableState.Never)]
		public DXColorSavingType ColorSavingType {
			get { return colorSavingType; }
			set { SetProperty<DXColorSavingType>(ref colorSavingType, value, ColorSavingTypeName); }
		}
		[System.ComponentModel.DefaultValue(BrushSavingType.Auto)]
		public BrushSavingType BrushSavingType {
			get { return brushSavingType; }
			set { SetProperty<BrushSavingType>(ref brushSavingType, value, "BrushSavingType"); }
		}
		public Mapping Id {
			get { return id; }
			set { SetProperty<Mapping>(ref id, value, IdName); }
		}
		public Mapping Caption {
			get { return caption; }
			set { SetProperty<Mapping>(ref caption, value, CaptionName); }
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Mapping Color {
			get { return color; }
			set { SetProperty<Mapping>(ref color, value, ColorName); }
		}
		public Mapping Brush {
			get { return brush; }
			set { SetProperty<Mapping>(ref brush, value, "Brush"); }
		}
		public Mapping BrushName {
			get { return brushName; }
			set { SetProperty<Mapping>(ref brushName, value, "BrushName"); }
		}
		public Mapping Visible {
			get { return visible; }
			set { SetProperty<Mapping>(ref visible, value, VisibleName); }
		}
		public Mapping Group {
			get { return group; }
			set { SetProperty<Mapping>(ref group, value, GroupName); }
		}
		/// <summary>
		/// Builds a new array on each call, always in this order. Entries are null for mappings
		/// that were never assigned. BrushSavingType and ColorSavingType are not included because
		/// they are not Mapping values.
		/// </summary>
		protected override IEnumerable<Mapping> Mappings { get { return new Mapping[] { Id, Caption, Color, Brush, BrushName, Visible, Group }; } }
		/// <summary>
		/// Id is the only required mapping; every other mapping may stay null.
		/// </summary>
		internal override bool CheckRequiredMappings() {
			return Id != null;
		}
	}
}
