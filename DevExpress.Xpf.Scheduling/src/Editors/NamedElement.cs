/*
 * A dependency object that pairs an Id with a Caption and an optional DataContext, usable as a
 * combo box item. DisplayMember and ValueMember name those two properties so they can be bound as
 * display text and value.
 */
using System.Windows;
using DevExpress.Xpf.Core.Native;
namespace DevExpress.Xpf.Scheduling.Editors {
	public class NamedElement : DependencyObject {
		public const string DisplayMember = "Caption";
		public const string ValueMember = "Id";
		#region INamedElement Members
		public string Caption {
			get { return (string)GetValue(CaptionProperty); }
			set { SetValue(CaptionProperty, value); }
		}
		public object Id {
			get { return GetValue(IdProperty); }
			set { SetValue(IdProperty, value); }
		}
		public object DataContext {
			get { return GetValue(DataContextProperty); }
			set { SetValue(DataContextProperty, value); }
		}
		public NamedElement() { }
		/// <summary>
		/// DataContext keeps its registered default of null.
		/// </summary>
		public NamedElement(object id, string caption) {
			this.Id = id;
			this.Caption = caption;
		}
		public NamedElement(object id, string caption, object dataContext) {
			this.Id = id;
			this.Caption = caption;
			this.DataContext = dataContext;
		}
		/// <summary>
		/// Returns the caption, so default item rendering shows it. Caption defaults to an empty
		/// string rather than null.
		/// </summary>
		public override string ToString() {
			return Caption;
		}
		#endregion
		#region Dependency Properties
		public static readonly DependencyProperty CaptionProperty =
				DependencyPropertyHelper.RegisterProperty<NamedElement, string>("Caption", string.Empty);
		public static readonly DependencyProperty IdProperty =
				DependencyPropertyHelper.RegisterProperty<NamedElement, object>("Id", null);
		public static readonly DependencyProperty DataContextProperty =
				DependencyPropertyHelper.RegisterProperty<NamedElement, object>("DataContext", null);
		#endregion
	}
}
