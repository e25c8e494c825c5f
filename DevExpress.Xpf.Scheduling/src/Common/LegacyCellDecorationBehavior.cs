/*
 * Sets the attached element's Panel z-index once, on attach: LegacyZIndex when the legacy
 * scheduler cell decoration setting is on, NormalZIndex otherwise.
 */
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Core;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduling.Common {
	public class LegacyCellDecorationBehavior : Behavior<UIElement> {
		public int NormalZIndex { get; set; }
		public int LegacyZIndex { get; set; }
		protected override void OnAttached() {
			base.OnAttached();
			Panel.SetZIndex(AssociatedObject, CompatibilitySettings.UseLegacySchedulerCellDecoration ? LegacyZIndex : NormalZIndex);
		}
	}
}
