/*
 * Markup extension that looks up StringId in the active scheduler localizer. The obsolete subclass
 * only keeps an older name usable.
 */
using System;
using System.ComponentModel;
using System.Text;
using DevExpress.Utils.Localization;
namespace DevExpress.Xpf.Scheduling.Common {
	public class SchedulerLocalizerExtension : SchedulerLocalizerExtensionBase {
		static SchedulerLocalizerExtension() {
			// The result is discarded; the call only touches SchedulerLocalizer once, the first
			// time this type is used.
			SchedulerLocalizer.GetString(SchedulerStringId.ButtonCaption_Cancel);
		}
		public SchedulerLocalizerExtension() { }
		public SchedulerStringId StringId { get; set; }
		protected override string GetString() {
			return XtraLocalizer<SchedulerStringId>.Active.GetLocalizedString(StringId);
		}
	}
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Obsolete("Use SchedulerLocalizerExtension.")]
	public class SchedulerCoreLocalizerExtension : SchedulerLocalizerExtension {
		public SchedulerCoreLocalizerExtension() { }
	}
}
