/*
 * Two command bar choices: Empty, which shows none, or Ribbon.
 */
namespace DevExpress.Xpf.Scheduling {
	public enum CommandBarStyle {
		Empty,
		Ribbon
	}
}
