/*
 * Resolves scheduler brushes from a brush provider. A brush id is first turned into a pair of
 * provider values: a default brush and an optional transform. Those are then combined with a
 * caller-supplied brush. GetBrushes picks the pair for an id, and GetBrush takes that pair plus a
 * brush and decides whether to return the default or the transformed brush. Nothing is cached or
 * stored between calls, so every result reflects the provider's properties at the moment of the
 * call.
 */
using System;
using System.Windows.Media;
using DevExpress.Xpf.Scheduling;
#pragma warning disable 1692, 1591
namespace DevExpress.Xpf.Scheduling.Common {
	/// <summary>
	/// Static helper with no fields, so its methods can be called from any thread or context
	/// without setup; all input arrives through parameters.
	/// </summary>
	static class BrushProviderHelper {
		/// <summary>
		/// Each case reads the provider property named Default plus the id name and the one named
		/// Resource plus the id name, e.g. HeaderForeground yields DefaultHeaderForeground and
		/// ResourceHeaderForeground. Both out parameters are assigned on every path that returns,
		/// which keeps definite assignment satisfied. A new BrushId member needs its own case here,
		/// or requests for it fall into the throwing default. The provider is not null-checked, so
		/// a null provider fails on the first property read of any handled id.
		/// </summary>
		public static void GetBrushes(BrushProviderBase provider, BrushProviderBase.BrushId id, out Brush defaultBrush, out IBrushTransform transform) {
			switch (id) {
				case BrushProviderBase.BrushId.HeaderForeground:
					defaultBrush = provider.DefaultHeaderForeground;
					transform = provider.ResourceHeaderForeground;
					break;
				case BrushProviderBase.BrushId.HeaderBackground:
					defaultBrush = provider.DefaultHeaderBackground;
					transform = provider.ResourceHeaderBackground;
					break;
				case BrushProviderBase.BrushId.HeaderBorderBrush:
					defaultBrush = provider.DefaultHeaderBorderBrush;
					transform = provider.ResourceHeaderBorderBrush;
					break;
				case BrushProviderBase.BrushId.HeaderTodayForeground:
					defaultBrush = provider.DefaultHeaderTodayForeground;
					transform = provider.ResourceHeaderTodayForeground;
					break;
				case BrushProviderBase.BrushId.HeaderTodayBackground:
					defaultBrush = provider.DefaultHeaderTodayBackground;
					transform = provider.ResourceHeaderTodayBackground;
					break;
				case BrushProviderBase.BrushId.HeaderTodayBorderBrush:
					defaultBrush = provider.DefaultHeaderTodayBorderBrush;
					transform = provider.ResourceHeaderTodayBorderBrush;
					break;
				// Navigation button ids come in state groups (normal, hover, pressed, disabled),
				// each mapped to the provider properties that carry the same state word.
				case BrushProviderBase.BrushId.NavigationButtonNormalForeground:
					defaultBrush = provider.DefaultNavigationButtonNormalForeground;
					transform = provider.ResourceNavigationButtonNormalForeground;
					break;
				case BrushProviderBase.BrushId.NavigationButtonNormalBackground:
					defaultBrush = provider.DefaultNavigationButtonNormalBackground;
					transform = provider.ResourceNavigationButtonNormalBackground;
					break;
				case BrushProviderBase.BrushId.NavigationButtonNormalBorderBrush:
					defaultBrush = provider.DefaultNavigationButtonNormalBorderBrush;
					transform = provider.ResourceNavigationButtonNormalBorderBrush;
					break;
				case BrushProviderBase.BrushId.NavigationButtonHoverForeground:
					defaultBrush = provider.DefaultNavigationButtonHoverForeground;
					transform = provider.ResourceNavigationButtonHoverForeground;
					break;
				case BrushProviderBase.BrushId.NavigationButtonHoverBackground:
					defaultBrush = provider.DefaultNavigationButtonHoverBackground;
					transform = provider.ResourceNavigationButtonHoverBackground;
					break;
				case BrushProviderBase.BrushId.NavigationButtonHoverBorderBrush:
					defaultBrush = provider.DefaultNavigationButtonHoverBorderBrush;
					transform = provider.ResourceNavigationButtonHoverBorderBrush;
					break;
				case BrushProviderBase.BrushId.NavigationButtonPressedForeground:
					defaultBrush = provider.DefaultNavigationButtonPressedForeground;
					transform = provider.ResourceNavigationButtonPressedForeground;
					break;
				case BrushProviderBase.BrushId.NavigationButtonPressedBackground:
					defaultBrush = provider.DefaultNavigationButtonPressedBackground;
					transform = provider.ResourceNavigationButtonPressedBackground;
					break;
				case BrushProviderBase.BrushId.NavigationButtonPressedBorderBrush:
					defaultBrush = provider.DefaultNavigationButtonPressedBorderBrush;
					transform = provider.ResourceNavigationButtonPressedBorderBrush;
					break;
				case BrushProviderBase.BrushId.NavigationButtonDisabledBackground:
					defaultBrush = provider.DefaultNavigationButtonDisabledBackground;
					transform = provider.ResourceNavigationButtonDisabledBackground;
					break;
				case BrushProviderBase.BrushId.NavigationButtonDisabledBorderBrush:
					defaultBrush = provider.DefaultNavigationButtonDisabledBorderBrush;
					transform = provider.ResourceNavigationButtonDisabledBorderBrush;
					break;
				// Light and dark cells each get a background plus two border brushes, one light
				// and one dark, and every id is paired only with its own pair of properties.
				case BrushProviderBase.BrushId.LightCellBackground:
					defaultBrush = provider.DefaultLightCellBackground;
					transform = provider.ResourceLightCellBackground;
					break;
				case BrushProviderBase.BrushId.LightCellLightBorderBrush:
					defaultBrush = provider.DefaultLightCellLightBorderBrush;
					transform = provider.ResourceLightCellLightBorderBrush;
					break;
				case BrushProviderBase.BrushId.LightCellDarkBorderBrush:
					defaultBrush = provider.DefaultLightCellDarkBorderBrush;
					transform = provider.ResourceLightCellDarkBorderBrush;
					break;
				case BrushProviderBase.BrushId.DarkCellBackground:
					defaultBrush = provider.DefaultDarkCellBackground;
					transform = provider.ResourceDarkCellBackground;
					break;
				case BrushProviderBase.BrushId.DarkCellLightBorderBrush:
					defaultBrush = provider.DefaultDarkCellLightBorderBrush;
					transform = provider.ResourceDarkCellLightBorderBrush;
					break;
				case BrushProviderBase.BrushId.DarkCellDarkBorderBrush:
					defaultBrush = provider.DefaultDarkCellDarkBorderBrush;
					transform = provider.ResourceDarkCellDarkBorderBrush;
					break;
				case BrushProviderBase.BrushId.LabelBrush:
					defaultBrush = provider.DefaultLabelBrush;
					transform = provider.ResourceLabelBrush;
					break;
				case BrushProviderBase.BrushId.CellSelectionBrush:
					defaultBrush = provider.DefaultCellSelectionBrush;
					transform = provider.ResourceCellSelectionBrush;
					break;
				case BrushProviderBase.BrushId.CellTodayHighlightBrush:
					defaultBrush = provider.DefaultCellTodayHighlightBrush;
					transform = provider.ResourceCellTodayHighlightBrush;
					break;
				case BrushProviderBase.BrushId.CellForegroundBrush:
					defaultBrush = provider.DefaultCellForegroundBrush;
					transform = provider.ResourceCellForegroundBrush;
					break;
				// Any id value without a case, including an integer cast to BrushId that matches
				// no member, throws here before the provider is read.
				default:
					throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Takes the two values GetBrushes produced plus a base brush. If either the base brush or
		/// the transform is null, nothing can be transformed and defaultBrush is returned
		/// unchanged, even when it is null itself. For example, a provider whose Resource property
		/// for the id is unset yields a null transform, so the default wins even if a brush is
		/// given. Only when both are present is defaultBrush ignored.
		/// </summary>
		public static Brush GetBrush(Brush defaultBrush, IBrushTransform transform, Brush brush) {
			if (brush == null || transform == null)
				return defaultBrush;
			// The result of ColorTransformHelper is returned as is, with no fallback to
			// defaultBrush afterwards.
			return ColorTransformHelper.ExecuteBrushTransform(transform, brush);
		}
	}
}
