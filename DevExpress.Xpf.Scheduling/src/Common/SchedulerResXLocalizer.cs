/*
 * Localizer that reads scheduler strings from the LocalizationRes resources embedded in this
 * assembly, with a SchedulerLocalizer instance handed to the base class.
 */
using DevExpress.Utils.Localization;
using System.Resources;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
namespace DevExpress.Xpf.Scheduling.Common {
	public class SchedulerResXLocalizer : DXResXLocalizer<SchedulerStringId> {
		public SchedulerResXLocalizer()
			: base(new SchedulerLocalizer()) {
		}
		protected override System.Resources.ResourceManager CreateResourceManagerCore() {
			return new System.Resources.ResourceManager("DevExpress.Xpf.Scheduling.LocalizationRes", typeof(SchedulerResXLocalizer).Assembly);
		}
	}
}
