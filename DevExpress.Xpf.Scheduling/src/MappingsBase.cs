/*
 * Base for a scheduler's data mapping sets: subclasses list their standard mappings, and the
 * custom field mappings form the XAML content. Freeze(scheduler) first gives every non-null
 * standard and custom mapping a converter wrapper tied to that scheduler, then calls Freeze.
 * FreezeCore freezes each non-null mapping and the custom collection.
 * SchedulerMappingConverterParameter pairs a scheduler with a converter parameter as read-only
 * values.
 */
namespace DevExpress.Xpf.Scheduling {
	using System.ComponentModel;
	using System.Windows.Markup;
	using DevExpress.Mvvm.Native;
	using DevExpress.XtraScheduler;
	using DevExpress.XtraScheduler.Internal;
	using System.Windows;
	using DevExpress.Xpf.Scheduling.Internal;
	using System.Collections.Generic;
	#region MappingsBase
	[ContentProperty("CustomFieldMappings")]
	[DefaultProperty("CustomFieldMappings")]
	public abstract class MappingsBase : FreezableBase {
		[Category("Data")]
		public FreezableCollectionBase<CustomFieldMapping> CustomFieldMappings { get; private set; }
		protected abstract IEnumerable<Mapping> Mappings { get; }
		internal abstract bool CheckRequiredMappings();
		protected MappingsBase() {
			CustomFieldMappings = new FreezableCollectionBase<CustomFieldMapping>();
		}
		internal void Freeze(SchedulerControl scheduler) {
			foreach (var mapping in Mappings)
				mapping.Do(x => x.ActualConverter = SchedulerMappingConverterWrapper.Create(x, scheduler));
			foreach (CustomFieldMapping customFieldMapping in CustomFieldMappings)
				customFieldMapping.Mapping.Do(x => x.ActualConverter = SchedulerMappingConverterWrapper.Create(x, scheduler));
			Freeze();
		}
		protected override void FreezeCore() {
			foreach (var mapping in Mappings)
				mapping.Do(x => {
					mapping.Freeze();
				});
			CustomFieldMappings.Do(x => x.Freeze());
		}
	}
	#endregion
	#region SchedulerMappingConverterParameter
	public class SchedulerMappingConverterParameter {
		readonly SchedulerControl scheduler;
		readonly object parameter;
		public static SchedulerMappingConverterParameter Create(SchedulerControl scheduler, object parameter) {
			return new SchedulerMappingConverterParameter(scheduler, parameter);
		}
		SchedulerMappingConverterParameter(SchedulerControl scheduler, object parameter) {
			this.scheduler = scheduler;
			this.parameter = parameter;
		}
		public SchedulerControl Scheduler { get { return scheduler; } }
		public object Parameter { get { return parameter; } }
	}
	#endregion
}
