using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Scheduling {
	/// <summary>
	/// Edit model of one appointment, shared by the appointment window and the in-place editor: the changes go to
	/// a copy (EditAppointment) and reach the scheduler only through SaveAppointment, which adds a new appointment
	/// or edits the source one.
	/// </summary>
	public abstract class AppointmentEditViewModel : ViewModelBase {
		protected AppointmentEditViewModel(AppointmentItem appointment, SchedulerControl scheduler) {
			Scheduler = scheduler;
			Appointment = appointment;
			// An appointment the scheduler does not hold yet, and that no pattern generates, is a new one.
			IsNewAppointment = appointment.IsBase && !scheduler.AppointmentItems.Contains(appointment);
			Initialize(appointment);
			SubscribePropertyChanged();
		}
		public SchedulerControl Scheduler { get; }
		/// <summary>The appointment being edited, as the scheduler holds it.</summary>
		public AppointmentItem Appointment { get; }
		/// <summary>The copy that takes the changes until they are saved.</summary>
		public AppointmentItem EditAppointment { get; private set; }
		public bool IsNewAppointment { get; private set; }
		public AppointmentWindowTimeIntervalViewModel TimeInterval { get; private set; }
		/// <summary>True once the copy changed since it was made or last saved.</summary>
		public bool ArePropertiesChanged { get; private set; }
		public bool IsOccurrenceType { get { return Appointment.IsOccurrence; } }
		public string Subject {
			get { return EditAppointment.Subject; }
			set { EditAppointment.Subject = value; }
		}
		public AppointmentStatusItem Status {
			get { return Scheduler.StatusItems.FirstOrDefault(x => Equals(x.Id, EditAppointment.StatusId)); }
			set { EditAppointment.StatusId = value?.Id; }
		}

		protected virtual void Initialize(AppointmentItem appointment) {
			EditAppointment = appointment.Clone();
			TimeInterval = new AppointmentWindowTimeIntervalViewModel(this);
			ArePropertiesChanged = false;
		}
		protected virtual void SubscribePropertyChanged() {
			EditAppointment.PropertyChanged += OnEditAppointmentPropertyChanged;
			TimeInterval.SubscribePropertyChanged();
		}
		/// <summary>Safe to call more than once.</summary>
		protected virtual void UnSubscribePropertyChanged() {
			EditAppointment.PropertyChanged -= OnEditAppointmentPropertyChanged;
			TimeInterval.UnSubscribePropertyChanged();
		}
		void OnEditAppointmentPropertyChanged(object sender, PropertyChangedEventArgs e) {
			OnPropertyChangedCore(e.PropertyName);
		}
		internal virtual void OnPropertyChangedCore(string propertyName) {
			ArePropertiesChanged = true;
			if(propertyName == nameof(AppointmentItem.Subject)) {
				RaisePropertyChanged(nameof(Subject));
				OnSubjectChanged();
			}
			if(propertyName == nameof(AppointmentItem.StatusId))
				RaisePropertyChanged(nameof(Status));
		}
		protected virtual void OnSubjectChanged() { }
		/// <summary>
		/// Adds a new appointment to the scheduler, or puts the copy's values into the source appointment. A later
		/// save of a new appointment edits the one added.
		/// </summary>
		public virtual void SaveAppointment() {
			bool saved = IsNewAppointment ? Scheduler.AddAppointment(EditAppointment.Clone()) : Scheduler.EditAppointment(Appointment, EditAppointment.Clone());
			if(!saved)
				return;
			ArePropertiesChanged = false;
		}
	}
}
