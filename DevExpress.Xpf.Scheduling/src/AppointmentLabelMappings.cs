/*
 * Holds the field mappings for appointment labels (Id, caption, color, brush and brush name) and
 * the settings that choose how colors and brushes are saved. Every setter goes through SetProperty
 * with a fixed property name, so each change raises a property notification. The Mappings override
 * gives the base class all five mappings, including any left null. CheckRequiredMappings treats
 * the set as usable as soon as Id is assigned.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using System.Collections.Generic;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;

namespace DevExpress.Xpf.Scheduling {
    public class AppointmentLabelMappings : MappingsBase {
        /// <summary>
        /// Property names are read from expression lambdas over a null-cast instance; the lambda is
        /// only inspected, never run, so nothing is dereferenced, and a renamed property keeps its
        /// notification name in step.
        /// </summary>
        static readonly string ColorSavingTypeName = BindableBase.GetPropertyName<DXColorSavingType>(() => ((AppointmentLabelMappings)null).ColorSavingType);
        static readonly string IdName = BindableBase.GetPropertyName<Mapping>(() => ((AppointmentLabelMappings)null).Id);
        static readonly string CaptionName = BindableBase.GetPropertyName<Mapping>(() => ((AppointmentLabelMappings)null).Caption);
        static readonly string ColorName = BindableBase.GetPropertyName<Mapping>(() => ((AppointmentLabelMappings)null).Color);
        DXColorSavingType colorSavingType;
        BrushSavingType brushSavingType;
        Mapping id;
        Mapping caption;
        Mapping color;
        Mapping brush;
        Mapping brushName;
        public AppointmentLabelMappings() {}

        [DefaultValue(DXColorSavingType.Auto)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DXColorSavingType ColorSavingType { 
            get { return colorSavingType; }
            set {
                SetProperty(ref colorSavingType, value, ColorSavingTypeName);
            } 
        }

        [DefaultValue(BrushSavingType.Auto)]
        public BrushSavingType BrushSavingType {
            get { return brushSavingType; }
            set { SetProperty(ref brushSavingType, value, "BrushSavingType"); }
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

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Mapping Color { 
            get { return color; }
            set {
                SetProperty(ref color, value, ColorName); } 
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

        /// <summary>
        /// A new array is built on each read, in a fixed order, with unset mappings present as null
        /// entries.
        /// </summary>
        protected override IEnumerable<Mapping> Mappings {
            get {
                return new Mapping[] { Id, Caption, Color, Brush, BrushName };
            }
        }

        internal override bool CheckRequiredMappings() {
            // Only Id is required; a label with Id mapped but no caption, color or brush still
            // passes this check.
            return Id != null;
        }
    }
}
