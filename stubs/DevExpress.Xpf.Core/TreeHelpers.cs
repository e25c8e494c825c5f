// Stand-in for visual-tree, screen, theme-palette and compatibility helpers of DevExpress.Xpf.Core and
// DevExpress.Mvvm.UI (DevExpress WPF, outside code that no registry serves), written from 014's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Mvvm.UI {
	public static class LayoutTreeHelper {
		/// <summary>Every visual descendant of element, depth first.</summary>
		public static IEnumerable<DependencyObject> GetVisualChildren(this DependencyObject element) {
			if(element == null) yield break;
			int count = element is Visual || element is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetChildrenCount(element) : 0;
			for(int i = 0; i < count; i++) {
				DependencyObject child = VisualTreeHelper.GetChild(element, i);
				yield return child;
				foreach(DependencyObject descendant in GetVisualChildren(child)) yield return descendant;
			}
		}
		/// <summary>The visual (else logical) ancestors of element, nearest first.</summary>
		public static IEnumerable<DependencyObject> GetVisualParents(this DependencyObject element) {
			for(DependencyObject parent = Parent(element); parent != null; parent = Parent(parent))
				yield return parent;
		}
		static DependencyObject Parent(DependencyObject element) {
			return element is Visual ? VisualTreeHelper.GetParent(element) ?? LogicalTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
		}
	}
}

namespace DevExpress.Mvvm.UI.Native {
	public static class TreeHelper {
		/// <summary>The nearest ancestor of element (visual, else logical) of type T.</summary>
		public static T GetParent<T>(DependencyObject element) where T : DependencyObject {
			return DevExpress.Mvvm.UI.LayoutTreeHelper.GetVisualParents(element).OfType<T>().FirstOrDefault();
		}
	}
}

namespace DevExpress.Xpf.Core {
	public enum SchedulerAppearanceStyle { Default, Classic }
	/// <summary>Switches back to earlier behaviours of the controls; all off by default.</summary>
	public static class CompatibilitySettings {
		public static bool UseLegacySchedulerCellDecoration { get; set; }
		public static bool ConvertOccurrenceToNormalWhenDragBetweenResources { get; set; }
		public static SchedulerAppearanceStyle SchedulerAppearanceStyle { get; set; }
	}
}

namespace DevExpress.Xpf.Core.Native {
	public static class LayoutHelper {
		/// <summary>The first visual descendant of root (or root itself) that matches.</summary>
		public static FrameworkElement FindElement(FrameworkElement root, Func<FrameworkElement, bool> match) {
			if(root == null) return null;
			if(match(root)) return root;
			return DevExpress.Mvvm.UI.LayoutTreeHelper.GetVisualChildren(root).OfType<FrameworkElement>().FirstOrDefault(match);
		}
		public static T FindElementByType<T>(FrameworkElement root) where T : FrameworkElement {
			return (T)FindElement(root, x => x is T);
		}
	}

	public static class ScreenHelper {
		/// <summary>Device pixels per unit of the main window's screen (1 at 96 DPI).</summary>
		public static double ScaleX {
			get {
				Visual visual = Application.Current?.MainWindow;
				PresentationSource source = visual == null ? null : PresentationSource.FromVisual(visual);
				return source?.CompositionTarget?.TransformToDevice.M11 ?? 1d;
			}
		}
		/// <summary>The thickness, in units, of one device pixel.</summary>
		public static double DpiThicknessCorrection { get { return 1d / ScaleX; } }
	}

	/// <summary>The items of two enumerators, one after the other.</summary>
	public class MergedEnumerator : IEnumerator {
		readonly IEnumerator[] enumerators;
		int index;
		public MergedEnumerator(params IEnumerator[] enumerators) { this.enumerators = enumerators.Where(x => x != null).ToArray(); }
		public object Current { get { return enumerators[index].Current; } }
		public bool MoveNext() {
			for(; index < enumerators.Length; index++)
				if(enumerators[index].MoveNext()) return true;
			return false;
		}
		public void Reset() {
			foreach(IEnumerator enumerator in enumerators) enumerator.Reset();
			index = 0;
		}
	}

	/// <summary>The theme palette a colour is blended into; without themes, the colour itself.</summary>
	public static class BlendHelper2 {
		public static event EventHandler PaletteChanged { add { } remove { } }
		public static Color CalcPalette(Color baseColor) { return baseColor; }
	}

	/// <summary>Weak PropertyChanged listening, over WPF's own weak event manager.</summary>
	public static class PropertyChangedWeakEventManager {
		public static void AddListener(INotifyPropertyChanged source, IWeakEventListener listener) { PropertyChangedEventManager.AddListener(source, listener, string.Empty); }
		public static void RemoveListener(INotifyPropertyChanged source, IWeakEventListener listener) { PropertyChangedEventManager.RemoveListener(source, listener, string.Empty); }
	}
}

namespace DevExpress.Mvvm.Native {
	/// <summary>An observable collection whose changes between BeginUpdate and EndUpdate are reported once, as a reset.</summary>
	public class ObservableCollectionCore<T> : System.Collections.ObjectModel.ObservableCollection<T> {
		int updateCount;
		bool changed;
		public void BeginUpdate() { updateCount++; }
		public void EndUpdate() {
			if(updateCount == 0 || --updateCount > 0 || !changed) return;
			changed = false;
			base.OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
		}
		protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
			if(updateCount > 0) {
				changed = true;
				return;
			}
			base.OnCollectionChanged(e);
		}
	}
}
