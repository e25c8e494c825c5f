/*
 * Finds the AppointmentViewModel behind the owner and keeps the owner's bindings attached to it.
 * The source is the owner's Content for a ContentPresenter, otherwise its DataContext. The source
 * may be the view model itself, or grid row or cell data that holds it. For row and cell data, a
 * second binder follows the path to the view model, so a replaced row re-triggers setup. Each view
 * model change disposes the previous owner binder. A null view model then calls clearBindings, and
 * a non-null one gets a new binder passed to setupBindings.
 */
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Scheduling.Internal;
using DevExpress.Xpf.Scheduling.VisualData;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Scheduling.Visual {
    internal class AppointmentViewModelProvider<TOwner> where TOwner : FrameworkElement, INotifyDependencyPropertyChanged {
        /// <summary>
        /// Property names taken from expressions, used as binding paths from cell data to row data
        /// and from row data to its row object.
        /// </summary>
        static readonly string GridCellData_RowData = ExpressionHelper.GetPropertyName<RowData>(() => default(GridCellData).RowData);
        static readonly string RowData_Row = ExpressionHelper.GetPropertyName<object>(() => default(RowData).Row);

        readonly TOwner owner;
        readonly Action<IDataBinder<TOwner>> setupBindings;
        readonly Action clearBindings;

        AppointmentViewModel appointmentViewModel;
        IDataBinder<AppointmentViewModelProvider<TOwner>> binderToVM;
        IDataBinder<TOwner> binder;


        public AppointmentViewModel AppointmentViewModel {
            get { return appointmentViewModel; }
            private set { NotifyPropertyChangedHelper.SetProperty(ref appointmentViewModel, value, null, OnAppointmentViewModelChanged); }
        }


        public AppointmentViewModelProvider(TOwner owner, Action<IDataBinder<TOwner>> setupBindings, Action clearBindings = null) {
            this.owner = owner;
            this.setupBindings = setupBindings;
            this.clearBindings = clearBindings;
            // A ContentPresenter carries its item in Content rather than DataContext, so it is
            // watched through the owner's property change event.
            if(this.owner is ContentPresenter) {
                this.owner.DependencyPropertyChanged += (s, e) => { if(e.Property == ContentPresenter.ContentProperty) SetSource(e.NewValue); };
            } else {
                this.owner.DataContextChanged += (s, e) => SetSource(e.NewValue);
            }
        }

        void SetSource(object source) {
            if(binderToVM != null) binderToVM.Dispose();
            // Clearing first disposes the old owner binder even when the next source is not a view
            // model. It also forces a rebind when the same view model is set again.
            AppointmentViewModel = null;
            if(source is AppointmentViewModel) {
                AppointmentViewModel = (AppointmentViewModel)source;
            } else if(source is RowData) {
                // Row data is followed through its Row property, and cell data through RowData and
                // then Row. Anything else leaves the view model null.
                binderToVM = DataBinder.New(this, source, true, true)
                    .BindOneWay(path: null, props: new string[] { RowData_Row },
                        setter: (x, v) => x.AppointmentViewModel = v as AppointmentViewModel);
            } else if(source is GridCellData) {
                binderToVM = DataBinder.New(this, source, true, true)
                    .BindOneWay(path: null, props: new string[] { GridCellData_RowData, RowData_Row },
                        setter: (x, v) => x.AppointmentViewModel = v as AppointmentViewModel);
            }
        }
        void OnAppointmentViewModelChanged(AppointmentViewModel oldValue) {
            // The binder is nulled on every change, so a stale binder is never disposed twice.
            if(binder != null) binder.Dispose(); binder = null;
            if(AppointmentViewModel == null && clearBindings != null) {
                clearBindings();
            } else if(AppointmentViewModel != null && setupBindings != null) {
                binder = DataBinder.New(owner, AppointmentViewModel, true, true); setupBindings(binder);
            }
        }
    }
}
