using System;
using System.Runtime.InteropServices;
using MELRERO.Core.Win32;
using MELRERO.Virtual.Interop;

namespace MELRERO.Deployment.Scheduling
{
	/// <summary>
	/// Platform invoke declarations of the scheduler DLL, which installs and drives the remote scheduler service.
	/// </summary>
	internal static class NativeMethods
	{
		private const string SchedulerDll = "STScheduler.dll";

		/// <summary>
		/// The status that the scheduler functions return on success; any other value is a Win32 error code.
		/// </summary>
		internal const uint Success = 0;

		/// <summary>
		/// The account that a scheduled job runs as; same order as <see cref="STScheduleRunAccount"/>.
		/// </summary>
		internal enum RUN_AS
		{
			RUN_AS_LOCAL_SYSTEM,
			RUN_AS_LOCAL_SERVICE,
			RUN_AS_NETWORK_SERVICE,
			RUN_AS_SPECIFIED_USER,
			RUN_AS_CONSOLE_USER
		}

		/// <summary>
		/// What becomes of the scheduler service after the call; same order as <see cref="SchedulerDisposition"/>.
		/// </summary>
		internal enum SCHED_DISPOSITION
		{
			SCHED_DISPOSITION_NONE,
			SCHED_DISPOSITION_LEAVE_RUNNING,
			SCHED_DISPOSITION_STOP,
			SCHED_DISPOSITION_REMOVE
		}

		/// <summary>
		/// The schedule of a job, as the scheduler service reads it; the fields of <see cref="STSchedule"/>.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct STSCHEDULER_PARMS
		{
			internal STScheduleRunType RunType;
			/// <summary>The run time as a Windows file time.</summary>
			internal long RunTime;
			internal int Interval;
			internal int Day;
			internal int DaysToRun;
			internal int MonthlyDayOfWeek;
			internal STScheduleWeekOfMonth MonthlyWeek;
			internal int Duration;
		}

		/// <summary>
		/// Converts a schedule to the structure passed to the scheduler service.
		/// </summary>
		internal static STSCHEDULER_PARMS ToSchedulerParams(STSchedule schedule)
		{
			if (schedule == null)
			{
				throw new ArgumentNullException(nameof(schedule));
			}

			return new STSCHEDULER_PARMS
			{
				RunType = schedule.RunType,
				// The clock value is sent unchanged; the run type says whether it is UTC or local time.
				RunTime = DateTime.SpecifyKind(schedule.RunDateTime, DateTimeKind.Utc).ToFileTimeUtc(),
				Interval = schedule.Interval,
				Day = schedule.Day,
				DaysToRun = schedule.DaysToRun,
				MonthlyDayOfWeek = schedule.MonthlyDayOfWeek,
				MonthlyWeek = schedule.MonthlyWeek,
				Duration = schedule.Duration
			};
		}

		[DllImport(SchedulerDll, CharSet = CharSet.Unicode)]
		internal static extern uint STSchedulerDeleteJob(string machine, ushort schedulerPort, IntPtr consoleCertificate, uint jobId);

		[DllImport(SchedulerDll, CharSet = CharSet.Unicode)]
		internal static extern uint STSchedulerGetJobs(string machine, ushort schedulerPort, IntPtr consoleCertificate, out SafeHGlobalBuffer jobInfo, out UIntPtr infoSize);

		[DllImport(SchedulerDll, CharSet = CharSet.Unicode)]
		internal static extern uint STSchedulerGetLog(string machine, ushort schedulerPort, IntPtr consoleCertificate, out SafeHGlobalBuffer logInfo, out UIntPtr infoSize);

		[DllImport(SchedulerDll, CharSet = CharSet.Unicode)]
		internal static extern uint STSchedulerEvictLog(string machine, ushort schedulerPort, IntPtr consoleCertificate);

		[DllImport(SchedulerDll, CharSet = CharSet.Unicode)]
		internal static extern uint STSchedulerRescheduleJob(string machine, ushort schedulerPort, IntPtr consoleCertificate, uint jobId, ref STSCHEDULER_PARMS schedule);

		[DllImport(SchedulerDll, CharSet = CharSet.Unicode)]
		internal static extern uint STSchedulerRunJob(string machine, ushort schedulerPort, IntPtr consoleCertificate, uint jobId);

		[DllImport(SchedulerDll, CharSet = CharSet.Unicode)]
		internal static extern uint STSchedulerTestLocalCredentials(string userName, string domain, byte[] encryptedPassword, UIntPtr encryptedPasswordLength,
			[MarshalAs(UnmanagedType.Bool)] out bool success);

		[DllImport(SchedulerDll, CharSet = CharSet.Unicode)]
		internal static extern uint STSchedulerUninstall(string machine, string userName, byte[] encryptedPassword, UIntPtr encryptedPasswordLength,
			[MarshalAs(UnmanagedType.Bool)] bool cleanup);

		[DllImport(SchedulerDll, CharSet = CharSet.Unicode)]
		internal static extern uint STSchedulerInstall(string machine, string userName, byte[] encryptedPassword, UIntPtr encryptedPasswordLength, ushort schedulerPort,
			IntPtr consoleCertificate, string localDataFiles, SCHED_DISPOSITION schedulerDisposition, string installDirectory, out SafeCertContextHandle machineCertificate);

		[DllImport(SchedulerDll, CharSet = CharSet.Unicode)]
		internal static extern uint STSchedulerInstall(string machine, string userName, byte[] encryptedPassword, UIntPtr encryptedPasswordLength, ushort schedulerPort,
			IntPtr consoleCertificate, string localDataFiles, SCHED_DISPOSITION schedulerDisposition, string installDirectory, IntPtr machineCertificate);

		[DllImport(SchedulerDll, CharSet = CharSet.Unicode)]
		internal static extern uint STSchedulerInstallOffline(string displayName, SafeVirtualMachineHandle virtualMachine, ushort schedulerPort,
			IntPtr consoleCertificate, string localDataFiles, SCHED_DISPOSITION schedulerDisposition, string installDirectory);

		[DllImport(SchedulerDll, CharSet = CharSet.Unicode)]
		internal static extern uint STSchedulerInstallOrRetrieveRemoteCertificate(string machine, string userName, byte[] encryptedPassword, UIntPtr encryptedPasswordLength,
			ushort schedulerPort, IntPtr consoleCertificate, string localDataFiles, string installDirectory, out SafeCertContextHandle machineCertificate);

		[DllImport(SchedulerDll, CharSet = CharSet.Unicode)]
		internal static extern uint STSchedulerScheduleJob(string machine, ushort schedulerPort, IntPtr consoleCertificate, string jobName, string command,
			string parameters, string workingDirectory, RUN_AS runAs, string userName, string domain, byte[] encryptedPassword, UIntPtr encryptedPasswordLength,
			ref STSCHEDULER_PARMS schedule, string reserved, out uint jobId);

		[DllImport(SchedulerDll, CharSet = CharSet.Unicode)]
		internal static extern uint STSchedulerScheduleJobOffline(SafeVirtualMachineHandle virtualMachine, IntPtr consoleCertificate, string jobName, string command,
			string parameters, string workingDirectory, ref STSCHEDULER_PARMS schedule);
	}
}
