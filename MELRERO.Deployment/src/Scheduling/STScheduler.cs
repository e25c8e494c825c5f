using System;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

using MELRERO.Core;
using MELRERO.Core.Win32;
using MELRERO.Virtual.Interop;

namespace MELRERO.Deployment.Scheduling
{
	/// <summary>
	/// Static methods that provide access to the Resolver scheduler service.
	/// </summary>
	public static class STScheduler
	{
		/// <summary>
		/// Deletes the specified STScheduler job.
		/// </summary>
		/// <param name="machine">Name of the machine on which to delete the job.</param>
		/// <param name="schedulerPort">TCP port that the scheduler service is listening on.</param>
		/// <param name="consoleCertificate">X509 certificate of the local Resolver console, used to identify the console to remote Resolver processes.</param>
		/// <param name="jobId">ID of the job to be deleted.</param>
		/// <exception cref="ArgumentNullException">One or more required arguments are <see langword="null"/>.</exception>
		/// <exception cref="Win32Exception">An error occurred while trying to delete the job.</exception>
		public static void DeleteJob(string machine, int schedulerPort, X509Certificate consoleCertificate, int jobId)
		{
			// Only the certificate is checked here; a null machine name is passed through to the
			// native call, which decides how to treat it.
			Argument.NotNull(consoleCertificate, "consoleCertificate");

            // The casts are unchecked, so a port above 65535 wraps (65536 becomes 0) and a
            // negative job id becomes a large unsigned value rather than failing here.
            uint result = NativeMethods.STSchedulerDeleteJob(machine, (ushort)schedulerPort, consoleCertificate.Handle, (uint)jobId);

            // Any status other than Success is surfaced as a Win32Exception carrying the native
            // code, so callers see the system message for that code.
            if (result != NativeMethods.Success)
            {
                throw new Win32Exception((int)result);
            }
		}

		/// <summary>
		/// Gets a list of all jobs currently posted to the scheduler service. The job information is returned in an
		/// XML document as an array of bytes.
		/// </summary>
		/// <param name="machine">Name of the machine on which to look for jobs.</param>
		/// <param name="schedulerPort">TCP port that the scheduler service is listening on.</param>
		/// <param name="consoleCertificate">X509 certificate of the local Resolver console, used to identify the console to remote Resolver processes.</param>
		/// <returns>An array of bytes detailing the current jobs on the scheduler service.</returns>
		/// <exception cref="ArgumentNullException">One or more required arguments are <see langword="null"/>.</exception>
		/// <exception cref="Win32Exception">An error occurred while trying to get the job information.</exception>
		public static Byte[] GetJobs(string machine, int schedulerPort, X509Certificate consoleCertificate)
		{
			Argument.NotNull(consoleCertificate, "consoleCertificate");

			// The native call allocates this buffer; wrapping it in a safe handle means it is
			// released even if the copy below throws.
			SafeHGlobalBuffer jobInfo;
			UIntPtr infoSize;

            // The out buffer and size are only read after the status check, so on failure the
            // returned handle is never initialized or copied.
            uint result = NativeMethods.STSchedulerGetJobs(machine, (ushort)schedulerPort, consoleCertificate.Handle, out jobInfo, out infoSize);

            if (result != NativeMethods.Success)
            {
                throw new Win32Exception((int)result);
            }

			// Disposal happens at the end of this block, after the bytes have been copied into a
			// managed array, so the returned array stays valid.
			using (jobInfo)
			{
				// The buffer's length is set from the size reported by the native call; without
				// this ByteLength would not describe the returned data.
				jobInfo.Initialize((ulong)infoSize);
				// The int cast limits the copy to 2 GB; a larger reported size would overflow the
				// cast.
				return jobInfo.ToArray<Byte>((int)jobInfo.ByteLength);
			}
		}

