/*
 * Defines two read-only event argument types: one carries the direction in which a boundary is
 * reported as extended, from which IsForward is derived, and one carries a zoom gesture's scale.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.LayoutControl; 
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.Xpf.Scheduling.Themes;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native; 
using DevExpress.Data;

namespace DevExpress.Xpf.Scheduling.Visual {
#pragma warning disable 1591
	public class ReportExtendBoundaryEventArgs : EventArgs {
		public ReportExtendBoundaryEventArgs(Direction direction) {
			this.Direction = direction;
		}
		/// <summary>
		/// Only Down and Right are forward; Up, Left and any other value count as backward.
		/// </summary>
		public bool IsForward { get { return Direction == Direction.Down || Direction == Direction.Right; } }
		/// <summary>
		/// The private setter means Direction is set only in the constructor, so IsForward stays
		/// fixed for the life of these arguments.
		/// </summary>
		public Direction Direction { get; private set; }
	}
	public class ZoomGestureEventArgs : EventArgs {
		public ZoomGestureEventArgs(double scale) {
			// The scale is stored as passed, with no range check, so zero or negative values reach
			// handlers unchanged.
			Scale = scale;
		}
		public double Scale { get; private set; }
	}
#pragma warning restore
}
