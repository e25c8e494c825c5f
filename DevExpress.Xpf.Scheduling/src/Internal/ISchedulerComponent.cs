/*
 * A component attaches to an owner that reports whether it is initialized, raises Initialized, and
 * adds or removes logical children; Detach ends that link.
 */
using System;
using System.Windows;
namespace DevExpress.Xpf.Scheduling.Internal {
	public interface ISchedulerComponentOwner {
		bool IsInitialized { get; }
		event EventHandler Initialized;
		void AddLogicalChild(DependencyObject child);
		void RemoveLogicalChild(DependencyObject child);
	}
	public interface ISchedulerComponent {
		ISchedulerComponentOwner Owner { get; }
		bool IsAttached { get;}
		void Attach(ISchedulerComponentOwner scheduler);
		void Detach();
	}
}
