// Stand-in for DevExpress.Xpf.Core.Native's double comparison helpers (DevExpress WPF, outside code that no registry
// serves), written from 014's callers.
using System;

namespace DevExpress.Xpf.Core.Native {
	public static class DoubleExtensions {
		const double Epsilon = 1.53E-06;
		/// <summary>True when the two values differ by less than a small relative tolerance (or are the same infinity).</summary>
		public static bool AreClose(double value1, double value2) {
			if(value1 == value2) return true;
			double delta = value1 - value2;
			double tolerance = (Math.Abs(value1) + Math.Abs(value2) + 10d) * Epsilon;
			return -tolerance < delta && delta < tolerance;
		}
		public static bool IsZero(double value) { return Math.Abs(value) < 10d * Epsilon; }
	}
}
