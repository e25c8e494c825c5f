/*
 * AppointmentLabelItem describes an appointment label with an id, a caption and an appearance
 * given as a Color, a Brush or a BrushName. The three appearance setters all go through
 * ItemColorHelper, which gets writers for all three backing fields and readers for color and
 * brushName, so the helper decides which values change together. Bind links the mapped properties
 * plus the custom fields, using a second binder on CustomFields; UnBind disposes both binders and
 * empties CustomFields.
 */
namespace DevExpress.Xpf.Scheduling {
    using System.Windows.Media;
    using System.ComponentModel;
    using DevExpress.Mvvm.Native;
    using DevExpress.Xpf.Scheduling.Internal;
    using DevExpress.Xpf.Grid;
    using DevExpress.Xpf.Editors.Settings;
    public class AppointmentLabelItem : SourceObjectContainer {
        #region fields & properties
        IDataBinder<AppointmentLabelItem> binder;
        IDataBinder<ExpandoDictionaryObject> customFieldsBinder;
        /// <summary>
        /// A single shared instance with a white brush.
        /// </summary>
        static readonly AppointmentLabelItem _default = new AppointmentLabelItem() { Brush = Brushes.White };
        internal static AppointmentLabelItem Default { get { return _default; } }
        internal AppointmentLabelMappings Mappings { get { return (AppointmentLabelMappings)base.Mappings; } }
        #endregion

        protected override void UnBind() {
            if(customFieldsBinder != null) {
                customFieldsBinder.Dispose();
                customFieldsBinder = null;
            }
            if(binder != null) {
                binder.Dispose();
                binder = null;
            }
            // CustomFields is emptied after both binders are gone, so stale fields do not remain
            // from the previous source.
            CustomFields.Clear();
        }
        /// <summary>
        /// The custom-fields binder is created while target updates are suppressed. Each property
        /// is bound only when its mapping is non-null, while custom fields are always bound.
        /// </summary>
        protected override void Bind() {
            binder = DataBinder.New<AppointmentLabelItem>(this, SourceObject);
            binder.SuppressTargetUpdates();
            customFieldsBinder = DataBinder.New<ExpandoDictionaryObject>(CustomFields, SourceObject);
            if(Mappings.Id != null)
                MappingsHelper.BindObject(this, binder, "Id", x => x.Mappings.Id, x => x.Id, (x, v) => x.Id = v);
            if(Mappings.Caption != null)
                MappingsHelper.BindString(this, binder, "Caption", x => x.Mappings.Caption, x => x.Caption, (x, v) => x.Caption = v);
            if(Mappings.Color != null)
                MappingsHelper.BindColor(this, binder, "Color", Mappings.ColorSavingType, x => x.Mappings.Color, x => x.Color, (x, v) => x.Color = v);
            if(Mappings.Brush != null)
                MappingsHelper.BindBrush(this, binder, "Brush", Mappings.BrushSavingType, x => x.Mappings.Brush, x => x.Brush, (x, v) => x.Brush = v);
            if(Mappings.BrushName != null)
                MappingsHelper.BindString(this, binder, "BrushName", x => x.Mappings.BrushName, x => x.BrushName, (x, v) => x.BrushName = v);
            MappingsHelper.BindCustomFields(this, customFieldsBinder, Mappings);
            binder.RestoreTargetUpdates();
        }
        public AppointmentLabelItem()
            : base(true) {
            // The writer lambdas set the backing fields directly, with change notification, rather
            // than through the public setters, because those setters call the helper.
            ColorHelper = new ItemColorHelper(
                x => this.SetProperty(ref color, x, () => Color),
                x => this.SetProperty(ref brush, x, () => Brush),
                x => this.SetProperty(ref brushName, x, () => BrushName),
                () => color,
                () => brushName
            );
        }
        string caption;
        public string Caption { get { return caption; } set { this.SetProperty(ref caption, value, () => Caption); } }
        #region color
        Color color;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public System.Windows.Media.Color Color {
            get { return color; }
            set { ColorHelper.SetColor(value); }
        }
        Brush brush;
        public Brush Brush {
            get { return brush; }
            set { ColorHelper.SetBrush(value); }
        }
        string brushName;
        public string BrushName {
            get { return brushName; }
            set { ColorHelper.SetBrushName(value); }
        }
        internal ItemColorHelper ColorHelper { get; private set; }
        #endregion
    }
}
