/*
 * Base scheduler control that records its own logical children alongside those of Control and
 * reports every dependency property change through an event. Child components reach it through
 * ISchedulerComponentOwner, whose explicit members forward to AddLogicalChildCore and
 * RemoveLogicalChildCore and expose IsInitialized and the Initialized event. The object-typed
 * AddLogicalChild and RemoveLogicalChild throw, so a child cannot be added through them without
 * also being recorded in the private list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Scheduling.Internal;

namespace DevExpress.Xpf.Scheduling {
	public class SchedulerControlBase : Control, ISchedulerComponentOwner, INotifyDependencyPropertyChanged {
		/// <summary>
		/// Holds the children added through AddLogicalChildCore so LogicalChildren can list them.
		/// </summary>
		List<DependencyObject> logicalChildren = new List<DependencyObject>();
		protected SchedulerControlBase() {
		}
		public event DependencyPropertyChangedEventHandler DependencyPropertyChanged;
		protected override IEnumerator LogicalChildren {
			// Passes both the base logical children and this list's enumerator to
			// MergedEnumerator.
			get { return new MergedEnumerator(base.LogicalChildren, logicalChildren.GetEnumerator()); }
		}
		protected void AddLogicalChildCore(DependencyObject child) {
			logicalChildren.Add(child);
			// The child is recorded in the list and then parented through the base method;
			// RemoveLogicalChildCore undoes both steps.
			base.AddLogicalChild(child);
		}
		protected void RemoveLogicalChildCore(DependencyObject child) {
			logicalChildren.Remove(child);
			base.RemoveLogicalChild(child);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void AddLogicalChild(object child) {
			// Throws on every call so children go through AddLogicalChildCore, which also records
			// them in the list.
			throw new InvalidOperationException("Use the AddLogicalChildCore method instead.");
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected new void RemoveLogicalChild(object child) {
			throw new InvalidOperationException("Use the RemoveLogicalChildCore method instead.");
		}
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);
			// Raised after the base handling, for each property change on this control.
			if (DependencyPropertyChanged != null)
				DependencyPropertyChanged(this, e);
		}
		void ISchedulerComponentOwner.AddLogicalChild(DependencyObject child) {
			AddLogicalChildCore(child);
		}
		void ISchedulerComponentOwner.RemoveLogicalChild(DependencyObject child) {
			RemoveLogicalChildCore(child);
		}
		bool ISchedulerComponentOwner.IsInitialized { get { return IsInitialized; } }
		event EventHandler ISchedulerComponentOwner.Initialized {
			add { Initialized += value; }
			remove { Initialized -= value; }
		}
	}
}
