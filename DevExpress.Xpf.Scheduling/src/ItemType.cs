/*
 * Five scheduler item kinds: appointments, resources, labels, statuses and time regions.
 */
namespace DevExpress.Xpf.Scheduling {
	public enum ItemType {
		AppointmentItem,
		ResourceItem,
		LabelItem,
		StatusItem,
		TimeRegionItem
	}
}
