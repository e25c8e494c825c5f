// Stand-in for DevExpress.Xpf.Core.Native's double comparison helpers (DevExpress WPF, outside code that no registry
// serves), written from 014's callers; SizeHelperBase picks the axis of an orientation.
using System;

namespace DevExpress.Xpf.Core.Native {
	public static class DoubleExtensions {
		const double Epsilon = 1.53E-06;
		/// <summary>True when the two values differ by less than a small relative tolerance (or are the same infinity).</summary>
		public static bool AreClose(this double value1, double value2) {
			if(value1 == value2) return true;
			double delta = value1 - value2;
			double tolerance = (Math.Abs(value1) + Math.Abs(value2) + 10d) * Epsilon;
			return -tolerance < delta && delta < tolerance;
		}
		public static bool IsZero(this double value) { return Math.Abs(value) < 10d * Epsilon; }
	}
}

namespace DevExpress.Xpf.Core.Native {
	/// <summary>The size helper of one axis (width for horizontal, height for vertical).</summary>
	public class SizeHelperBase {
		static readonly SizeHelperBase horizontal = new SizeHelperBase(System.Windows.Controls.Orientation.Horizontal);
		static readonly SizeHelperBase vertical = new SizeHelperBase(System.Windows.Controls.Orientation.Vertical);
		SizeHelperBase(System.Windows.Controls.Orientation orientation) { Orientation = orientation; }
		public System.Windows.Controls.Orientation Orientation { get; }
		public static SizeHelperBase GetDefineSizeHelper(System.Windows.Controls.Orientation orientation) {
			return orientation == System.Windows.Controls.Orientation.Horizontal ? horizontal : vertical;
		}
	}
}
