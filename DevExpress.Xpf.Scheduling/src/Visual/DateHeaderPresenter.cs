/*
 * Shows a date header as one line of text, picking the first of the view model's candidate texts
 * that fits the available width. The presenter owns a FastTextBlock as its child and drives it
 * during measuring: each candidate is written into the block, measured, and kept once its width is
 * below the available width. DataContext changes push the view model into a BindingController,
 * whose setup callback invalidates the measure so the choice is made again. Font and foreground
 * properties are taken over from the matching TextElement properties.
 */
using System;
using System.Windows;
using System.Windows.Media;
using DevExpress.Xpf.Scheduling.Panels;
using DevExpress.Xpf.Scheduling.VisualData;
namespace DevExpress.Xpf.Scheduling.Visual {
	[System.Windows.Markup.ContentProperty]
	public class DateHeaderPresenter : System.Windows.Controls.Decorator {
		public static readonly DependencyProperty FontFamilyProperty;
		public static readonly DependencyProperty FontStyleProperty;
		public static readonly DependencyProperty FontWeightProperty;
		public static readonly DependencyProperty FontStretchProperty;
		public static readonly DependencyProperty FontSizeProperty;
		public static readonly DependencyProperty ForegroundProperty;
		public FontFamily FontFamily { get { return (FontFamily)GetValue(FontFamilyProperty); } set { SetValue(FontFamilyProperty, value); } }
		public FontStyle FontStyle { get { return (FontStyle)GetValue(FontStyleProperty); } set { SetValue(FontStyleProperty, value); } }
		public FontWeight FontWeight { get { return (FontWeight)GetValue(FontWeightProperty); } set { SetValue(FontWeightProperty, value); } }
		public FontStretch FontStretch { get { return (FontStretch)GetValue(FontStretchProperty); } set { SetValue(FontStretchProperty, value); } }
		public double FontSize { get { return (double)GetValue(FontSizeProperty); } set { SetValue(FontSizeProperty, value); } }
		public Brush Foreground { get { return (Brush)GetValue(ForegroundProperty); } set { SetValue(ForegroundProperty, value); } }
		/// <summary>
		/// Each property is added as an owner of the matching TextElement property, with its
		/// default copied from that property's default metadata, so an unset value here reads the
		/// same as TextElement's default.
		/// </summary>
		static DateHeaderPresenter() {
			DevExpress.Mvvm.UI.Native.DependencyPropertyRegistrator<DateHeaderPresenter>
				.New()
				.AddOwner(x => x.FontFamily, out FontFamilyProperty, System.Windows.Documents.TextElement.FontFamilyProperty, (FontFamily)System.Windows.Documents.TextElement.FontFamilyProperty.DefaultMetadata.DefaultValue)
				.AddOwner(x => x.FontStyle, out FontStyleProperty, System.Windows.Documents.TextElement.FontStyleProperty, (FontStyle)System.Windows.Documents.TextElement.FontStyleProperty.DefaultMetadata.DefaultValue)
				.AddOwner(x => x.FontWeight, out FontWeightProperty, System.Windows.Documents.TextElement.FontWeightProperty, (FontWeight)System.Windows.Documents.TextElement.FontWeightProperty.DefaultMetadata.DefaultValue)
				.AddOwner(x => x.FontStretch, out FontStretchProperty, System.Windows.Documents.TextElement.FontStretchProperty, (FontStretch)System.Windows.Documents.TextElement.FontStretchProperty.DefaultMetadata.DefaultValue)
				.AddOwner(x => x.FontSize, out FontSizeProperty, System.Windows.Documents.TextElement.FontSizeProperty, (double)System.Windows.Documents.TextElement.FontSizeProperty.DefaultMetadata.DefaultValue)
				.AddOwner(x => x.Foreground, out ForegroundProperty, System.Windows.Documents.TextElement.ForegroundProperty, (Brush)System.Windows.Documents.TextElement.ForegroundProperty.DefaultMetadata.DefaultValue);
		}
		/// <summary>
		/// Holds the current DateHeaderViewModel; measure and arrange both treat a null ViewModel
		/// as nothing to show.
		/// </summary>
		BindingController<DateHeaderViewModel> BindingController { get; set; }
		public DateHeaderPresenter() {
			// Setup is handed to the controller as its first callback; the second callback is left
			// null.
			BindingController = new BindingController<DateHeaderViewModel>(Setup, null);
			// The text block is created once and kept in TextBlock, because measuring writes each
			// candidate string into this same instance.
			base.Child = TextBlock = new FastTextBlock();
		}
		public override UIElement Child {
			get { return base.Child; }
			set {
				base.Child = value;
				throw new InvalidOperationException(); 
			}
		}
		FastTextBlock TextBlock { get; set; }
		/// <summary>
		/// Only forces a new measure pass, which reruns the text selection in MeasureOverride
		/// against the view model's current texts.
		/// </summary>
		void Setup() {
			InvalidateMeasure();
		}
		protected override void OnPropertyChanged(System.Windows.DependencyPropertyChangedEventArgs e) {
			base.OnPropertyChanged(e);
			// A DataContext that is not a DateHeaderViewModel sets the view model to null, so the
			// header then measures to zero size.
			if(e.Property == DataContextProperty)
				BindingController.ViewModel = DataContext as DateHeaderViewModel;
		}
		protected override System.Windows.Size MeasureOverride(System.Windows.Size avSize) {
			// Without a view model the presenter asks for no space and the text block is not
			// measured at all.
			if(BindingController.ViewModel == null)
				return new System.Windows.Size();
			var texts = BindingController.ViewModel.DisplayTexts;
			// Null texts clear the text block but still measure it, so the header reports the size
			// of empty text.
			if(texts == null) {
				TextBlock.Text = null;
				TextBlock.Measure(avSize);
				return TextBlock.DesiredSize;
			}
			// Candidates are tried in order and the first that fits wins, so the texts are
			// expected from most to least preferred. For example, with 80 available and candidates
			// measuring 140, 70 and 20 wide, the second is kept and the third is never set.
			foreach(string text in texts) {
				TextBlock.Text = text;
				TextBlock.Measure(avSize);
				var size = TextBlock.MostDesiredSize.Value;
				// Strictly less: a text whose width equals the available width is rejected and the
				// next one is tried.
				if(size.Width < avSize.Width)
					return TextBlock.DesiredSize;
			}
			// Reached when no text fits or the collection is empty: the last text measured stays
			// in the block and its size is returned, and an empty collection leaves the text from
			// the previous pass.
			return TextBlock.DesiredSize;
		}
		protected override System.Windows.Size ArrangeOverride(System.Windows.Size avSize) {
			// Mirrors MeasureOverride: with no view model the text block is left unarranged, but
			// the full slot is still claimed.
			if(BindingController.ViewModel == null)
				return avSize;
			// The text block fills the whole arranged area, starting at the origin.
			TextBlock.Arrange(new Rect(avSize));
			return avSize;
		}
	}
}
