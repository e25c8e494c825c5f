/*
 * Text block that shows a month cell's date string. It turns bold for the first day of a month or
 * year and for today. A binding controller fed from DataContext calls Setup to pick the font
 * weight. A content-part binder on the enclosing MonthCellControl calls back to refresh the text.
 */
using DevExpress.Xpf.Scheduling.Panels;
using DevExpress.Xpf.Scheduling.VisualData;
using System.Windows;
namespace DevExpress.Xpf.Scheduling.Visual {
    public class MonthCellDatePresenter : FastTextBlock {
        ContentPartBinder<MonthCellControl> binder;
        BindingController<MonthCellViewModel> BindingController { get; set; }
        public MonthCellDatePresenter() {
            BindingController = new BindingController<MonthCellViewModel>(Setup, null);
            binder = new ContentPartBinder<MonthCellControl>(this, OnContentPresenterUpdated);
        }
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
            base.OnPropertyChanged(e);
            // A data context that is not a MonthCellViewModel becomes null here, which leads Setup
            // to use normal weight.
            if (e.Property == DataContextProperty)
                BindingController.ViewModel = DataContext as MonthCellViewModel;
        }
        void OnContentPresenterUpdated(DependencyPropertyChangedEventArgs? e) {
            // With no property change passed, the text is refreshed unconditionally. Otherwise
            // only a DateString change triggers a refresh.
            if (!e.HasValue) {
                UpdateText();
                return;
            }
            if (e.Value.Property == MonthCellControl.DateStringProperty) {
                UpdateText();
            }
        }
        void Setup() {
            if (BindingController.ViewModel != null) {
                if (BindingController.ViewModel.IsFirstDayOfMonth ||
                   BindingController.ViewModel.IsFirstDayOfYear ||
                   BindingController.ViewModel.IsToday) {
                    FontWeight = FontWeights.Bold;
                    return;
                }
            }
            // Reached for a null view model or an ordinary day. It resets any bold weight left
            // from an earlier cell.
            FontWeight = FontWeights.Normal;
        }
        void UpdateText() {
            Text = binder.ContentPresenter.DateString;
        }
    }
}
