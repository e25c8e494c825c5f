using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Commands;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Core.Serialization;
using DevExpress.Xpf.Core.WPFCompatibility;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.LayoutControl; 
using DevExpress.Xpf.Scheduling.Native;
using DevExpress.Xpf.Scheduling.Visual.Printing;
using DevExpress.Xpf.Scheduling.VisualData;
using DevExpress.Xpf.Scheduling.Themes;
using DevExpress.Xpf.Ribbon;
using DevExpress.XtraPrinting;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Native; 
using DevExpress.Data.Svg;
using DevExpress.Xpf.Printing;
using DevExpress.XtraScheduler.Parameters;
using DevExpress.Xpf.Core.Automation.Implementations;
using DevExpress.Data;
using DevExpress.Xpf.Scheduling.Automation.Peers;
using DevExpress.Xpf.Scheduling.Native.Localization;
using DevExpress.Xpf.Core.Automation.Peers;
using DevExpress.Xpf.Scheduling.Adornment;
using DevExpress.Data.Async;
using DevExpress.Scheduler;

namespace DevExpress.Xpf.Scheduling.Visual {
#pragma warning disable 1591
	public class ReportExtendBoundaryEventArgs : EventArgs {
		public ReportExtendBoundaryEventArgs(Direction direction) {
			this.Direction = direction;
		}
		/// <summary>
		/// Only Up and Right are forward; Down, Left and any other value count as backward.
		/// </summary>
		public bool IsForward { get { return Direction == Direction.Up || Direction == Direction.Right; } }
		public Direction Direction { get; private set; }
	}
	public class ZoomGestureEventArgs : EventArgs {
		public ZoomGestureEventArgs(double scale) {
			Scale = scale;
		}
		public double Scale { get; private set; }
	}
#pragma warning restore
}
