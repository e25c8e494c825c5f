/*
 * Lets a view model be told to invalidate its more buttons.
 */
using DevExpress.Xpf.Scheduling.VisualData;
using System.Windows;

namespace DevExpress.Xpf.Scheduling.VisualData {
	internal interface IMoreButtonsControlViewModel {
		void InvalidateMoreButtons();
	}
}
