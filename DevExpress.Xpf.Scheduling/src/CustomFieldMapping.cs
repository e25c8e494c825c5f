/*
 * Pairs a custom field name with the Mapping that supplies its value. Freezing sets the name to
 * the mapping's FieldName when it is empty and freezes the mapping as well.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;

namespace DevExpress.Xpf.Scheduling {
    public class CustomFieldMapping : FreezableBase {
        static readonly string NameName = BindableBase.GetPropertyName<string>(() => ((CustomFieldMapping)null).Name);
        static readonly string MappingName = BindableBase.GetPropertyName<Mapping>(() => ((CustomFieldMapping)null).Mapping);
        string name;
        Mapping mapping;
        
        public string Name {
            get { return name; }
            set {
                SetProperty(ref name, value, NameName); } 
            }

        public Mapping Mapping {
            get { return mapping; }
            set {
                SetProperty(ref mapping, value, MappingName); } 
            }

        protected override void FreezeCore() {
            // Mapping must be assigned before freezing, since both this fallback and the following
            // Freeze call dereference it.
            if (string.IsNullOrEmpty(Name))
                this.Name = Mapping.FieldName;
            Mapping.Freeze();
        }
    }
}
