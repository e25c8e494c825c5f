/*
 * Names style keys for scheduler buttons: more-button up and down, backward and forward
 * navigation, resource navigator steps and plus/minus, and date navigation back and next.
 */
namespace DevExpress.Xpf.Scheduling.Themes {
	public enum SchedulerButtonThemeKeys {
		MoreButton_UpStyle,
		MoreButton_DownStyle,
		NavigationButton_BackwardStyle,
		NavigationButton_ForwardStyle,
		ResourceNavigatorButton_FirstStyle,
		ResourceNavigatorButton_PrevPageStyle,
		ResourceNavigatorButton_PrevItemStyle,
		ResourceNavigatorButton_NextItemStyle,
		ResourceNavigatorButton_NextPageStyle,
		ResourceNavigatorButton_LastStyle,
		ResourceNavigatorButton_PlusStyle,
		ResourceNavigatorButton_MinusStyle,
		DateNavigationPanelButton_BackStyle,
		DateNavigationPanelButton_NextStyle
	}
}
