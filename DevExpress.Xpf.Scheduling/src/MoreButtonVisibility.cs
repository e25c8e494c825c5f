/*
 * Three visibility choices for the more button: Auto, Always and Never.
 */
namespace DevExpress.Xpf.Scheduling {
    public enum MoreButtonVisibility {
        Auto,
        Always,
        Never
    }
}
