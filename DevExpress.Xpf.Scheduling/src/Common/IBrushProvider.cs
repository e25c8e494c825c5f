/*
 * Supplies every brush the scheduler paints with. It covers headers and today's header, navigation
 * buttons in normal, hover, pressed and disabled states, light and dark cells with their borders,
 * cell selection, today highlight and cell text. Each getter takes the resource being drawn and
 * the dependency object that hosts the element, so an implementation can return different brushes
 * per resource and per container. GetLabelBrush also receives the appointment and its label.
 */
using System.Windows.Media;
using System.Windows;
namespace DevExpress.Xpf.Scheduling.Common {
	public interface IBrushProvider {
		Brush GetHeaderForeground(ResourceItem resource, DependencyObject container);
		Brush GetHeaderBackground(ResourceItem resource, DependencyObject container);
		Brush GetHeaderBorderBrush(ResourceItem resource, DependencyObject container);
		Brush GetHeaderTodayForeground(ResourceItem resource, DependencyObject container);
		Brush GetHeaderTodayBackground(ResourceItem resource, DependencyObject container);
		Brush GetHeaderTodayBorderBrush(ResourceItem resource, DependencyObject container);
		Brush GetNavigationButtonNormalForeground(ResourceItem resource, DependencyObject container);
		Brush GetNavigationButtonNormalBackground(ResourceItem resource, DependencyObject container);
		Brush GetNavigationButtonNormalBorderBrush(ResourceItem resource, DependencyObject container);
		Brush GetNavigationButtonHoverForeground(ResourceItem resource, DependencyObject container);
		Brush GetNavigationButtonHoverBackground(ResourceItem resource, DependencyObject container);
		Brush GetNavigationButtonHoverBorderBrush(ResourceItem resource, DependencyObject container);
		Brush GetNavigationButtonPressedForeground(ResourceItem resource, DependencyObject container);
		Brush GetNavigationButtonPressedBackground(ResourceItem resource, DependencyObject container);
		Brush GetNavigationButtonPressedBorderBrush(ResourceItem resource, DependencyObject container);
		Brush GetNavigationButtonDisabledBackground(ResourceItem resource, DependencyObject container);
		Brush GetNavigationButtonDisabledBorderBrush(ResourceItem resource, DependencyObject container);
		/// <summary>
		/// Light and dark cells each have a background and two border brushes, one light and one
		/// dark, giving six cell getters in all.
		/// </summary>
		Brush GetLightCellBackground(ResourceItem resource, DependencyObject container);
		Brush GetLightCellLightBorderBrush(ResourceItem resource, DependencyObject container);
		Brush GetLightCellDarkBorderBrush(ResourceItem resource, DependencyObject container);
		Brush GetDarkCellBackground(ResourceItem resource, DependencyObject container);
		Brush GetDarkCellLightBorderBrush(ResourceItem resource, DependencyObject container);
		Brush GetDarkCellDarkBorderBrush(ResourceItem resource, DependencyObject container);
		Brush GetCellSelectionBrush(ResourceItem resource, DependencyObject container);
		Brush GetCellTodayHighlightBrush(ResourceItem resource, DependencyObject container);
		Brush GetCellForegroundBrush(ResourceItem resource, DependencyObject container);
		/// <summary>
		/// This is the only getter that takes the appointment item and its label item in addition
		/// to the resource and container.
		/// </summary>
		Brush GetLabelBrush(AppointmentItem item, AppointmentLabelItem label, ResourceItem resource, DependencyObject container);
	}
}
