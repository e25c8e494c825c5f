// Stand-in for DevExpress.Mvvm.Native's null-propagating helpers (DevExpress WPF, outside code that no registry
// serves), written from 014's callers.
using System;

namespace DevExpress.Mvvm.Native {
	public static class MayBe {
		public static TR With<TI, TR>(this TI input, Func<TI, TR> evaluator) where TI : class where TR : class {
			return input == null ? null : evaluator(input);
		}
		public static TR Return<TI, TR>(this TI input, Func<TI, TR> evaluator, Func<TR> fallback) where TI : class {
			return input == null ? fallback() : evaluator(input);
		}
		public static T As<T>(this object input) where T : class { return input as T; }
		public static TI Do<TI>(this TI input, Action<TI> action) where TI : class {
			if(input != null) action(input);
			return input;
		}
	}
}
