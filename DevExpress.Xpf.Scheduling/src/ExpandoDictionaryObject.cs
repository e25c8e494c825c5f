/*
 * Keeps a string-keyed bag of values that also acts as a data-bindable object. Values live in a
 * Dictionary, while a separate PropertyDescriptorCollection records every name that is read or
 * written. ICustomTypeDescriptor.GetProperties returns that collection, so binding and
 * type-descriptor clients see each recorded name as a property. All indexer and dictionary access
 * goes through GetValue and SetValue. These register names, skip writes that do not change the
 * value, and raise PropertyChanging before PropertyChanged. CustomFieldsTracker listens to
 * PropertyChanged and collects changed names between Start and Stop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.XtraScheduler.Native;
using static System.ComponentModel.TypeDescriptor;
namespace DevExpress.Xpf.Scheduling {
    public class ExpandoDictionaryObject : IDictionary<string, object>, INotifyPropertyChanged, ICustomTypeDescriptor, INotifyPropertyChanging {
        /// <summary>
        /// Holds only names that were actually assigned, including names assigned null.
        /// </summary>
        private readonly Dictionary<string, object> values;
        /// <summary>
        /// Grows on reads of unknown names as well as on writes, so it can list names that have no
        /// entry in values.
        /// </summary>
        private readonly PDescriptorCollection properties;
        /// <summary>
        /// This is null when the public parameterless constructor is used.
        /// </summary>
        internal readonly SourceObjectContainer owner;
        private CustomFieldsTracker tracker;
        public ExpandoDictionaryObject()
            : this(null) { }
        internal ExpandoDictionaryObject(SourceObjectContainer owner) {
            this.owner = owner;
            values = new Dictionary<string, object>();
            properties = new PDescriptorCollection();
        }
        /// <summary>
        /// Created lazily on first access and then reused, so one instance keeps a single tracker.
        /// </summary>
        internal CustomFieldsTracker Tracker => tracker ?? (tracker = new CustomFieldsTracker(this));
        public object this[string prop] { get { return GetValue(prop); } set { SetValue(prop, value); } }
        /// <summary>
        /// Names come back in the order they were first registered.
        /// </summary>
        public IEnumerable<string> Properties { get { return properties.OfType<PDescriptor>().Select(x => x.Name); } }
        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;
        /// <summary>
        /// Compares in both directions. Reading a missing name registers it on the side being read,
        /// so a comparison can add names to both objects. A missing name and a stored null count as
        /// equal. Example: this has A=1 and x is empty. x[A] gives null and adds A to x, 1 differs
        /// from null, so the result is false.
        /// </summary>
        public bool SequenceEqual(ExpandoDictionaryObject x) {
            foreach(var prop in Properties) {
                if(!Equals(this[prop], x[prop])) return false;
            }
            foreach(var name in x.Properties) {
                if(!Equals(this[name], x[name])) return false;
            }
            return true;
        }
        /// <summary>
        /// After Clear, target returns null for every name. Names that hold null here are then
        /// skipped by the equality check in SetValue, but the GetValue call inside it still
        /// registers them. Target therefore ends up with the same names, with values only for
        /// non-null entries.
        /// </summary>
        public void CopyTo(ExpandoDictionaryObject target) {
            target.Clear();
            foreach(PDescriptor property in properties) {
                target[property.Name] = this[property.Name];
            }
        }
        /// <summary>
        /// Raises no change notifications, so a running tracker records nothing for cleared names.
        /// </summary>
        public void Clear() {
            values.Clear();
            properties.Clear();
        }
        /// <summary>
        /// Also raises "Item[]", the name WPF bindings watch for changes to indexer values, so
        /// bindings such as CustomFields[Name] refresh.
        /// </summary>
        void RaisePropertyChanged(string prop) {
            if(PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
                PropertyChanged(this, new PropertyChangedEventArgs("Item[]"));
            }
        }
        void RaisePropertyChanging(string prop) {
            if(PropertyChanging != null) {
                PropertyChanging(this, new PropertyChangingEventArgs(prop));
            }
        }
        /// <summary>
        /// A null or empty name returns null without registering anything.
        /// </summary>
        object GetValue(string prop) {
            if(string.IsNullOrEmpty(prop)) return null;
            object value;
            if(values.TryGetValue(prop, out value)) return value;
            properties.AddIfNotContains(prop);
            return null;
        }
        void SetValue(string prop, object value) {
            if(string.IsNullOrEmpty(prop)) return;
            object oldValue = GetValue(prop);
            // Example: assigning null to an unknown name registers the name through GetValue. It
            // then returns here with no events and no entry in values.
            if(Equals(oldValue, value)) return;
            RaisePropertyChanging(prop);
            values[prop] = value;
            RaisePropertyChanged(prop);
        }
        /// <summary>
        /// An out-of-range index gives null, which makes the index-based getter return null and the
        /// setter do nothing.
        /// </summary>
        string GetKey(int index) {
            if(index < 0 || index >= properties.Count) return null;
            return ((PDescriptor)properties[index]).Name;
        }
        /// <summary>
        /// Keys, Values, Count and enumeration reflect only assigned names. ContainsKey and
        /// Properties use the registered names instead.
        /// </summary>
        ICollection<string> IDictionary<string, object>.Keys => values.Keys;
        ICollection<object> IDictionary<string, object>.Values => values.Values;
        int ICollection<KeyValuePair<string, object>>.Count => values.Count;
        bool ICollection<KeyValuePair<string, object>>.IsReadOnly => false;
        object IDictionary<string, object>.this[string key] { get { return this[key]; } set { this[key] = value; } }
        /// <summary>
        /// Also true for names that were only read, because a read registers the name.
        /// </summary>
        bool IDictionary<string, object>.ContainsKey(string key) {
            return Properties.Contains(key);
        }
        /// <summary>
        /// Never throws on a duplicate key; it overwrites the value like the indexer.
        /// </summary>
        void IDictionary<string, object>.Add(string key, object value) { this[key] = value; }
        /// <summary>
        /// Removal stores null and returns true. The name stays in both properties and values.
        /// </summary>
        bool IDictionary<string, object>.Remove(string key) { this[key] = null; return true; }
        /// <summary>
        /// Always returns true. A missing key yields null and registers the name.
        /// </summary>
        bool IDictionary<string, object>.TryGetValue(string key, out object value) {
            value = this[key];
            return true;
        }
        void ICollection<KeyValuePair<string, object>>.Add(KeyValuePair<string, object> item) { this[item.Key] = item.Value; }
        void ICollection<KeyValuePair<string, object>>.Clear() { Clear(); }
        /// <summary>
        /// A missing key paired with a null value counts as contained, because a lookup yields
        /// null.
        /// </summary>
        bool ICollection<KeyValuePair<string, object>>.Contains(KeyValuePair<string, object> item) {
            return Equals(this[item.Key], item.Value);
        }
        /// <summary>
        /// Copies only assigned entries from values, not names that were merely read.
        /// </summary>
        void ICollection<KeyValuePair<string, object>>.CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) {
            ((ICollection<KeyValuePair<string, object>>)values).CopyTo(array, arrayIndex);
        }
        bool ICollection<KeyValuePair<string, object>>.Remove(KeyValuePair<string, object> item) {
            this[item.Key] = null;
            return true;
        }
        IEnumerator<KeyValuePair<string, object>> IEnumerable<KeyValuePair<string, object>>.GetEnumerator() {
            return values.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator() { return values.GetEnumerator(); }
        /// <summary>
        /// Returns the live collection, so names registered later appear in it without another
        /// call.
        /// </summary>
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties() { return properties; }
        /// <summary>
        /// The remaining members pass noCustomTypeDesc as true to TypeDescriptor, which keeps the
        /// call from coming back into this ICustomTypeDescriptor implementation.
        /// </summary>
        AttributeCollection ICustomTypeDescriptor.GetAttributes() { return GetAttributes(this, true); }
        string ICustomTypeDescriptor.GetClassName() { return GetClassName(this, true); }
        string ICustomTypeDescriptor.GetComponentName() { return GetComponentName(this, true); }
        TypeConverter ICustomTypeDescriptor.GetConverter() { return GetConverter(this, true); }
        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() { return GetDefaultEvent(this, true); }
        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() { return GetDefaultProperty(this, true); }
        object ICustomTypeDescriptor.GetEditor(Type editorBaseType) { return GetEditor(this, editorBaseType, true); }
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) { return GetEvents(this, attributes, true); }
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents() { return GetEvents(this, true); }
        /// <summary>
        /// Because it goes through TypeDescriptor with noCustomTypeDesc, an attribute-filtered
        /// query returns the class's reflected CLR properties, not the dynamic names.
        /// </summary>
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes) { return GetProperties(this, attributes, true); }
        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) { return this; }
        [Obsolete(""), EditorBrowsable(EditorBrowsableState.Never)]
        public int Count { get { return properties.Count; } }
        [Obsolete("Use the following API instead: obj.CustomFields['myField']"), EditorBrowsable(EditorBrowsableState.Never)]
        public object this[int index] { get { return GetValue(GetKey(index)); } set { SetValue(GetKey(index), value); } }
        [Obsolete("Use the following API instead: obj.CustomFields['myField'] = value"), EditorBrowsable(EditorBrowsableState.Never)]
        public void Add(CustomField field) {
            this[field.Name] = field.Value;
        }
        [Obsolete("Use the following API instead: obj.CustomFields['myField']"), EditorBrowsable(EditorBrowsableState.Never)]
        public CustomField GetFieldByIndex(int index) {
            string key = GetKey(index);
            if(string.IsNullOrEmpty(key)) return null;
            return new CustomField(key, this[key]);
        }
        [Obsolete("Use the following API instead: obj.CustomFields['myField']"), EditorBrowsable(EditorBrowsableState.Never)]
        public CustomField GetFieldByName(string prop) {
            if(string.IsNullOrEmpty(prop)) return null;
            return new CustomField(prop, this[prop]);
        }
        /// <summary>
        /// The base call with null starts an empty, writable collection.
        /// </summary>
        class PDescriptorCollection : PropertyDescriptorCollection {
            public PDescriptorCollection() : base(null) { }
            public void AddIfNotContains(string name) {
                Find(name, false);
            }
            /// <summary>
            /// A case-sensitive lookup of an unknown name creates and adds a descriptor, so every
            /// such Find registers the name. A case-insensitive lookup of an unknown name returns
            /// null.
            /// </summary>
            public override PropertyDescriptor Find(string name, bool ignoreCase) {
                PropertyDescriptor descriptor = base.Find(name, ignoreCase);
                if(!ignoreCase && descriptor == null) {
                    descriptor = new PDescriptor(name);
                    Add(descriptor);
                }
                return descriptor;
            }
        }
        /// <summary>
        /// Get and set go through the owner's indexer, so writes made through a descriptor raise
        /// the same change events.
        /// </summary>
        class PDescriptor : PropertyDescriptor {
            public PDescriptor(string name) : base(name, null) { }
            public override Type ComponentType { get { return typeof(ExpandoDictionaryObject); } }
            public override bool IsReadOnly { get { return false; } }
            public override Type PropertyType { get { return typeof(object); } }
            public override object GetValue(object component) {
                var target = component as ExpandoDictionaryObject;
                if(target == null) return null;
                return target[Name];
            }
            public override void SetValue(object component, object value) {
                var target = component as ExpandoDictionaryObject;
                if(target != null) target[Name] = value;
            }
            public override bool CanResetValue(object component) { return false; }
            public override void ResetValue(object component) { }
            /// <summary>
            /// Reports nothing to serialize and offers no reset for any dynamic property.
            /// </summary>
            public override bool ShouldSerializeValue(object component) { return false; }
        }
        internal class CustomFieldsTracker {
            private readonly HashSet<string> changesCore;
            private readonly ExpandoDictionaryObject owner;
            public IEnumerable<string> Changes { get { return changesCore; } }
            public bool IsActive { get; private set; }
            public CustomFieldsTracker(ExpandoDictionaryObject owner) {
                this.owner = owner;
                this.changesCore = new HashSet<string>();
            }
            /// <summary>
            /// Start and Stop must alternate: a second Start, or a Stop without a Start, throws
            /// InvalidOperationException.
            /// </summary>
            public void Start() {
                if(IsActive)
                    throw new InvalidOperationException();
                IsActive = true;
                owner.PropertyChanged += OnPropertyChanged;
            }
            public void Stop() {
                if(!IsActive)
                    throw new InvalidOperationException();
                IsActive = false;
                owner.PropertyChanged -= OnPropertyChanged;
                // Changes is a live view of this set, so read it before Stop clears it.
                changesCore.Clear();
            }
            void OnPropertyChanged(object sender, PropertyChangedEventArgs e) {
                // The HashSet drops repeats. Because RaisePropertyChanged raises two names,
                // setting A records both "A" and "Item[]".
                changesCore.Add(e.PropertyName);
            }
        }
    }
}
