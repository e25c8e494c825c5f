namespace MELRERO.Deployment.Packaging
{
    using System;
    using System.Globalization;
    using System.Security.Principal;
    using System.Text;
    using MELRERO.Deployment.Scheduling;

    /// <summary>
    /// Holds the reboot dialog settings as TimeSpan and DateTime fields and exposes them in whole
    /// minutes or seconds for the command line.
    /// </summary>
    public sealed class SafeRebootParameters
    {
        private TimeSpan _countdownExtensionIncrement;
        private TargetPowerState _finalState;
        private TimeSpan _forceRebootAfter;
        private TimeSpan _initialCountdown;
        private string _initiatedBy;
        private string _dialogTitleText;
        private DateTime _latestReboot;
        private TimeSpan _msWarning;
        private TimeoutOptions _optionMask;
        private bool _reboot;
        private SafeRebootRequestor _requestor;
        private string _safeRebootProgramName;

        private bool _rebootOnlyWhenNeeded;

        /// <summary>
        /// Creates a new copy of the safereboot parameters class.
        /// </summary>
        public SafeRebootParameters()
        {
            // This default name is only a placeholder label; callers are expected to set
            // SafeRebootProgramName.
            _safeRebootProgramName = "built from default values";
            _optionMask = TimeoutOptions.AllowExtendCountdown;
            _initialCountdown = TimeSpan.FromMinutes(5.0);
            _countdownExtensionIncrement = TimeSpan.FromMinutes(1.0);
            _forceRebootAfter = TimeSpan.FromMinutes(10.0);
            // The default deadline is one day and ten minutes after construction, measured in
            // local time.
            _latestReboot = DateTime.Now.AddDays(1.0).AddMinutes(10.0);
            _msWarning = TimeSpan.FromSeconds(60.0);
            // WindowsIdentity.GetCurrent reports the account of the running process, which becomes
            // the default initiator name.
            var windowsIdentity = WindowsIdentity.GetCurrent();
            _initiatedBy = windowsIdentity != null ? windowsIdentity.Name : "unidentified";

            _dialogTitleText = string.Empty;
            _reboot = true;
        }

        /// <summary>
        /// Specifies computer final state. The default is to power on.
        /// </summary>
        public TargetPowerState FinalState
        {
            get { return _finalState; }
            set { _finalState = value; }
        }
        /// <summary>
        /// Returns or sets the time that dialog is set to wait after the dialog is initialized for a user to
        /// select the OK button before automatically accepting the current time option and then performing the specified shutdown action.
        /// </summary>
        public int InitialTimeMin
        {
            // Convert.ToInt32 rounds fractional minutes to the nearest whole number with banker's
            // rounding, so 2.5 minutes becomes 2 and 3.5 becomes 4.
            get { return Convert.ToInt32(_initialCountdown.TotalMinutes); }
            set { _initialCountdown = TimeSpan.FromMinutes(value); }
        }

        /// <summary>
        /// Gets or sets the name of the person who initiated the reboot.
        /// </summary>
        public string InitiatedBy
        {
            get { return _initiatedBy; }
            set { _initiatedBy = value; }
        }

        /// <summary>
        /// Gets or sets the dialog title text.
        /// </summary>
        public string DialogTitleText
        {
            get { return _dialogTitleText; }
            set { _dialogTitleText = value; }
        }
        /// <summary>
        /// Returns or sets the date and time to perform the reboot action, if all open projects
        /// have not been saved or if other query or timeout options have been selected.
        /// </summary>
        public DateTime LatestReboot
        {
            get { return _latestReboot; }
            set { _latestReboot = value; }
        }
        /// <summary>
        /// Returns or sets the time, in seconds, that the dialog is set to wait after a reboot dialog is displayed before performing the specified reboot action,
        /// if the user has not cancelled and has not selected another option.
        /// </summary>
        public int MSWarningSec
        {
            // Seconds round the same way; only whole seconds can be set through this property, so
            // rounding matters only for values held elsewhere.
            get { return Convert.ToInt32(_msWarning.TotalSeconds); }
            set { _msWarning = TimeSpan.FromSeconds(value); }
        }
        /// <summary>
        /// Returns or sets the maximum time, in minutes, that the timeout dialog can be extended by user or programmatic selection of time extension options during the request period to allow
        /// the user to save projects or to prevent a system state change from abruptly occurring.
        /// </summary>
        public int MaxTimeMin
        {
            get { return Convert.ToInt32(_forceRebootAfter.TotalMinutes); }
            set { _forceRebootAfter = TimeSpan.FromMinutes(value); }
        }
        /// <summary>
        /// Returns or sets a value that indicates, as a bitwise value, which
        /// command options are to be made available to the user in the Safe Reboot dialog
        /// </summary>
        public TimeoutOptions OptionMask
        {
            get { return _optionMask; }
            set
            {
                _optionMask = value;
                // Clearing the extend flag also zeroes the increment, so
                // BuildCommandLineParameters then omits " -i" rather than sending an increment the
                // dialog may not offer.
                if (0 == (value & TimeoutOptions.AllowExtendCountdown))
                    _countdownExtensionIncrement = TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Returns or sets a value indicating whether the computer is rebooted.
        /// </summary>
        /// <value><c>true</c> if [reboot]; otherwise, <c>false</c>.</value>
        public bool Reboot
        {
            get { return _reboot;  }
            set { _reboot = value; }
        }

        /// <summary>
        /// Returns or sets the the requesting program (Configuration or QFE agent - only really useful for GUI circumstances)
        /// </summary>
        public SafeRebootRequestor Requestor
        {
            get { return _requestor; }
            set { _requestor = value; }
        }

        /// <summary>
        /// Gets or sets the name of the safe reboot program that displays dialogs.
        /// </summary>
        public string SafeRebootProgramName
        {
            get { return _safeRebootProgramName; }
            set { _safeRebootProgramName = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to reboot only when needed or not
        /// </summary>
        /// <value>
        ///   <c>true</c> to reboot only when needed; otherwise, <c>false</c>.
        /// </value>
        public bool RebootOnlyWhenNeeded
        {
            get { return _rebootOnlyWhenNeeded; }
            set { _rebootOnlyWhenNeeded = value; }
        }

        /// <summary>
        /// Gets or sets the time, in minutes, that the countdown is extended each time an extend countdown option is selected.
        /// Setting this to a non-zero value will enable extend countdown option flags.
        /// </summary>
        public int TimeIncrementMin
        {
            get { return Convert.ToInt32(_countdownExtensionIncrement.TotalMinutes); }
            set
            {
                _countdownExtensionIncrement = TimeSpan.FromMinutes(value);
                // This setter and OptionMask keep the extend flag and a non-zero increment in
                // step; a zero or negative value clears the flag, which OptionMask alone does not
                // do.
                if (value > 0)
                    _optionMask |= TimeoutOptions.AllowExtendCountdown;
                else
                    _optionMask &= ~TimeoutOptions.AllowExtendCountdown;
            }
        }

        /// <summary>
        /// Builds the command line parameters.
        /// </summary>
        /// <param name="schedule">The schedule.</param>
        /// <param name="windowInMinutes">The window in minutes.</param>
        public string BuildCommandLineParameters(CalvavexSchedule schedule, int windowInMinutes)
        {
            // Every switch is appended with a leading space, so the result starts with a space and
            // can be joined directly after the program name.
            var commandLineParameters = new StringBuilder(64);

            // Example: Get-DSSafeReboot -o 1 -requestor 3 -s 5 -i 1 -m 10 -d 10-29-2010 -t 14:17:37 -w 60 -power 4
        
            commandLineParameters.Append(" -o ");
            // The mask is written as its integer sum, for example AllowExtendCountdown with
            // AllowCancelReboot gives 5.
            commandLineParameters.Append((int)_optionMask);

            commandLineParameters.Append(" -requestor ");
            commandLineParameters.Append(((int)_requestor).ToString(CultureInfo.InvariantCulture));

            // Each countdown value is emitted only when non-zero, so setting InitialTimeMin,
            // TimeIncrementMin or MaxTimeMin to 0 drops the switch instead of passing 0.
            if (_initialCountdown != TimeSpan.Zero)
            {
                commandLineParameters.Append(" -s ");
                commandLineParameters.Append(InitialTimeMin.ToString(CultureInfo.InvariantCulture));
            }
            if (_countdownExtensionIncrement != TimeSpan.Zero)
            {
                commandLineParameters.Append(" -i ");
                commandLineParameters.Append(TimeIncrementMin.ToString(CultureInfo.InvariantCulture));
            }
            if (_forceRebootAfter != TimeSpan.Zero)
            {
                commandLineParameters.Append(" -m "); 
                commandLineParameters.Append(MaxTimeMin.ToString(CultureInfo.InvariantCulture));
            }
            
            // A LatestReboot of DateTime.MinValue omits both " -d" and " -t"; any other value is
            // written as local month-day-year and 24-hour time, for example 10-29-2010 and
            // 14:17:37.
            if (_latestReboot != DateTime.MinValue)
            {
                commandLineParameters.Append(" -d ");
                // The invariant culture keeps the dash separators and digits fixed whatever the
                // regional settings of the machine building the line.
                commandLineParameters.Append(_latestReboot.ToString("MM-dd-yyyy", CultureInfo.InvariantCulture));
                commandLineParameters.Append(" -t ");
                commandLineParameters.Append(_latestReboot.ToString("HH:mm:ss", CultureInfo.InvariantCulture));
            }
            // The warning time is always emitted, including 0.
            commandLineParameters.Append(" -w ");
            commandLineParameters.Append(MSWarningSec.ToString(CultureInfo.InvariantCulture));
           
            commandLineParameters.Append(" -power ");
            // The power code adds 4 when a reboot is requested to the final-state ordinal (0-3),
            // so Reboot with Shutdown gives 4 + 3 = 7 and no reboot with Running gives 0;
            // reordering TargetPowerState changes the emitted value.
            int powerValue = (_reboot ? 4 : 0) + (int) _finalState;
            commandLineParameters.Append(powerValue.ToString(CultureInfo.InvariantCulture));

            // Next line is due to this issue (SP5RP1-23121):
            // "If a script runs between 'Safe Reboot was Initiated on target machine' messages and Restart, the pending result of script execution fails with an error"
            // Add the no-reboot switch to command line to prevent reboot via win32 shutdown command
            if (FinalState == TargetPowerState.Shutdown)
                commandLineParameters.Append(" -nr");

            // If the CommandLine has a schedule maint window for the job, include these parameters in the command line
            if (schedule != null && schedule.RunType != 0 && schedule.RunType != ScheduleRunType.OnceAtNextBoot)
            {
                STSchedule stSchedule = STSchedule.CreateFromManagedSchedule(schedule);

                // The nine comma-separated schedule fields are quoted as one argument, so the
                // window length always comes first and the run time uses the invariant "u"
                // pattern, for example 2010-10-29 14:17:37Z.
                commandLineParameters.AppendFormat(CultureInfo.InvariantCulture, " -ss \"{0},{1},{2},{3},{4},{5},{6},{7},{8}\"", windowInMinutes,(int)stSchedule.RunType,
                    stSchedule.Day,stSchedule.DaysToRun,stSchedule.Duration,stSchedule.Interval,stSchedule.MonthlyDayOfWeek,(int)stSchedule.MonthlyWeek,stSchedule.RunDateTime.ToString("u",CultureInfo.InvariantCulture));   
            }

            return commandLineParameters.ToString();
        }
    }
    /// <summary>
    /// The ordinals 0-3 are added to the reboot value for " -power", so members must keep their
    /// order and values.
    /// </summary>
    public enum TargetPowerState
    {
        /// <summary>
        /// Reboots to normal, running state
        /// </summary>
        Running,
        /// <summary>
        /// Goes to sleep via restart, or via Win32_API call if not rebooting on next restart
        /// </summary>
        Sleeping,
        /// <summary>
        /// Hibernates via restart, or via Win32_API call if not rebooting on next restart
        /// </summary>
        Hibernating,
        /// <summary>
        /// Reboots intiially, and then shuts down (goes to Shutdown state after a restart)
        /// </summary>
        Shutdown
    }
    /// <summary>
    /// The values are single bits so they can be combined in OptionMask and sent as one number with
    /// " -o".
    /// </summary>
    [Flags()]
    public enum TimeoutOptions
    {
        /// <summary>
        /// Allow user or command argument to extend reboot timeout until user-specified limit is reached
        /// </summary>
        AllowExtendCountdown = 1,
        /// <summary>
        /// Allow user or command argument to cancel reboot
        /// </summary>
        AllowCancelCountdown = 2,
        /// <summary>
        /// Allow final popup window after countdown to provide option to cancel state change
        /// </summary>
        AllowCancelReboot = 4,
        /// <summary>
        /// Allow option to set and never expire a timeout  
        /// </summary>
        NoTimeout = 8
    }
}