		/// <summary>
		/// Gets the most recent scheduler log. The job information is returned in an
		/// XML document as an array of bytes.
		/// </summary>
		/// <param name="machine">Name of the machine on which to look for jobs.</param>
		/// <param name="schedulerPort">TCP port that the scheduler service is listening on.</param>
		/// <param name="consoleCertificate">X509 certificate of the local Resolver console, used to identify the console to remote Resolver processes.</param>
		/// <returns>An array of bytes detailing the current jobs on the scheduler service.</returns>
		/// <exception cref="ArgumentNullException">One or more required arguments are <see langword="null"/>.</exception>
		/// <exception cref="Win32Exception">An error occurred while trying to get the job information.</exception>
		public static Byte[] GetLog(string machine, int schedulerPort, X509Certificate2 consoleCertificate)
		{
			// This overload takes an X509Certificate2, unlike its siblings, but only the
			// underlying handle is used.
			Argument.NotNull(consoleCertificate, "consoleCertificate");

			// The same ownership pattern as GetJobs applies: the native side allocates, the safe
			// handle frees.
			SafeHGlobalBuffer logInfo;
			UIntPtr infoSize;

			uint result = NativeMethods.STSchedulerGetLog(machine, (ushort)schedulerPort, consoleCertificate.Handle, out logInfo, out infoSize);

			if (result != NativeMethods.Success)
			{
				throw new Win32Exception((int)result);
			}

			using (logInfo)
			{
				// The reported size must be applied before ToArray, otherwise the copy length is
				// unknown.
				logInfo.Initialize((ulong)infoSize);
				return logInfo.ToArray<Byte>((int)logInfo.ByteLength);
			}
		}

		/// <summary>
		/// Evicts the log currently held by the scheduler service.
		/// </summary>
		/// <param name="machine">Name of the machine on which to look for jobs.</param>
		/// <param name="schedulerPort">TCP port that the scheduler service is listening on.</param>
		/// <param name="consoleCertificate">X509 certificate of the local Resolver console, used to identify the console to remote Resolver processes.</param>
		/// <exception cref="ArgumentNullException">One or more required arguments are <see langword="null"/>.</exception>
		/// <exception cref="Win32Exception">An error occurred while trying to get the job information.</exception>
		public static void EvictLog(string machine, int schedulerPort, X509Certificate consoleCertificate)
		{
			Argument.NotNull(consoleCertificate, "consoleCertificate");

			uint result = NativeMethods.STSchedulerEvictLog(machine, (ushort)schedulerPort, consoleCertificate.Handle);

			if (result != NativeMethods.Success)
			{
				throw new Win32Exception((int)result);
			}
		}

		/// <summary>
		/// Reschedules a previously posted job.
		/// </summary>
		/// <param name="machine">Name of the machine on which to look for jobs.</param>
		/// <param name="schedulerPort">TCP port that the scheduler service is listening on.</param>
		/// <param name="consoleCertificate">X509 certificate of the local Resolver console, used to identify the console to remote Resolver processes.</param>
		/// <param name="jobId">ID of the job which is to be rescheduled.</param>
		/// <param name="newSchedule">New schedule for the job.</param>
		/// <exception cref="ArgumentNullException">One or more required arguments are <see langword="null"/>.</exception>
		/// <exception cref="Win32Exception">An error occurred while trying to reschedule the job.</exception>
		public static void RescheduleJob(string machine, int schedulerPort, X509Certificate consoleCertificate, int jobId, STSchedule newSchedule)
		{
			Argument.NotNull(consoleCertificate, "consoleCertificate");

			// The schedule is converted to the native struct before the call; it is passed by ref
			// so the native side reads it in place.
			NativeMethods.STSCHEDULER_PARMS schedParams = NativeMethods.ToSchedulerParams(newSchedule);

            uint result = NativeMethods.STSchedulerRescheduleJob(machine, (ushort)schedulerPort, consoleCertificate.Handle, (uint)jobId, ref schedParams);

            if (result != NativeMethods.Success)
            {
                throw new Win32Exception((int)result);
            }
		}

