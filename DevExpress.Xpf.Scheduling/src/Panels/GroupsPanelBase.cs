/*
 * Generic groups panel base that carries a View and two item border thicknesses and forwards them
 * to TChild group panels. Changes reach existing children through UpdateChildProperties.
 * InitChildProperties copies the current values onto a child after the base's own initialization
 * has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using DevExpress.Mvvm.UI.Native;

namespace DevExpress.Xpf.Scheduling.Panels {
	public abstract class GroupsPanelBase<TChild> :
		BaseItemsContainersPanelBase<TChild>
		where TChild : GroupPanelBase, IScrollPanel {
		/// <summary>
		/// The View change callback goes through the virtual OnViewChanged, so derived panels can
		/// react to the change while the default still pushes the new view to the children.
		/// </summary>
		public static readonly DependencyProperty ViewProperty = DependencyPropertyRegistrator.New<GroupsPanelBase<TChild>>()
			.Register(x => x.View, (ViewBase)null, (x, oldValue, newValue) => x.OnViewChanged(oldValue, newValue));
		/// <summary>
		/// Both thicknesses default to 1.0 and change name on the way down:
		/// ItemContainerVerticalBorderThickness on the panel becomes ItemVerticalBorderThickness on
		/// the child, and likewise for horizontal.
		/// </summary>
		public static readonly DependencyProperty ItemContainerVerticalBorderThicknessProperty = DependencyPropertyRegistrator.New<GroupsPanelBase<TChild>>()
			.Register(x => x.ItemContainerVerticalBorderThickness, 1d,
				(d, oldValue, newValue) => d.UpdateChildProperties(x => x.ItemVerticalBorderThickness = newValue));
		public static readonly DependencyProperty ItemContainerHorizontalBorderThicknessProperty = DependencyPropertyRegistrator.New<GroupsPanelBase<TChild>>()
			.Register(x => x.ItemContainerHorizontalBorderThickness, 1d,
				(d, oldValue, newValue) => d.UpdateChildProperties(x => x.ItemHorizontalBorderThickness = newValue));
		public ViewBase View {
			get { return (ViewBase)GetValue(ViewProperty); }
			set { SetValue(ViewProperty, value); }
		}
		public double ItemContainerVerticalBorderThickness {
			get { return (double)GetValue(ItemContainerVerticalBorderThicknessProperty); }
			set { SetValue(ItemContainerVerticalBorderThicknessProperty, value); }
		}
		public double ItemContainerHorizontalBorderThickness {
			get { return (double)GetValue(ItemContainerHorizontalBorderThicknessProperty); }
			set { SetValue(ItemContainerHorizontalBorderThicknessProperty, value); }
		}
		protected GroupsPanelBase(Func<object, IList> getItemsSource, Expression<Func<object, IList>> itemsSourcePropertyName)
			: base(getItemsSource, itemsSourcePropertyName) {
		}
		/// <summary>
		/// An override that skips this base call leaves existing children on the old view. oldValue
		/// is not used here.
		/// </summary>
		protected virtual void OnViewChanged(ViewBase oldValue, ViewBase newValue) {
			UpdateChildProperties(x => x.View = newValue);
		}
		protected override void InitChildProperties(TChild child) {
			base.InitChildProperties(child);
			child.View = View;
			child.ItemVerticalBorderThickness = ItemContainerVerticalBorderThickness;
			child.ItemHorizontalBorderThickness = ItemContainerHorizontalBorderThickness;
		}
	}
}
