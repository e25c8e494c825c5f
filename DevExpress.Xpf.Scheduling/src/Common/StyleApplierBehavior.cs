/*
 * Copies a Style's setters onto the attached element as current values, applying them on attach
 * and again each time Style changes. The BasedOn chain is flattened base-first, so derived setters
 * override base ones, and only plain Setters with literal values are accepted. A property is
 * written only when the element has no local, styled or data-bound value for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Mvvm.UI.Native;
using System.Windows.Markup;

namespace DevExpress.Xpf.Scheduling.Common {
	public class StyleApplierBehavior : Behavior<FrameworkElement> {
		public static readonly DependencyProperty StyleProperty;
		public Style Style {
			get { return (Style)GetValue(StyleProperty); }
			set { SetValue(StyleProperty, value); }
		}
		static StyleApplierBehavior() {
			DependencyPropertyRegistrator<StyleApplierBehavior>.New()
				.Register(x => x.Style, out StyleProperty, null, (x, oldValue, newValue) => x.ApplyStyle(newValue));
		}
		protected override void OnAttached() {
			base.OnAttached();
			ApplyStyle(Style);
		}
		void ApplyStyle(Style value) {
			// Before attach this returns early, and OnAttached then applies the pending style.
			if(!IsAttached || value == null)
				return;
			List<Style> styles = new List<Style>();
			Style s = value;
			while(s != null) {
				styles.Add(s);
				s = s.BasedOn;
			}
			// Reversing puts the root base style first, so a later dictionary write for the same
			// property comes from a more derived style.
			styles.Reverse();
			Dictionary<DependencyProperty, Setter> setters = new Dictionary<DependencyProperty, Setter>();
			foreach(Style ss in styles) {
				// Triggers, non-Setter entries, setters that target a named element and values
				// given by markup extensions all throw NotSupportedException instead of being
				// skipped.
				if(ss.Triggers != null && ss.Triggers.Count > 0)
					throw new NotSupportedException("Style.Triggers is not supported.");
				foreach(var setterBase in ss.Setters) {
					Setter setter = setterBase as Setter;
					if(setter == null)
						throw new NotSupportedException(string.Format("This setter is not supported: {0}", setterBase));
					if(setter.TargetName != null || setter.Value is MarkupExtension)
						throw new NotSupportedException(string.Format("This setter is not supported: {0}", setter.Property));
					setters[setter.Property] = setter;
				}
			}
			foreach(var setter in setters.Values) {
				// Checks the value source on the element for the same property.
				if(!IsValueSet(setter.Property))
					AssociatedObject.SetCurrentValue(setter.Property, setter.Value);
			}
		}
		/// <summary>
		/// Returns true when the value comes from any source other than defaults, default styles or
		/// inheritance, or when it is data-bound. SetCurrentValue leaves the base value source
		/// unchanged, so values written from an earlier Style still count as unset and a new Style
		/// can replace them, while properties absent from the new Style keep the old values.
		/// </summary>
		bool IsValueSet(DependencyProperty property) {
			var valueSource = DependencyPropertyHelper.GetValueSource(AssociatedObject, property);
			bool isSetByDefault = valueSource.BaseValueSource == BaseValueSource.Default
				|| valueSource.BaseValueSource == BaseValueSource.DefaultStyle
				|| valueSource.BaseValueSource == BaseValueSource.DefaultStyleTrigger
				|| valueSource.BaseValueSource == BaseValueSource.Inherited;
			bool isDataBound = BindingOperations.IsDataBound(AssociatedObject, property);
			return !isSetByDefault || isDataBound;
		}
	}
}
