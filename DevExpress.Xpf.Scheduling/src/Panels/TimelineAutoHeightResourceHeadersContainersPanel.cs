namespace DevExpress.Xpf.Scheduling.Panels {
	/// <summary>
	/// The resource headers beside the rows of a timeline whose rows take the height of their content; it lays the
	/// headers out as the resource header panel does.
	/// </summary>
	public class TimelineAutoHeightResourceHeadersContainersPanel : ResourceHeadersContainerPanel {
	}
}