		/// <summary>
		/// Runs a job immediately, regardless of its schedule.
		/// </summary>
		/// <param name="machine">Name of the machine on which to look for jobs.</param>
		/// <param name="schedulerPort">TCP port that the scheduler service is listening on.</param>
		/// <param name="consoleCertificate">X509 certificate of the local Resolver console, used to identify the console to remote Resolver processes.</param>
		/// <param name="jobId">ID of the job to be run.</param>
		/// <exception cref="ArgumentNullException">One or more required arguments are <see langword="null"/>.</exception>
		/// <exception cref="Win32Exception">An error occurred while trying to run the job.</exception>
		public static void RunJob(string machine, int schedulerPort, X509Certificate consoleCertificate, int jobId)
		{
			Argument.NotNull(consoleCertificate, "consoleCertificate");

            uint result = NativeMethods.STSchedulerRunJob(machine, (ushort)schedulerPort, consoleCertificate.Handle, (uint)jobId);

            if (result != NativeMethods.Success)
            {
                throw new Win32Exception((int)result);
            }
		}

		/// <summary>
		/// Tests a domain/user/password to see if the password is valid, and the user has local logon rights.
		/// </summary>
		/// <param name="userName">User name.</param>
		/// <param name="domain">Domain (optional).</param>
		/// <param name="encryptedPassword">Encrypted form of the password to be tested.</param>
		/// <returns>The result of the test: <see langword="true"/> if the credentials appear valid, <see langword="false"/> otherwise.</returns>
		/// <exception cref="Win32Exception">An error occurred while trying to execute the test.</exception>
		/// <remarks>
		/// Note that passwords must be encrypted using the Global Password Encryption service.
		/// </remarks>
		public static Boolean TestLocalCredentials(String userName, String domain, Byte[] encryptedPassword)
		{
			Boolean success;

			// The password length is sent separately because the native side receives raw bytes; a
			// null password is sent as length zero instead of dereferencing Length.
			uint result = NativeMethods.STSchedulerTestLocalCredentials(userName, domain, encryptedPassword, 
                                                                        encryptedPassword == null ? UIntPtr.Zero : (UIntPtr)((ulong)encryptedPassword.Length),
                                                                        out success);

            if (result != NativeMethods.Success)
            {
                throw new Win32Exception((int)result);
            }

			// A Success status only means the test ran; the credential verdict is in success,
			// which can still be false.
			return success;
		}

		/// <summary>
		/// Uninstall the STScheduler service (running locally).
		/// </summary>
		/// <param name="machine">Name of the machine on which to uninstall the scheduler service.</param>
		/// <param name="userName">User name being used to contact the remote machine (optional).</param>
		/// <param name="encryptedPassword">Password for the user name (optional).</param>
		/// <param name="cleanup">Whether to delete the scheduler files, as well as the actual service.</param>
		/// <exception cref="Win32Exception">An error occurred while trying to install the scheduler service.</exception>
		/// <remarks>
		/// Note that if user name and encrypted password are specified, these will be used to connect to the service control manager,
		/// otherwise the current authentication token will be used.
		/// </remarks>
		public static void Uninstall(string machine, String userName, Byte[] encryptedPassword, bool cleanup)
		{
            // No arguments are checked here, so a null machine, user or password is handed to the
            // native side, where null user and password select the caller's own token.
            uint result = NativeMethods.STSchedulerUninstall(machine, userName, encryptedPassword,
                                                             encryptedPassword == null ? UIntPtr.Zero : (UIntPtr)((ulong)encryptedPassword.Length),
                                                             cleanup);

            if (result != NativeMethods.Success)
            {
                throw new Win32Exception((int)result);
            }
		}

