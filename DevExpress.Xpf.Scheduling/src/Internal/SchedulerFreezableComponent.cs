/*
 * Base classes give scheduler components one owner at a time: a freezable component, a freezable
 * collection of them, a framework content element, and an observable collection of those elements.
 * Attach stores the owner and then calls OnAttached; Detach calls OnDetaching and then clears the
 * owner. The collections pass attach and detach on to their items, both when the collection itself
 * is attached and when items are added, removed or cleared while it is attached. The freezable
 * types never freeze, and their clones come back with no owner, which the helper's
 * clone-on-conflict path relies on. The framework component is also an owner that registers
 * attached components as logical children once it is initialized.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using DevExpress.Mvvm.Native;
namespace DevExpress.Xpf.Scheduling.Internal {
	public abstract class SchedulerFreezableComponent : Freezable, ISchedulerComponent, INotifyDependencyPropertyChanged {
		protected bool IsAttached {
			get { return Owner != null; }
		}
		protected ISchedulerComponentOwner Owner { get; private set; }
		/// <summary>
		/// A null owner throws; an existing owner is overwritten, not detached.
		/// </summary>
		void ISchedulerComponent.Attach(ISchedulerComponentOwner owner) {
			if(owner == null)
				throw new InvalidOperationException();
			Owner = owner;
			OnAttached();
		}
		void ISchedulerComponent.Detach() {
			// OnDetaching runs while Owner is still set, so overrides can still reach the owner
			// they are leaving.
			OnDetaching();
			Owner = null;
		}
		protected virtual void OnAttached() {
		}
		protected virtual void OnDetaching() {
		}
		/// <summary>
		/// Returning false makes CanFreeze false, so the component is never frozen and stays
		/// editable after it is attached.
		/// </summary>
		protected sealed override bool FreezeCore(bool isChecking) {
			return false;
		}
		protected sealed override void CloneCore(Freezable sourceFreezable) {
			// The clone starts with no owner, which lets the helper hand a clone to a new owner
			// when the source is attached elsewhere.
			base.CloneCore(sourceFreezable);
			Owner = null;
		}
		protected sealed override Freezable CreateInstanceCore() {
			// Using the runtime type makes Clone produce the derived class, so each derived class
			// needs a public parameterless constructor.
			return (Freezable)Activator.CreateInstance(GetType());
		}
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			// Every dependency property change is raised again as DependencyPropertyChanged after
			// the base handling.
			base.OnPropertyChanged(e);
			if(DependencyPropertyChanged != null)
				DependencyPropertyChanged(this, e);
		}
		public event DependencyPropertyChangedEventHandler DependencyPropertyChanged;
		bool ISchedulerComponent.IsAttached {
			get { return IsAttached; }
		}
		ISchedulerComponentOwner ISchedulerComponent.Owner {
			get { return Owner; }
		}
	}
	public abstract class SchedulerFreezableComponentCollection<T> : FreezableCollection<T>, ISchedulerComponent where T : SchedulerFreezableComponent {
		/// <summary>
		/// Listening to its own CollectionChanged lets adds, removes and replaces pass attachment
		/// on to items.
		/// </summary>
		protected SchedulerFreezableComponentCollection() {
			((System.Collections.Specialized.INotifyCollectionChanged)this).CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnCollectionChanged);
		}
		protected bool IsAttached {
			get { return Owner != null; }
		}
		protected ISchedulerComponentOwner Owner { get; private set; }
		protected virtual void OnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
			// Nothing happens while the collection is unattached; its items are attached together
			// later by Attach. Old items are detached before new ones are attached, so a replace
			// frees the outgoing item first.
			if(Owner != null && e.OldItems != null)
				foreach(ISchedulerComponent item in e.OldItems)
					item.Detach();
			if(Owner != null && e.NewItems != null)
				foreach(ISchedulerComponent item in e.NewItems)
					item.Attach(Owner);
		}
		void ISchedulerComponent.Attach(ISchedulerComponentOwner owner) {
			if(owner == null)
				throw new InvalidOperationException();
			Owner = owner;
			OnAttached();
			// OnAttached runs before the items are attached, and Detach reverses this order: items
			// first, then OnDetaching.
			foreach(ISchedulerComponent item in this)
				item.Attach(Owner);
		}
		void ISchedulerComponent.Detach() {
			foreach(ISchedulerComponent item in this)
				item.Detach();
			OnDetaching();
			Owner = null;
		}
		protected virtual void OnAttached() {
		}
		protected virtual void OnDetaching() {
		}
		/// <summary>
		/// Clear reports no old items, so they are detached here while still in the collection.
		/// </summary>
		public new void Clear() {
			// This method hides the base Clear rather than overriding it, so the detaching happens
			// only when Clear is called through this type.
			if(Owner != null)
				foreach(ISchedulerComponent item in this)
					item.Detach();
			base.Clear();
		}
		protected sealed override bool FreezeCore(bool isChecking) {
			return false;
		}
		protected sealed override void CloneCore(Freezable sourceFreezable) {
			base.CloneCore(sourceFreezable);
			Owner = null;
		}
		protected sealed override Freezable CreateInstanceCore() {
			return (Freezable)Activator.CreateInstance(GetType());
		}
		bool ISchedulerComponent.IsAttached {
			get { return Owner != null; }
		}
		ISchedulerComponentOwner ISchedulerComponent.Owner {
			get { return Owner; }
		}
	}
	/// <summary>
	/// Acts both as a component attached to an owner and as an owner that keeps the components
	/// attached to it as logical children.
	/// </summary>
	public abstract class SchedulerFrameworkComponent : DevExpress.Xpf.Core.DXFrameworkContentElement, ISchedulerComponent, ISchedulerComponentOwner, INotifyDependencyPropertyChanged {
		#region INotifyDependencyPropertyChanged
		public event DependencyPropertyChangedEventHandler DependencyPropertyChanged;
		#endregion
		#region ISchedulerComponent
		protected bool IsAttached {
			get { return Owner != null; }
		}
		protected ISchedulerComponentOwner Owner { get; private set; }
		bool ISchedulerComponent.IsAttached { get { return IsAttached; } }
		ISchedulerComponentOwner ISchedulerComponent.Owner { get { return Owner; } }
		void ISchedulerComponent.Attach(ISchedulerComponentOwner owner) {
			if(owner == null)
				throw new InvalidOperationException();
			Owner = owner;
			OnAttached();
			// The logical child is added only once the owner is initialized; until then, a
			// one-shot Initialized handler waits to add it.
			if(Owner.IsInitialized)
				Owner.AddLogicalChild(this);
			else
				Owner.Initialized += OnOwnerInitializer;
		}
		void ISchedulerComponent.Detach() {
			OnDetaching();
			// Unsubscribing covers an owner that is detached before it ever initialized.
			Owner.Initialized -= OnOwnerInitializer;
			Owner.RemoveLogicalChild(this);
			Owner = null;
		}
		protected virtual void OnAttached() {
		}
		protected virtual void OnDetaching() {
		}
		#endregion
		#region ISchedulerComponentOwner
		/// <summary>
		/// Tracks children added through AddLogicalChildCore so that LogicalChildren enumerates
		/// them together with the base element's own children.
		/// </summary>
		readonly List<DependencyObject> logicalChildren = new List<DependencyObject>();
		protected override IEnumerator LogicalChildren { get { return new Core.Native.MergedEnumerator(new IEnumerator[] { base.LogicalChildren, logicalChildren.GetEnumerator() }); } }
		protected void AddLogicalChildCore(DependencyObject child) {
			logicalChildren.Add(child);
			base.AddLogicalChild(child);
		}
		protected void RemoveLogicalChildCore(DependencyObject child) {
			logicalChildren.Remove(child);
			base.RemoveLogicalChild(child);
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected new void AddLogicalChild(object child) {
			throw new InvalidOperationException("Use the AddLogicalChildCore method instead.");
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected new void RemoveLogicalChild(object child) {
			throw new InvalidOperationException("Use the RemoveLogicalChildCore method instead.");
		}
		protected SchedulerFrameworkComponent() {
		}
		void ISchedulerComponentOwner.AddLogicalChild(DependencyObject child) {
			AddLogicalChildCore(child);
		}
		void ISchedulerComponentOwner.RemoveLogicalChild(DependencyObject child) {
			RemoveLogicalChildCore(child);
		}
		bool ISchedulerComponentOwner.IsInitialized {
			get { return IsInitialized; }
		}
		event EventHandler ISchedulerComponentOwner.Initialized {
			add { Initialized += value; }
			remove { Initialized -= value; }
		}
		void OnOwnerInitializer(object sender, EventArgs e) {
			// The handler removes itself first, so the child is added only once.
			Owner.Initialized -= OnOwnerInitializer;
			Owner.AddLogicalChild(this);
		}
		#endregion
		#region INotifyDependencyPropertyChanged
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);
			if(DependencyPropertyChanged != null)
				DependencyPropertyChanged(this, e);
		}
		#endregion
	}
	public abstract class SchedulerFrameworkComponentCollection<T> : DevExpress.Mvvm.Native.DXObservableCollection<T>, ISchedulerComponent where T : SchedulerFrameworkComponent {
		protected SchedulerFrameworkComponentCollection() {
			((System.Collections.Specialized.INotifyCollectionChanged)this).CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnCollectionChanged);
			BeforeClear += OnBeforeClear;
		}
		protected bool IsAttached {
			get { return Owner != null; }
		}
		protected ISchedulerComponentOwner Owner { get; private set; }
		/// <summary>
		/// Clear reports no old items, so they are detached here while still in the collection.
		/// </summary>
		void OnBeforeClear(object sender, EventArgs e) {
			if(Owner != null)
				foreach(ISchedulerComponent item in this)
					item.Detach();
		}
		protected virtual void OnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
			// The same rules apply as in the freezable collection: nothing happens while
			// unattached, and old items are detached before new ones are attached.
			if(Owner != null && e.OldItems != null)
				foreach(ISchedulerComponent item in e.OldItems)
					item.Detach();
			if(Owner != null && e.NewItems != null)
				foreach(ISchedulerComponent item in e.NewItems)
					item.Attach(Owner);
		}
		void ISchedulerComponent.Attach(ISchedulerComponentOwner owner) {
			if(owner == null)
				throw new InvalidOperationException();
			Owner = owner;
			OnAttached();
			foreach(ISchedulerComponent item in this)
				item.Attach(Owner);
		}
		void ISchedulerComponent.Detach() {
			foreach(ISchedulerComponent item in this)
				item.Detach();
			OnDetaching();
			Owner = null;
		}
		protected virtual void OnAttached() {
		}
		protected virtual void OnDetaching() {
		}
		bool ISchedulerComponent.IsAttached {
			get { return Owner != null; }
		}
		ISchedulerComponentOwner ISchedulerComponent.Owner {
			get { return Owner; }
		}
	}
}
