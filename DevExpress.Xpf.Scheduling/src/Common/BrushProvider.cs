/*
 * Resolves the brushes a scheduler uses for headers, navigation buttons, cells and appointment
 * labels. BrushProvider answers each IBrushProvider request by finding the SchedulerControl that
 * owns the container element and reading its group type and active view type. It then searches its
 * matching overrides (last added first), its own settings and its BasedOn chain for a brush and a
 * transform. The brush and the transform are sought independently, so each can come from a
 * different level. Cell backgrounds and borders can come from the scheduler's resource brush
 * schemas instead. CompositeBrushProvider chains two providers, asking the custom one first and
 * falling back to the base one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling.Common {
	/// <summary>
	/// Brush settings that apply only when the scheduler's current view type and group type meet
	/// the conditions tested by Match. A null condition acts as a wildcard, but only one of the two
	/// may be null.
	/// </summary>
	public class BrushProviderOverride : BrushProviderBase {
		public ViewType? ConditionViewType { get; set; }
		public SchedulerGroupType? ConditionGroupType { get; set; }
		/// <summary>
		/// True when both conditions equal the given values, or when one equals and the other is
		/// null. With both conditions null every test fails, because a null nullable never equals a
		/// value, so such an override never applies. Example: ConditionViewType set and
		/// ConditionGroupType null matches that view under any group type.
		/// </summary>
		internal bool Match(SchedulerGroupType groupType, ViewType viewType) {
			if(ConditionViewType == viewType && ConditionGroupType == groupType)
				return true;
			if(ConditionViewType == viewType && ConditionGroupType == null)
				return true;
			if(ConditionGroupType == groupType && ConditionViewType == null)
				return true;
			return false;
		}
	}
	/// <summary>
	/// Child elements written inside a BrushProvider in XAML are added to Overrides, so overrides
	/// can be declared inline.
	/// </summary>
	[ContentProperty("Overrides")]
	public class BrushProvider : BrushProviderBase, IBrushProvider {
		/// <summary>
		/// Another provider that is consulted after this one's overrides and own settings have been
		/// searched; see GetBrushes.
		/// </summary>
		public static readonly DependencyProperty BasedOnProperty;
		static BrushProvider() {
			DependencyPropertyRegistrator<BrushProvider>.New()
				.Register(x => x.BasedOn, out BasedOnProperty, null, (x, oldValue, newValue) => x.OnBasedOnChanged(oldValue, newValue));
		}
		/// <summary>
		/// The list reference is read-only, so callers add and remove items in place. Order
		/// matters: GetBrushes searches from the end, so a later override takes precedence over an
		/// earlier one that also matches.
		/// </summary>
		readonly List<BrushProviderOverride> overrides = new List<BrushProviderOverride>();
		public List<BrushProviderOverride> Overrides {
			get { return overrides; }
		}
		public BrushProvider BasedOn {
			get { return (BrushProvider)GetValue(BasedOnProperty); }
			set { SetValue(BasedOnProperty, value); }
		}
		/// <summary>
		/// Making a provider its own BasedOn is rejected, because GetBrushes would otherwise call
		/// itself on the same instance without end.
		/// </summary>
		void OnBasedOnChanged(BrushProvider oldValue, BrushProvider newValue) {
			if(this == newValue) throw new InvalidOperationException();
		}
		/// <summary>
		/// Fills the brush and the transform for id in precedence order: matching overrides from
		/// last to first, then this provider's own values, then BasedOn recursively. Each out value
		/// is kept from the first level that supplies it, so a brush from one override can combine
		/// with a transform from another. Both stay null when no level supplies them.
		/// </summary>
		void GetBrushes(BrushId id, SchedulerGroupType groupType, ViewType viewType, out Brush defaultBrush, out IBrushTransform transform) {
			defaultBrush = null;
			transform = null;
			for(int i = Overrides.Count - 1; i >= 0; i--) {
				var overridenProvider = Overrides[i];
				if(overridenProvider.Match(groupType, viewType)) {
					Brush brush;
					IBrushTransform providerTransform;
					BrushProviderHelper.GetBrushes(overridenProvider, id, out brush, out providerTransform);
					if(defaultBrush == null)
						defaultBrush = brush;
					if(transform == null)
						transform = providerTransform;
					// Once both values are found, lower levels can change nothing, so the search
					// stops early.
					if(defaultBrush != null && transform != null)
						return;
				}
			}
			Brush currentBrush;
			IBrushTransform currentTransform;
			BrushProviderHelper.GetBrushes(this, id, out currentBrush, out currentTransform);
			if(defaultBrush == null)
				defaultBrush = currentBrush;
			if(transform == null)
				transform = currentTransform;
			// BasedOn receives the same id, group type and view type, so its own overrides are
			// matched against the same scheduler state.
			if(BasedOn != null) {
				Brush brush;
				IBrushTransform providerTransform;
				BasedOn.GetBrushes(id, groupType, viewType, out brush, out providerTransform);
				if(defaultBrush == null)
					defaultBrush = brush;
				if(transform == null)
					transform = providerTransform;
			}
		}
		/// <summary>
		/// Passes the found brush, the transform and the resource brush to
		/// BrushProviderHelper.GetBrush, which produces the final result.
		/// </summary>
		Brush GetBrush(BrushId id, SchedulerGroupType groupType, ViewType viewType, Brush brush) {
			Brush localBrush;
			IBrushTransform transform;
			GetBrushes(id, groupType, viewType, out localBrush, out transform);
			return BrushProviderHelper.GetBrush(localBrush, transform, brush);
		}
		/// <summary>
		/// The empty-resource sentinel is treated like null, so it contributes no resource brush.
		/// </summary>
		Brush GetBrush(ResourceItem resource) {
			if(resource == ResourceItemEmpty.Resource || resource == null)
				return null;
			return resource.Brush;
		}
		/// <summary>
		/// Returns null when the container has no owning SchedulerControl. When no view is active,
		/// default(ViewType) is used for override matching.
		/// </summary>
		Brush GetBrush(BrushId id, ResourceItem resource, DependencyObject container) {
			SchedulerControl scheduler = SchedulerControl.GetScheduler(container);
			if(scheduler == null)
				return null;
			var groupType = scheduler.ActualGroupType;
			ViewType viewType = scheduler.ActiveViewType ?? default(ViewType);
			var brush = GetBrush(resource);
			return GetBrush(id, groupType, viewType, brush);
		}
		/// <summary>
		/// getBrushSchemaBrush picks one brush, such as the dark cell background, from a
		/// ResourceBrushSchema. Schemas are used only when the scheduler has at least one. A
		/// resource whose schema was set internally uses its own schema, or the first schema when
		/// it has none. A null or empty resource uses the first schema. Any other resource, or a
		/// scheduler with no schemas, falls back to the id-based lookup in GetBrush.
		/// </summary>
		Brush GetCellBrush(BrushId id, ResourceItem resource, DependencyObject container, Func<ResourceBrushSchema, Brush> getBrushSchemaBrush) {
			SchedulerControl scheduler = SchedulerControl.GetScheduler(container);
			if(scheduler == null)
				return null;
			var brushSchema = ItemCollectionColorHelper.GetBrushSchemas(scheduler);
			if(brushSchema != null && brushSchema.Any()) {
				if(resource != null && resource.ColorHelper.IsBrushSchemaSetInternally) {
					var currentSchema = resource.BrushSchema ?? brushSchema.First();
					return getBrushSchemaBrush(currentSchema);
				} else {
					if(resource == ResourceItemEmpty.Resource || resource == null) {
						var firstSchema = brushSchema.First();
						return getBrushSchemaBrush(firstSchema);
					}
				}
			}
			return GetBrush(id, resource, container);
		}
		/// <summary>
		/// A label with a non-transparent color supplies its own brush directly, without needing a
		/// scheduler, and a null label counts as transparent. Otherwise, when no real resource was
		/// given and the appointment belongs to exactly one non-empty resource, that resource is
		/// looked up so its brush can tint the label. If the lookup fails, the original resource is
		/// kept.
		/// </summary>
		Brush GetLabelBrush(AppointmentItem item, AppointmentLabelItem label, ResourceItem resource, DependencyObject container) {
			Color labelColor = label?.Color ?? Colors.Transparent;
			if(labelColor != Colors.Transparent)
				return label.Brush;
			SchedulerControl scheduler = SchedulerControl.GetScheduler(container);
			if(scheduler == null)
				return null;
			if(resource == ResourceItemEmpty.Resource || resource == null) {
				if(item.ResourceIds.Count == 1 && !item.HasEmptyResource()) {
					ResourceItem itemResource = scheduler.GetResourceItemById(item.ResourceId);
					if(itemResource != null)
						resource = itemResource;
				}
			}
			return GetBrush(BrushId.LabelBrush, resource, container);
		}
		#region IBrushProvider
		/// <summary>
		/// Each request other than the light and dark cell ones maps directly to its BrushId and
		/// the general lookup. The light and dark cell requests go through GetCellBrush so that
		/// resource brush schemas can take part.
		/// </summary>
		Brush IBrushProvider.GetHeaderForeground(ResourceItem resource, DependencyObject container) {
			return GetBrush(BrushId.HeaderForeground, resource, container);
		}
		Brush IBrushProvider.GetHeaderBackground(ResourceItem resource, DependencyObject container) {
			return GetBrush(BrushId.HeaderBackground, resource, container);
		}
		Brush IBrushProvider.GetHeaderBorderBrush(ResourceItem resource, DependencyObject container) {
			return GetBrush(BrushId.HeaderBorderBrush, resource, container);
		}
		Brush IBrushProvider.GetHeaderTodayForeground(ResourceItem resource, DependencyObject container) {
			return GetBrush(BrushId.HeaderTodayForeground, resource, container);
		}
		Brush IBrushProvider.GetHeaderTodayBackground(ResourceItem resource, DependencyObject container) {
			return GetBrush(BrushId.HeaderTodayBackground, resource, container);
		}
		Brush IBrushProvider.GetHeaderTodayBorderBrush(ResourceItem resource, DependencyObject container) {
			return GetBrush(BrushId.HeaderTodayBorderBrush, resource, container);
		}
		Brush IBrushProvider.GetNavigationButtonNormalForeground(ResourceItem resource, DependencyObject container) {
			return GetBrush(BrushId.NavigationButtonNormalForeground, resource, container);
		}
		Brush IBrushProvider.GetNavigationButtonNormalBackground(ResourceItem resource, DependencyObject container) {
			return GetBrush(BrushId.NavigationButtonNormalBackground, resource, container);
		}
		Brush IBrushProvider.GetNavigationButtonNormalBorderBrush(ResourceItem resource, DependencyObject container) {
			return GetBrush(BrushId.NavigationButtonNormalBorderBrush, resource, container);
		}
		Brush IBrushProvider.GetNavigationButtonHoverForeground(ResourceItem resource, DependencyObject container) {
			return GetBrush(BrushId.NavigationButtonHoverForeground, resource, container);
		}
		Brush IBrushProvider.GetNavigationButtonHoverBackground(ResourceItem resource, DependencyObject container) {
			return GetBrush(BrushId.NavigationButtonHoverBackground, resource, container);
		}
		Brush IBrushProvider.GetNavigationButtonHoverBorderBrush(ResourceItem resource, DependencyObject container) {
			return GetBrush(BrushId.NavigationButtonHoverBorderBrush, resource, container);
		}
		Brush IBrushProvider.GetNavigationButtonPressedForeground(ResourceItem resource, DependencyObject container) {
			return GetBrush(BrushId.NavigationButtonPressedForeground, resource, container);
		}
		Brush IBrushProvider.GetNavigationButtonPressedBackground(ResourceItem resource, DependencyObject container) {
			return GetBrush(BrushId.NavigationButtonPressedBackground, resource, container);
		}
		Brush IBrushProvider.GetNavigationButtonPressedBorderBrush(ResourceItem resource, DependencyObject container) {
			return GetBrush(BrushId.NavigationButtonPressedBorderBrush, resource, container);
		}
		Brush IBrushProvider.GetNavigationButtonDisabledBackground(ResourceItem resource, DependencyObject container) {
			return GetBrush(BrushId.NavigationButtonDisabledBackground, resource, container);
		}
		Brush IBrushProvider.GetNavigationButtonDisabledBorderBrush(ResourceItem resource, DependencyObject container) {
			return GetBrush(BrushId.NavigationButtonDisabledBorderBrush, resource, container);
		}
		Brush IBrushProvider.GetLightCellBackground(ResourceItem resource, DependencyObject container) {
			return GetCellBrush(BrushId.LightCellBackground, resource, container, x => x.GetLightCellBrushSchema().Background);
		}
		Brush IBrushProvider.GetLightCellLightBorderBrush(ResourceItem resource, DependencyObject container) {
			return GetCellBrush(BrushId.LightCellLightBorderBrush, resource, container, x => x.GetLightCellBrushSchema().LightBorderBrush);
		}
		Brush IBrushProvider.GetLightCellDarkBorderBrush(ResourceItem resource, DependencyObject container) {
			return GetCellBrush(BrushId.LightCellDarkBorderBrush, resource, container, x => x.GetLightCellBrushSchema().DarkBorderBrush);
		}
		Brush IBrushProvider.GetDarkCellBackground(ResourceItem resource, DependencyObject container) {
			return GetCellBrush(BrushId.DarkCellBackground, resource, container, x => x.GetDarkCellBrushSchema().Background);
		}
		Brush IBrushProvider.GetDarkCellLightBorderBrush(ResourceItem resource, DependencyObject container) {
			return GetCellBrush(BrushId.DarkCellLightBorderBrush, resource, container, x => x.GetDarkCellBrushSchema().LightBorderBrush);
		}
		Brush IBrushProvider.GetDarkCellDarkBorderBrush(ResourceItem resource, DependencyObject container) {
			return GetCellBrush(BrushId.DarkCellDarkBorderBrush, resource, container, x => x.GetDarkCellBrushSchema().DarkBorderBrush);
		}
		Brush IBrushProvider.GetCellSelectionBrush(ResourceItem resource, DependencyObject container) {
			return GetBrush(BrushId.CellSelectionBrush, resource, container);
		}
		Brush IBrushProvider.GetCellTodayHighlightBrush(ResourceItem resource, DependencyObject container) {
			return GetBrush(BrushId.CellTodayHighlightBrush, resource, container);
		}
		Brush IBrushProvider.GetCellForegroundBrush(ResourceItem resource, DependencyObject container) {
			return GetBrush(BrushId.CellForegroundBrush, resource, container);
		}
		Brush IBrushProvider.GetLabelBrush(AppointmentItem item, AppointmentLabelItem label, ResourceItem resource, DependencyObject container) {
			return GetLabelBrush(item, label, resource, container);
		}
		#endregion
	}
	/// <summary>
	/// Holds two providers, either of which may be null.
	/// </summary>
	class CompositeBrushProvider : IBrushProvider {
		public CompositeBrushProvider(IBrushProvider baseBrushProvider, IBrushProvider customBrushProvider) {
			BaseBrushProvider = baseBrushProvider;
			CustomBrushProvider = customBrushProvider;
		}
		public IBrushProvider BaseBrushProvider { get; private set; }
		public IBrushProvider CustomBrushProvider { get; private set; }
		/// <summary>
		/// Asks CustomBrushProvider first and returns its brush if that is non-null; otherwise
		/// returns BaseBrushProvider's answer. The result is null when both providers are null or
		/// both yield null. The custom provider cannot suppress a base brush, because a null result
		/// simply falls through.
		/// </summary>
		Brush GetBrush(Func<IBrushProvider, Brush> getter) {
			Brush brush = null;
			if(CustomBrushProvider != null)
				brush = getter(CustomBrushProvider);
			if(brush != null)
				return brush;
			if(BaseBrushProvider != null)
				brush = getter(BaseBrushProvider);
			return brush;
		}
		#region IBrushProvider
		/// <summary>
		/// Every request below forwards its arguments unchanged through GetBrush, so the
		/// custom-then-base order holds for every brush kind.
		/// </summary>
		Brush IBrushProvider.GetHeaderForeground(ResourceItem resource, DependencyObject container) {
			return GetBrush((x) => x.GetHeaderForeground(resource, container));
		}
		Brush IBrushProvider.GetHeaderBackground(ResourceItem resource, DependencyObject container) {
			return GetBrush((x) => x.GetHeaderBackground(resource, container));
		}
		Brush IBrushProvider.GetHeaderBorderBrush(ResourceItem resource, DependencyObject container) {
			return GetBrush((x) => x.GetHeaderBorderBrush(resource, container));
		}
		Brush IBrushProvider.GetHeaderTodayForeground(ResourceItem resource, DependencyObject container) {
			return GetBrush((x) => x.GetHeaderTodayForeground(resource, container));
		}
		Brush IBrushProvider.GetHeaderTodayBackground(ResourceItem resource, DependencyObject container) {
			return GetBrush((x) => x.GetHeaderTodayBackground(resource, container));
		}
		Brush IBrushProvider.GetHeaderTodayBorderBrush(ResourceItem resource, DependencyObject container) {
			return GetBrush((x) => x.GetHeaderTodayBorderBrush(resource, container));
		}
		Brush IBrushProvider.GetNavigationButtonNormalForeground(ResourceItem resource, DependencyObject container) {
			return GetBrush((x) => x.GetNavigationButtonNormalForeground(resource, container));
		}
		Brush IBrushProvider.GetNavigationButtonNormalBackground(ResourceItem resource, DependencyObject container) {
			return GetBrush((x) => x.GetNavigationButtonNormalBackground(resource, container));
		}
		Brush IBrushProvider.GetNavigationButtonNormalBorderBrush(ResourceItem resource, DependencyObject container) {
			return GetBrush((x) => x.GetNavigationButtonNormalBorderBrush(resource, container));
		}
		Brush IBrushProvider.GetNavigationButtonHoverForeground(ResourceItem resource, DependencyObject container) {
			return GetBrush((x) => x.GetNavigationButtonHoverForeground(resource, container));
		}
		Brush IBrushProvider.GetNavigationButtonHoverBackground(ResourceItem resource, DependencyObject container) {
			return GetBrush((x) => x.GetNavigationButtonHoverBackground(resource, container));
		}
		Brush IBrushProvider.GetNavigationButtonHoverBorderBrush(ResourceItem resource, DependencyObject container) {
			return GetBrush((x) => x.GetNavigationButtonHoverBorderBrush(resource, container));
		}
		Brush IBrushProvider.GetNavigationButtonPressedForeground(ResourceItem resource, DependencyObject container) {
			return GetBrush((x) => x.GetNavigationButtonPressedForeground(resource, container));
		}
		Brush IBrushProvider.GetNavigationButtonPressedBackground(ResourceItem resource, DependencyObject container) {
			return GetBrush((x) => x.GetNavigationButtonPressedBackground(resource, container));
		}
		Brush IBrushProvider.GetNavigationButtonPressedBorderBrush(ResourceItem resource, DependencyObject container) {
			return GetBrush((x) => x.GetNavigationButtonPressedBorderBrush(resource, container));
		}
		Brush IBrushProvider.GetNavigationButtonDisabledBackground(ResourceItem resource, DependencyObject container) {
			return GetBrush((x) => x.GetNavigationButtonDisabledBackground(resource, container));
		}
		Brush IBrushProvider.GetNavigationButtonDisabledBorderBrush(ResourceItem resource, DependencyObject container) {
			return GetBrush((x) => x.GetNavigationButtonDisabledBorderBrush(resource, container));
		}
		Brush IBrushProvider.GetLightCellBackground(ResourceItem resource, DependencyObject container) {
			return GetBrush((x) => x.GetLightCellBackground(resource, container));
		}
		Brush IBrushProvider.GetLightCellLightBorderBrush(ResourceItem resource, DependencyObject container) {
			return GetBrush((x) => x.GetLightCellLightBorderBrush(resource, container));
		}
		Brush IBrushProvider.GetLightCellDarkBorderBrush(ResourceItem resource, DependencyObject container) {
			return GetBrush((x) => x.GetLightCellDarkBorderBrush(resource, container));
		}
		Brush IBrushProvider.GetDarkCellBackground(ResourceItem resource, DependencyObject container) {
			return GetBrush((x) => x.GetDarkCellBackground(resource, container));
		}
		Brush IBrushProvider.GetDarkCellLightBorderBrush(ResourceItem resource, DependencyObject container) {
			return GetBrush((x) => x.GetDarkCellLightBorderBrush(resource, container));
		}
		Brush IBrushProvider.GetDarkCellDarkBorderBrush(ResourceItem resource, DependencyObject container) {
			return GetBrush((x) => x.GetDarkCellDarkBorderBrush(resource, container));
		}
		Brush IBrushProvider.GetCellSelectionBrush(ResourceItem resource, DependencyObject container) {
			return GetBrush((x) => x.GetCellSelectionBrush(resource, container));
		}
		Brush IBrushProvider.GetCellTodayHighlightBrush(ResourceItem resource, DependencyObject container) {
			return GetBrush((x) => x.GetCellTodayHighlightBrush(resource, container));
		}
		Brush IBrushProvider.GetCellForegroundBrush(ResourceItem resource, DependencyObject container) {
			return GetBrush((x) => x.GetCellForegroundBrush(resource, container));
		}
		Brush IBrushProvider.GetLabelBrush(AppointmentItem item, AppointmentLabelItem label, ResourceItem resource, DependencyObject container) {
			return GetBrush((x) => x.GetLabelBrush(item, label, resource, container));
		}
		#endregion
	}
}
