/*
 * Base for scheduler collections whose items wrap source objects. It makes BoundCollectionBase
 * cache items by id, by index and by source object, with parallel generation off. Ids and source
 * objects are read from each SourceObjectContainer, and its position is kept in the item's own
 * index field. Source and Mappings reach SourceCore only when both are set.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
namespace DevExpress.Xpf.Scheduling.Internal {
	public abstract class SchedulerBoundCollectionBase<T> : BoundCollectionBase<T>
		where T : SourceObjectContainer {
		object source;
		MappingsBase mappings;
		protected SchedulerBoundCollectionBase(SchedulerControl scheduler) {
			Scheduler = scheduler;
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public T GetById(object id) {
			return GetByIdCore(id);
		}
		internal T CreateItem(object sourceObject) {
			return CreateItemCore(sourceObject);
		}
		internal object CreateSourceObject() {
			return CreateSourceObjectCore();
		}
		internal virtual T GetBySourceObject(object sourceObject) {
			return GetBySourceObjectCore(sourceObject);
		}
		protected SchedulerControl Scheduler { get; private set; }
		protected override bool UseIdCache { get { return true; } }
		protected override bool UseIndexCache { get { return true; } }
		protected override bool UseSourceObjectCache { get { return true; } }
		protected override bool UseParallelGeneration { get { return false; } }
		protected override object GetSourceObjectCore(T item) {
			return item.SourceObject;
		}
		protected override object GetIdCore(T item) {
			return item.Id;
		}
		protected override int GetIndexCore(T item) {
			return item.index;
		}
		protected override void SetIndexCore(T item, int value) {
			item.index = value;
		}
		internal object Source {
			get { return source; }
			set {
				if(source == value) return;
				source = value;
				Bind();
			}
		}
		internal MappingsBase Mappings {
			get { return mappings; }
			set {
				if(mappings == value) return;
				mappings = value;
				Bind();
			}
		}
		/// <summary>
		/// SourceCore stays null until both Source and Mappings are non-null. Assigning the same
		/// reference again to either skips this step.
		/// </summary>
		void Bind() {
			if(Source == null || Mappings == null)
				SourceCore = null;
			else
				SourceCore = Source;
		}
	}
}
