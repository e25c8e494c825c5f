using System;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Scheduling {
	/// <summary>
	/// Edit model of the in-place editor shown on an appointment or a cell: Commit saves a changed or new
	/// appointment, Rollback drops the changes, Close ends the editing in the scheduler.
	/// </summary>
	public class AppointmentInplaceEditorViewModel : AppointmentEditViewModel {
		bool isActive;
		public AppointmentInplaceEditorViewModel(AppointmentItem appointment, SchedulerControl scheduler) : base(appointment, scheduler) {
			CommitCommand = new DelegateCommand(Commit);
			RollbackCommand = new DelegateCommand(Rollback);
			CloseCommand = new DelegateCommand(Close);
		}
		public DelegateCommand CommitCommand { get; }
		public DelegateCommand RollbackCommand { get; }
		public DelegateCommand CloseCommand { get; }
		public bool IsActive {
			get { return isActive; }
			set {
				if(isActive == value) return;
				isActive = value;
				RaisePropertyChanged(nameof(IsActive));
				IsActiveChanged?.Invoke(this, new ValueChangedEventArgs<bool>(!value, value));
			}
		}
		public event ValueChangedEventHandler<bool> IsActiveChanged;

		void Commit() {
			if(IsNewAppointment || ArePropertiesChanged)
				SaveAppointment();
		}
		void Rollback() {
			UnSubscribePropertyChanged();
			Initialize(Appointment);
			SubscribePropertyChanged();
			RaisePropertyChanged(nameof(Subject));
		}
		void Close() {
			UnSubscribePropertyChanged();
			if(Scheduler.InplaceEditorController.InplaceEditorViewModel == this)
				Scheduler.InplaceEditorController.Close();
		}
	}
}
