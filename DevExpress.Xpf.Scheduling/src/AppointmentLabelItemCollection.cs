/*
 * Keeps the scheduler's appointment label items in sync with the scheduler control and reports
 * changes to it. After the scheduler initializes, an unbound and empty collection is filled with
 * default labels whose captions are localized. Each item added gets its color computed and a
 * property-change subscription, and removed items lose that subscription. Both kinds of change are
 * forwarded to the scheduler as label-item events. Changes to the scheduler's label color or brush
 * set properties recompute the color of the items.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using DevExpress.Xpf.Scheduling.Common;
using DevExpress.Xpf.Scheduling.Internal;
using System.Windows;
namespace DevExpress.Xpf.Scheduling {
    public class AppointmentLabelItemCollection : SchedulerBoundCollectionBase<AppointmentLabelItem> {
        public AppointmentLabelItemCollection(SchedulerControl scheduler)
            : base(scheduler) {
            scheduler.Initialized += OnInitialized;
            scheduler.DependencyPropertyChanged += OnSchedulerDependencyPropertyChanged;
        }
        void OnInitialized(object sender, EventArgs e) {
            // Defaults are added only when no binding is in use and no items were added before
            // initialization, so labels already present are not mixed with defaults.
            if (IsBound || Count != 0) return; 
            var defaultItems = DefaultItemsGenerator.CreateLabels();
            foreach (var obj in defaultItems) {
                this.Add(new AppointmentLabelItem { Id = obj.Id, Caption = SchedulerLocalizer.GetString(obj.Caption), BrushName = obj.BrushName });
            }    
        }
        void OnSchedulerDependencyPropertyChanged(object sender, DependencyPropertyChangedEventArgs e) {
            if (e.Property == SchedulerControl.LabelColorsProperty ||
                  e.Property == SchedulerControl.DefaultLabelColorsProperty ||
                  e.Property == SchedulerControl.DefaultBrushSetProperty ||
                  e.Property == SchedulerControl.BrushSetProperty) {
                ForEach(x => ItemCollectionColorHelper.UpdateLabelColor(Scheduler, x), false);
            }
        }
        /// <summary>
        /// A data source's CreateSourceObject handler may supply the new source object; with no
        /// data source, or when the handler leaves Instance null, the base implementation creates
        /// it.
        /// </summary>
        protected override object CreateSourceObjectCore() {
            var dataSource = Scheduler.DataSource;
            if (dataSource == null)
                return base.CreateSourceObjectCore();
            var args = new CreateSourceObjectEventArgs(ItemType.LabelItem);
            dataSource.RaiseCreateSourceObject(args);
            return args.Instance ?? base.CreateSourceObjectCore();
        }
        protected override AppointmentLabelItem CreateItemCore(object sourceObject) {
            AppointmentLabelItem result = new AppointmentLabelItem();
            result.Bind(sourceObject, Mappings);
            return result;
        }
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e) {
            base.OnCollectionChanged(e);
            Scheduler.RaiseItemsCollectionChanged(new ItemsCollectionChangedEventArgs(ItemType.LabelItem, e, this));
            // Detaching removed items stops them from forwarding later property changes to the
            // scheduler.
            if (e.OldItems != null) {
                foreach (AppointmentLabelItem item in e.OldItems)
                    Unsubscribe(item);
            }
            if (e.NewItems != null) {
                int index = e.NewStartingIndex;
                foreach (AppointmentLabelItem item in e.NewItems) {
                    ItemCollectionColorHelper.UpdateLabelColor(Scheduler, item);
                    Subscribe(item);
                    index++;
                }
            }
        }
        void Subscribe(AppointmentLabelItem item) {
            item.PropertyChanged += OnItemPropertyChanged;
        }
        void Unsubscribe(AppointmentLabelItem item) {
            item.PropertyChanged -= OnItemPropertyChanged;
        }
        /// <summary>
        /// Every property change is reported to the scheduler, but only a BrushName change
        /// recomputes the label color.
        /// </summary>
        void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e) {
            var item = (AppointmentLabelItem)sender;
            var propertyName = e.PropertyName;
            Scheduler.RaiseItemPropertyChanged(new ItemPropertyChangedEventArgs(ItemType.LabelItem, (SourceObjectContainer)sender, e.PropertyName));
            if (propertyName == "BrushName")
                ItemCollectionColorHelper.UpdateLabelColor(Scheduler, item);
        }
    }
}
