/*
 * Keeps the owner bound to a CellViewModel taken from its Content for a ContentPresenter,
 * otherwise from its DataContext. Each new source disposes the previous binder, and only a
 * CellViewModel source gets a new binder handed to setupBindings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Scheduling.VisualData;

namespace DevExpress.Xpf.Scheduling.Visual {
    internal class CellViewModelProvider<TOwner> where TOwner : FrameworkElement, INotifyDependencyPropertyChanged {
        readonly TOwner owner;
        readonly Action<IDataBinder<TOwner>> setupBindings;
        IDataBinder<TOwner> binder;

        public CellViewModel CellViewModel { get; private set; }

        public CellViewModelProvider(TOwner owner, Action<IDataBinder<TOwner>> setupBindings) {
            this.owner = owner;
            this.setupBindings = setupBindings;
            if(this.owner is ContentPresenter)
                this.owner.DependencyPropertyChanged += (s, e) => { if(e.Property == ContentPresenter.ContentProperty) SetSource(e.NewValue); };
            else
                this.owner.DataContextChanged += (s, e) => SetSource(e.NewValue);
        }

        void SetSource(object source) {
            if(binder != null) binder.Dispose();
            // A source of any other type leaves CellViewModel null and creates no bindings. No
            // clear callback exists, so the owner keeps whatever values were last set.
            CellViewModel = source as CellViewModel;
            if(CellViewModel != null && setupBindings != null) {
                binder = DataBinder.New(owner, source, true, true);
                setupBindings(binder);
            }
        }
    }
}