		/// <summary>
		/// Install the STScheduler service (running locally).
		/// </summary>
		/// <param name="machine">Name of the machine on which to install the scheduler service.</param>
		/// <param name="userName">User name being used to contact the remote machine (optional).</param>
		/// <param name="encryptedPassword">Password for the user name (optional).</param>
		/// <param name="schedulerPort">TCP port to use for the scheduler.</param>
		/// <param name="consoleCertificate">X509 certificate of the local Resolver console, used to identify the console to remote Resolver processes.</param>
		/// <param name="localDataFiles">Directory on the target machine hosting Resolver data files.</param>
		/// <param name="schedulerDisposition">STSCHED service disposition.</param>
		/// <param name="installDirectory">Optional installation directory for scheduler files.</param>
		/// <param name="retrieveMachineCertificate">If this is <see langword="true"/> then the machine certificate of the remote Resolver process will be returned, otherwise
		/// the method will return <see langword="null"/>.</param>
		/// <returns>
		/// If <paramref name="retrieveMachineCertificate"/> is <see langword="true"/>, an <see cref="System.Security.Cryptography.X509Certificates.X509Certificate2"/> is returned, containing the 
		/// X509 certificate for the remote Resolver machine. This is used for encrypting communications between the Resolver console and the remote machine.<br />
		/// If <paramref name="retrieveMachineCertificate"/> is <see langword="false"/>, this method always returns <see langword="null"/>.
		/// </returns>
		/// <exception cref="Win32Exception">An error occurred while trying to install the scheduler service.</exception>
		/// <remarks>
		/// Note that if user name and encrypted password are specified, these will be used to connect to the service control manager,
		/// otherwise the current authentication token will be used.
		/// </remarks>
		public static X509Certificate2 Install(string machine, String userName, Byte[] encryptedPassword, int schedulerPort,
												X509Certificate consoleCertificate, String localDataFiles, SchedulerDisposition schedulerDisposition,
												String installDirectory, Boolean retrieveMachineCertificate)
		{
			// The certificate is required in both branches, so it is checked before choosing which
			// native overload to call.
			Argument.NotNull(consoleCertificate, "consoleCertificate");

			// Two native calls are used because the certificate out parameter must be either a
			// real handle or a null pointer; passing IntPtr.Zero tells the native side not to
			// return one.
			if (retrieveMachineCertificate)
			{
				SafeCertContextHandle certContextHandle;

				uint result = NativeMethods.STSchedulerInstall(machine, userName, encryptedPassword, 
                                                               encryptedPassword == null ? UIntPtr.Zero : (UIntPtr)((ulong)encryptedPassword.Length),
                                                               (ushort)schedulerPort, consoleCertificate.Handle, localDataFiles, (NativeMethods.SCHED_DISPOSITION)schedulerDisposition,
																installDirectory, out certContextHandle);

				if (result != NativeMethods.Success)
				{
					throw new Win32Exception((int)result);
				}

				// The native certificate context is released once it has been converted, so the
				// returned X509Certificate2 must not depend on the handle staying open.
				using (certContextHandle)
				{
					// Convert the scheduler certificate handle from unmanaged  code into a .NET X509Certificate2, 
					// then return to the caller.
					return certContextHandle.ToX509Certificate();
				}
			}
			else
			{
                // This overload passes IntPtr.Zero for the certificate, so nothing is allocated
                // that would need freeing.
                uint result = NativeMethods.STSchedulerInstall(machine, userName, encryptedPassword,
                                                               encryptedPassword == null ? UIntPtr.Zero : (UIntPtr)((ulong)encryptedPassword.Length),
                                                               (ushort)schedulerPort, consoleCertificate.Handle, localDataFiles, (NativeMethods.SCHED_DISPOSITION)schedulerDisposition,
                                                               installDirectory, IntPtr.Zero);

                if (result != NativeMethods.Success)
                {
                    throw new Win32Exception((int)result);
                }

				// Null here means success without a certificate, not failure; failures always
				// throw above.
				return null;
			}
		}

		/// <summary>
		/// Install the STScheduler service (running locally).
		/// </summary>
		/// <param name="displayName">Display name for the VM.</param>
		/// <param name="virtualMachineHandle">Virtual Machine Handle</param>
		/// <param name="schedulerPort">TCP port to use for the scheduler.</param>
		/// <param name="consoleCertificate">X509 certificate of the local Resolver console, used to identify the console to remote Resolver processes.</param>
		/// <param name="localDataFiles">Directory on the target machine hosting Resolver data files.</param>
		/// <param name="schedulerDisposition">STSCHED service disposition.</param>
		/// <param name="installDirectory">Optional installation directory for scheduler files.</param>
		/// <exception cref="Win32Exception">An error occurred while trying to install the scheduler service.</exception>
		public static void Install(String displayName, SafeVirtualMachineHandle virtualMachineHandle, int schedulerPort,
												X509Certificate consoleCertificate, String localDataFiles, SchedulerDisposition schedulerDisposition,
												String installDirectory)
		{
			Argument.NotNull(consoleCertificate, "consoleCertificate");

			// This overload targets a virtual machine handle rather than a machine name and takes
			// no credentials, so no password length is computed.
			uint result = NativeMethods.STSchedulerInstallOffline(displayName, virtualMachineHandle, (ushort)schedulerPort,
			                                                      consoleCertificate.Handle, localDataFiles,
			                                                      (NativeMethods.SCHED_DISPOSITION) schedulerDisposition,
			                                                      installDirectory);

			if (result != NativeMethods.Success)
			{
				throw new Win32Exception((int) result);
			}
		}

