/*
 * Names theme keys for brushes, brush providers, label and resource colors.
 */
namespace DevExpress.Xpf.Scheduling.Themes {
	public enum SchedulerThemeKeys {
		BrushSet,
		BrushProvider,
		BrushProvider_Classic,
		LabelColors,
		LabelColors_Classic,
		ResourceColors,
		ResourceColors_Classic,
		ResourceBrushSchemas
	}
}
