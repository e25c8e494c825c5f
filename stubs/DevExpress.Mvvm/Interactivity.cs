// Stand-in for DevExpress.Mvvm.UI.Interactivity (outside code that no registry serves), written from 014's
// callers: behaviors attached to a dependency object and held in its attached behavior collection.
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace DevExpress.Mvvm.UI.Interactivity {
	public abstract class Behavior : DependencyObject {
		protected Behavior(Type type) { AssociatedType = type; }
		protected Type AssociatedType { get; }
		protected DependencyObject AssociatedObjectCore { get; private set; }
		public bool IsAttached { get { return AssociatedObjectCore != null; } }
		public void Attach(DependencyObject obj) {
			if(obj == AssociatedObjectCore) return;
			if(IsAttached) throw new InvalidOperationException("The behavior is already attached.");
			if(!AssociatedType.IsInstanceOfType(obj)) throw new InvalidOperationException("The behavior cannot be attached to " + obj.GetType().Name + ".");
			AssociatedObjectCore = obj;
			OnAttached();
		}
		public void Detach() {
			if(!IsAttached) return;
			OnDetaching();
			AssociatedObjectCore = null;
		}
		protected virtual void OnAttached() { }
		protected virtual void OnDetaching() { }
	}

	public abstract class Behavior<T> : Behavior where T : DependencyObject {
		protected Behavior() : base(typeof(T)) { }
		protected T AssociatedObject { get { return (T)AssociatedObjectCore; } }
	}

	public class BehaviorCollection : ObservableCollection<Behavior> {
		readonly DependencyObject owner;
		internal BehaviorCollection(DependencyObject owner) { this.owner = owner; }
		protected override void InsertItem(int index, Behavior item) {
			base.InsertItem(index, item);
			item.Attach(owner);
		}
		protected override void RemoveItem(int index) {
			this[index].Detach();
			base.RemoveItem(index);
		}
		protected override void ClearItems() {
			foreach(Behavior behavior in this) behavior.Detach();
			base.ClearItems();
		}
	}

	public static class Interaction {
		static readonly DependencyProperty BehaviorsProperty =
			DependencyProperty.RegisterAttached("BehaviorsInternal", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));
		public static BehaviorCollection GetBehaviors(DependencyObject d) {
			BehaviorCollection behaviors = (BehaviorCollection)d.GetValue(BehaviorsProperty);
			if(behaviors == null) {
				behaviors = new BehaviorCollection(d);
				d.SetValue(BehaviorsProperty, behaviors);
			}
			return behaviors;
		}
	}
}
