/*
 * Wraps a delegate together with its arguments so that it can be run later and compared with other
 * delegates. The static Store overloads choose a subclass by the number of arguments (none, one or
 * two). Each subclass keeps the delegate in a field, exposes it through ActionDelegate for
 * equality checks, and calls it with its stored arguments in RunActionCore. RunAction times that
 * call with a Stopwatch and returns the elapsed milliseconds.
 */
using System;
using System.Diagnostics;

namespace DevExpress.Xpf.Scheduling.Internal {
	internal abstract class ActionStorage {
		public static ActionStorage Store(Action action) {
			return new VoidActionStorage(action);
		}
		public static ActionStorage Store<T>(Action<T> action, T arg) {
			return new Arg1ActionStorage<T>(action, arg);
		}
		public static ActionStorage Store<T1, T2>(Action<T1, T2> action, T1 arg1, T2 arg2) {
			return new Arg2ActionStorage<T1, T2>(action, arg1, arg2);
		}
		protected abstract Delegate ActionDelegate { get; }
		/// <summary>
		/// Uses delegate equality, so two storages of the same method on the same target match even
		/// when their stored arguments differ.
		/// </summary>
		public virtual bool ActionEquals(Delegate action) {
			return ActionDelegate.Equals(action);
		}
		public virtual bool ActionEquals(ActionStorage storage) {
			return ActionDelegate.Equals(storage.ActionDelegate);
		}
		public double RunAction() {
			var timer = new Stopwatch();
			timer.Start();
			RunActionCore();
			timer.Stop();
			return timer.Elapsed.TotalMilliseconds;
		}
		protected abstract void RunActionCore();
	}

	internal class VoidActionStorage : ActionStorage {
		private Action action;
		public VoidActionStorage(Action action) {
			this.action = action;
		}
		protected override Delegate ActionDelegate {
			get { return action; }
		}
		protected override void RunActionCore() {
			action();
		}
	}

	internal class Arg1ActionStorage<T> : ActionStorage {
		private Action<T> action;
		public Arg1ActionStorage(Action<T> action, T arg) {
			this.action = action;
			this.Arg = arg;
		}
		/// <summary>
		/// Settable after construction, and RunActionCore reads it only when the action runs, so a
		/// value assigned later replaces the one passed to Store.
		/// </summary>
		public T Arg { get; set; }
		protected override Delegate ActionDelegate {
			get { return action; }
		}
		protected override void RunActionCore() {
			action(Arg);
		}
	}
	internal class Arg2ActionStorage<T1, T2> : ActionStorage {
		private Action<T1, T2> action;
		public Arg2ActionStorage(Action<T1, T2> action, T1 arg1, T2 arg2) {
			this.action = action;
			this.Arg1 = arg1; this.Arg2 = arg2;
		}
		public T1 Arg1 { get; set; }
		public T2 Arg2 { get; set; }
		protected override Delegate ActionDelegate {
			get { return action; }
		}
		protected override void RunActionCore() {
			action(Arg1, Arg2);
		}
	}
}