		/// <summary>
		/// Installs the STScheduler service (running locally) if this is a not already installed
		/// or retrieves the machine certificate if already installed.
		/// </summary>
		/// <param name="machine">Name of the machine on which to install the scheduler service.</param>
		/// <param name="userName">User name being used to contact the remote machine (optional).</param>
		/// <param name="encryptedPassword">Password for the user name (optional).</param>
		/// <param name="schedulerPort">TCP port to use for the scheduler.</param>
		/// <param name="consoleCertificate">X509 certificate of the local Resolver console, used to identify the console to remote Resolver processes.</param>
		/// <param name="localDataFiles">Directory on the target machine hosting Resolver data files.</param>
		/// <param name="installDirectory">Optional installation directory for scheduler files.</param>
		/// <returns>
		/// An <see cref="System.Security.Cryptography.X509Certificates.X509Certificate2"/> is returned, containing the X509 certificate for the remote Resolver machine.
		/// This is used for encrypting communications between the Resolver console and the remote machine.
		/// </returns>
		/// <exception cref="Win32Exception">An error occurred while trying to install the scheduler service.</exception>
		/// <remarks>
		/// Note that if user name and encrypted password are specified, these will be used to connect to the service control manager,
		/// otherwise the current authentication token will be used.
		/// </remarks>
		public static X509Certificate2 InstallOrRetrieveRemoteCertificate(string machine, String userName, Byte[] encryptedPassword, int schedulerPort,
												X509Certificate consoleCertificate, String localDataFiles, String installDirectory)
		{
			Argument.NotNull(consoleCertificate, "consoleCertificate");

			// Unlike Install, a certificate handle is always requested, so the result is never
			// null on success.
			SafeCertContextHandle certContextHandle;

			uint result = NativeMethods.STSchedulerInstallOrRetrieveRemoteCertificate(machine, userName, encryptedPassword,
                                                                                      encryptedPassword == null ? UIntPtr.Zero : (UIntPtr)((ulong)encryptedPassword.Length),
                                                                                      (ushort)schedulerPort, consoleCertificate.Handle, localDataFiles,
														                              installDirectory, out certContextHandle);

            if (result != NativeMethods.Success)
            {
                throw new Win32Exception((int)result);
            }

			// The handle is disposed after conversion, matching the pattern in Install.
			using (certContextHandle)
			{
				// Convert the scheduler certificate handle from unmanaged  code into a .NET X509Certificate2, 
				// then return to the caller.
				return certContextHandle.ToX509Certificate();
			}
		}

