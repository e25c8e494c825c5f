/*
 * Holds the field mappings for appointment statuses (Id, caption, brush and brush name) and how
 * brushes are saved. Setters raise change notifications through SetProperty. Mappings hands the
 * four mappings to the base class, and CheckRequiredMappings demands only Id.
 */
using System.ComponentModel;
using System.Collections.Generic;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;

namespace DevExpress.Xpf.Scheduling {
    public class AppointmentStatusMappings : MappingsBase {
        /// <summary>
        /// Despite its name, this field resolves to "BrushSavingType", which is the name the
        /// BrushSavingType setter raises.
        /// </summary>
        static readonly string ColorSavingTypeName = BindableBase.GetPropertyName<BrushSavingType>(() => ((AppointmentStatusMappings)null).BrushSavingType);
        static readonly string IdName = BindableBase.GetPropertyName<Mapping>(() => ((AppointmentStatusMappings)null).Id);
        static readonly string CaptionName = BindableBase.GetPropertyName<Mapping>(() => ((AppointmentStatusMappings)null).Caption);
        BrushSavingType brushSavingType;
        Mapping id;
        Mapping caption;
        Mapping brush;
        Mapping brushName;
        public AppointmentStatusMappings() {}

        [DefaultValue(BrushSavingType.Auto)]
        public BrushSavingType BrushSavingType {
            get { return brushSavingType; }
            set {
                SetProperty(ref brushSavingType, value, ColorSavingTypeName);
            }
        }

        public Mapping Id {
            get { return id; }
            set {
                SetProperty(ref id, value, IdName); } 
            }

        public Mapping Caption {
            get { return caption; }
            set {
                SetProperty(ref caption, value, CaptionName); } 
            }

        public Mapping Brush {
            get { return brush; }
            set {
                SetProperty(ref brush, value, "Brush"); } 
            }

        public Mapping BrushName {
            get { return brushName; }
            set {
                SetProperty(ref brushName, value, "BrushName"); } 
            }

        protected override IEnumerable<Mapping> Mappings {
            get {
                // Unlike the label mappings there is no Color entry, so only brush-based mappings
                // are reported.
                return new Mapping[] { Id, Caption, Brush, BrushName };
            }
        }

        internal override bool CheckRequiredMappings() {
            // Caption and brush mappings are optional; an Id mapping alone makes the set valid.
            return Id != null;
        }
    }
}