		/// <summary>
		/// Schedules a job (a command line that the scheduler should execute on a pre-determined schedule).
		/// </summary>
		/// <param name="machine">Name of the machine on which to look for jobs.</param>
		/// <param name="schedulerPort">TCP port that the scheduler service is listening on.</param>
		/// <param name="consoleCertificate">X509 certificate of the local Resolver console, used to identify the console to remote Resolver processes.</param>
		/// <param name="jobName">Name of the job. This name will appear in the scheduler log.</param>
		/// <param name="command">Command that the scheduler service should use to launch the command.</param>
		/// <param name="parameters">Command line arguments to pass to the command (optional).</param>
		/// <param name="workingDirectory">Working directory in which to start the job (optional).</param>
		/// <param name="runAs">How the job should be executed (as LocalSystem, or as LocalService, or using specified credentials).</param>
		/// <param name="userName">User name to use to execute the job (only used if <paramref name="runAs"/> is <see cref="MELRERO.Deployment.Scheduling.STScheduleRunAccount.SpecifiedUser"/>.</param>
		/// <param name="domain">Domain to use to execute the job (only used if <paramref name="runAs"/> is <see cref="MELRERO.Deployment.Scheduling.STScheduleRunAccount.SpecifiedUser"/>.</param>
		/// <param name="encryptedPassword">Password to use to execute the job (only used if <paramref name="runAs"/> is <see cref="MELRERO.Deployment.Scheduling.STScheduleRunAccount.SpecifiedUser"/>.</param>
		/// <param name="schedule">Details of the schedule for the job.</param>
		/// <exception cref="ArgumentNullException">One or more required arguments are <see langword="null"/>.</exception>
		/// <exception cref="Win32Exception">An error occurred while trying to schedule the job.</exception>
		public static void ScheduleJob(string machine, int schedulerPort, X509Certificate consoleCertificate, String jobName, String command, String parameters,
									String workingDirectory, STScheduleRunAccount runAs, String userName, String domain, Byte[] encryptedPassword, STSchedule schedule)
		{
			Argument.NotNull(consoleCertificate, "consoleCertificate");

			// The schedule is converted first so that the struct can be passed by ref to the
			// native call.
			NativeMethods.STSCHEDULER_PARMS schedParams = NativeMethods.ToSchedulerParams(schedule);

		    // The native call returns the new job id, but this method discards it, so callers
		    // cannot look up the job they just scheduled.
		    uint jobId;

            // The run account enum is cast straight to the native RUN_AS value, so both enums must
            // keep the same numeric order. The null argument is an optional native parameter left
            // unset.
            uint result = NativeMethods.STSchedulerScheduleJob(machine, (ushort)schedulerPort, consoleCertificate.Handle, jobName, command,
                                                               parameters, workingDirectory, (NativeMethods.RUN_AS)runAs, userName, domain, encryptedPassword,
                                                               encryptedPassword == null ? UIntPtr.Zero : (UIntPtr)((ulong)encryptedPassword.Length),
                                                               ref schedParams, null, out jobId);

            if (result != NativeMethods.Success)
            {
                throw new Win32Exception((int)result);
            }
		}

		/// <summary>
		/// Schedules a job (a command line that the scheduler should execute on a pre-determined schedule).
		/// </summary>
		/// <param name="virtualMachineHandle">Virtual Machine Handle</param>
		/// <param name="consoleCertificate">X509 certificate of the local Resolver console, used to identify the console to remote Resolver processes.</param>
		/// <param name="jobName">Name of the job. This name will appear in the scheduler log.</param>
		/// <param name="command">Command that the scheduler service should use to launch the command.</param>
		/// <param name="parameters">Command line arguments to pass to the command (optional).</param>
		/// <param name="workingDirectory">Working directory in which to start the job (optional).</param>
		/// <param name="schedule">Details of the schedule for the job.</param>
		/// <exception cref="ArgumentNullException">One or more required arguments are <see langword="null"/>.</exception>
		/// <exception cref="Win32Exception">An error occurred while trying to schedule the job.</exception>
		/// <remarks>
		/// Note that jobs scheduled this way must be executed with the credentials of the local system.
		/// </remarks>
		public static void ScheduleJob(SafeVirtualMachineHandle virtualMachineHandle, X509Certificate consoleCertificate, String jobName, String command, String parameters,
				 String workingDirectory, STSchedule schedule)
		{
			Argument.NotNull(consoleCertificate, "consoleCertificate");

			// The offline call takes no run account or credentials, so the job runs under the
			// local system account as stated in the remarks.
			NativeMethods.STSCHEDULER_PARMS schedParams = NativeMethods.ToSchedulerParams(schedule);

			// Unlike the machine overload, no port is passed; the job is written through the
			// virtual machine handle.
			uint result = NativeMethods.STSchedulerScheduleJobOffline(virtualMachineHandle, consoleCertificate.Handle, jobName, command,
																	parameters, workingDirectory, ref schedParams);

			if (result != NativeMethods.Success)
			{
				throw new Win32Exception((int)result);
			}
		}
	}
}
