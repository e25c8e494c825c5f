/*
 * Schedules jobs and sets up scheduling on target machines reached through a
 * TargetMachineConnection. Each public entry point casts connection.TargetMachine to a capability
 * interface (IRemoteSchedulerCertificateControl, ISchedulerControl or INetworkNode) and throws
 * DeploymentException when the machine lacks it. The certificate-based paths hand the work to that
 * interface. The task-folder overload of ScheduleTask drives a scheduler service itself: it checks
 * the "schedule" service, writes an XML instruction file and copies it with the STSchedEx
 * executable into a Scheduler folder. It then runs the service once with the altsched argument,
 * restores the service's previous state and reads back a result file whose status element decides
 * success.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.ServiceProcess;
using System.Threading;
using System.Xml;
using MELRERO.Core;
using MELRERO.Core.Win32;
using MELRERO.Deployment.Distribution.Properties;
using MELRERO.Deployment.Scheduling;
using MELRERO.Engines;

namespace MELRERO.Deployment.Distribution
{
    public static class SchedulerMachineDeployment
    {
        #region Static Fields
        /// <summary>
        /// Name of the executable taken from context.InfrastructureFilesDirectory, and also the
        /// file name it gets in the target Scheduler folder; a service created on the target points
        /// at this copy.
        /// </summary>
        private const string AlternateScheduleFile = "STSchedEx.exe";
        /// <summary>
        /// File name that the local temporary instruction XML is given on the target.
        /// </summary>
        private const string ScheduleConfig = "HFSched.cfg";
        /// <summary>
        /// File name of the XML read back after the service run; its status element decides the
        /// outcome.
        /// </summary>
        private const string ScheduleResult = "HFSched.his";
        /// <summary>
        /// Start argument passed to the service for the one scheduling run; restarting a previously
        /// running service afterwards passes no argument.
        /// </summary>
        private const string SchedulerServiceAlternateSchedulingParameter = "altsched";
        private const string SchedulerServiceDisplayName = "MELRERO Remote Scheduler Service";
        /// <summary>
        /// Used for the existence check, creation, start, stop and deletion of the service on the
        /// target.
        /// </summary>
        private const string SchedulerServiceName = "STSchedEx";
        /// <summary>
        /// Service that must be running on the target before the task-folder ScheduleTask copies
        /// anything.
        /// </summary>
        private const string TaskSchedulerServiceName = "schedule";
        #endregion

        #region Exported Members
        /// <summary>
        /// Returns whatever the machine's IRemoteSchedulerCertificateControl implementation
        /// returns; from the context only InfrastructureFilesDirectory is passed on. A null issuer
        /// certificate, or a machine without that interface, ends in DeploymentException.
        /// </summary>
        public static X509Certificate2 InstallOrRetrieveRemoteCertificate(TargetMachineConnection connection, DeploymentContext context, X509Certificate issuerCertificate, int schedulerPort, ConnectionMethod connectionMethod)
        {
            Argument.NotNull(connection, "connection");
            Argument.NotNull(context, "context");

            if (issuerCertificate == null)
            {
                throw new DeploymentException(Resources.IssuerCertificateNull);
            }

            var remoteSchedulerControl = connection.TargetMachine as IRemoteSchedulerCertificateControl;

            if (remoteSchedulerControl == null)
            {
                throw new DeploymentException(Resources.RemoteSchedulerCertificateControlNotSupported);
            }

            return remoteSchedulerControl.InstallOrRetrieveRemoteCertificate(schedulerPort,
                                                                             connectionMethod,
                                                                             issuerCertificate,
                                                                             context.InfrastructureFilesDirectory);
        }

        /// <summary>
        /// Schedules through the machine's ISchedulerControl using the issuer certificate. The
        /// command is resolved to a path on the target and its directory becomes the working
        /// directory, so a resolved C:\Tools\run.exe starts in C:\Tools; this overload always
        /// requests STScheduleRunAccount.ConsoleUser as the run account.
        /// </summary>
        public static void ScheduleTask(TargetMachineConnection connection, DeploymentContext context, X509Certificate issuerCertificate, string jobName, int schedulerPort, TargetFile command, string parameters, STSchedule schedule)
        {
            Argument.NotNull(connection, "connection");
            Argument.NotNull(context, "context");

            if (issuerCertificate == null)
            {
                throw new DeploymentException(Resources.ConsoleCertificateNull);
            }

            var schedulerControl = connection.TargetMachine as ISchedulerControl;

            if (schedulerControl == null)
            {
                throw new DeploymentException(Resources.SchedulerControlNotSupported);
            }

            string targetFile = MachineDeployment.ResolveTargetFile(connection, command);
            string workingDirectory = Path.GetDirectoryName(targetFile);
            schedulerControl.ScheduleJob(schedulerPort, issuerCertificate, jobName, targetFile, parameters, workingDirectory, STScheduleRunAccount.ConsoleUser, schedule);
        }

        /// <summary>
        /// Schedules through the copied STSchedEx service instead of a certificate channel; the
        /// machine must be an INetworkNode because its NodeName is the machine name given to the
        /// service controllers.
        /// </summary>
        public static void ScheduleTask(TargetMachineConnection connection, DeploymentContext context, string destinationDirectory, string jobName, TargetFile command, string parameters, string taskFolderPath, STSchedule schedule)
        {
            Argument.NotNull(connection, "connection");
            Argument.NotNull(context, "context");

            var machine = connection.TargetMachine as INetworkNode;

            if (machine == null)
            {
                throw new DeploymentException(Resources.TargetMachineNotAddressable);
            }

            // Checked first, so nothing is copied or created on a machine whose task scheduler
            // service is not running.
            VerifyTaskSchedulerIsRunning(machine.NodeName);
            ScheduleWithRemoteService(connection, context, destinationDirectory, jobName, machine.NodeName, command, parameters, taskFolderPath, schedule);
        }

        /// <summary>
        /// Installs the scheduler through ISchedulerControl.InstallScheduler and returns its
        /// certificate result; schedulerDisposition, installDirectory and
        /// retrieveMachineCertificate pass through unchanged, and the same null-certificate and
        /// capability checks as the certificate ScheduleTask apply.
        /// </summary>
        public static X509Certificate2 SetupCalvavexScheduler(TargetMachineConnection connection, DeploymentContext context, int schedulerPort, ConnectionMethod connectionMethod, SchedulerDisposition schedulerDisposition, bool retrieveMachineCertificate, string installDirectory, X509Certificate issuerCertificate)
        {
            Argument.NotNull(connection, "connection");
            Argument.NotNull(context, "context");

            if (issuerCertificate == null)
            {
                throw new DeploymentException(Resources.ConsoleCertificateNull);
            }

            var schedulerControl = connection.TargetMachine as ISchedulerControl;

            if (schedulerControl == null)
            {
                throw new DeploymentException(Resources.SchedulerControlNotSupported);
            }

            return schedulerControl.InstallScheduler(schedulerPort, connectionMethod, issuerCertificate, context.InfrastructureFilesDirectory, schedulerDisposition, installDirectory, retrieveMachineCertificate);
        }
        #endregion

        /// <summary>
        /// Waits for and validates the result file. It polls once a second up to 15 times, about 15
        /// seconds, then reads the file whether or not it appeared; a still missing file surfaces
        /// as FileNotFoundException from XmlReader.Create and becomes DeploymentException.
        /// </summary>
        static void CheckSchedulingStatus(TargetMachineConnection connection, string statusFileName)
        {
            string displayName = connection.TargetMachine.DisplayName;

            for (int retryCount = 0; retryCount < 15; retryCount++)
            {
                if (File.Exists(statusFileName))
                {
                    break;
                }

                Thread.Sleep(TimeSpan.FromSeconds(1));
            }

            try
            {
                // With XmlResolver set to null the reader resolves no external resources
                // referenced by the result file.
                using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(statusFileName, new XmlReaderSettings() { XmlResolver = null }))
                {
                    reader.MoveToContent();

                    // The first status element anywhere below the root is used; without one the
                    // run counts as failed.
                    if (!reader.ReadToDescendant("status"))
                    {
                        Trace.Error("Scheduling failed (no status element) - {0}", displayName);
                        throw new DeploymentException(Resources.SchedulingFailed);
                    }

                    // Reading the content moves the reader past status, so statusMsg is found only
                    // as a later sibling of status; it is optional and used only in the trace
                    // text.
                    int status = reader.ReadElementContentAsInt();

                    string statusMessage = String.Empty;

                    if (reader.ReadToNextSibling("statusMsg"))
                    {
                        statusMessage = reader.ReadElementContentAsString();
                    }

                    // Zero is the only success value; for example status 5 logs the code and
                    // message and throws DeploymentException.
                    if (status != 0)
                    {
                        Trace.Error("Scheduling failed ({0}, {1}) - {2}", status, statusMessage, displayName);
                        throw new DeploymentException(Resources.SchedulingFailed);
                    }

                    Trace.Information("Scheduling succeeded - {0}", displayName);
                }
            }
            catch (FileNotFoundException)
            {
                throw new DeploymentException(Resources.SchedulingFailed);
            }
        }

        /// <summary>
        /// Writes the child elements of the hfSched root for one job; the caller writes the root
        /// start and end around this call. Each run type writes a type name plus the year, month,
        /// day, hour and minute of RunDateTime, except OnReboot, which writes only its type, and
        /// then the shared name, command, params, taskFolderPath and delayImmediate elements
        /// follow. An unlisted run type throws ArgumentException before any shared element is
        /// written.
        /// </summary>
        static void CreateScheduleInstructions(string jobName, string command, string parameters, STSchedule schedule, string taskFolderPath, XmlWriter writer)
        {
            switch (schedule.RunType)
            {
                // Immediate and OneTime write the same fields and differ only in the type value.
                case STScheduleRunType.Immediate:
                    {
                        writer.WriteElementString("type", "immediate");
                        writer.WriteElementString("year", XmlConvert.ToString(schedule.RunDateTime.Year));
                        writer.WriteElementString("month", XmlConvert.ToString(schedule.RunDateTime.Month));
                        writer.WriteElementString("day", XmlConvert.ToString(schedule.RunDateTime.Day));
                        writer.WriteElementString("hour", XmlConvert.ToString(schedule.RunDateTime.Hour));
                        writer.WriteElementString("min", XmlConvert.ToString(schedule.RunDateTime.Minute));
                        break;
                    }
                case STScheduleRunType.OneTime:
                    {
                        writer.WriteElementString("type", "once");
                        writer.WriteElementString("year", XmlConvert.ToString(schedule.RunDateTime.Year));
                        writer.WriteElementString("month", XmlConvert.ToString(schedule.RunDateTime.Month));
                        writer.WriteElementString("day", XmlConvert.ToString(schedule.RunDateTime.Day));
                        writer.WriteElementString("hour", XmlConvert.ToString(schedule.RunDateTime.Hour));
                        writer.WriteElementString("min", XmlConvert.ToString(schedule.RunDateTime.Minute));
                        break;
                    }
                case STScheduleRunType.Daily:
                    {
                        writer.WriteElementString("type", "daily");
                        writer.WriteElementString("year", XmlConvert.ToString(schedule.RunDateTime.Year));
                        writer.WriteElementString("month", XmlConvert.ToString(schedule.RunDateTime.Month));
                        writer.WriteElementString("day", XmlConvert.ToString(schedule.RunDateTime.Day));
                        writer.WriteElementString("hour", XmlConvert.ToString(schedule.RunDateTime.Hour));
                        writer.WriteElementString("min", XmlConvert.ToString(schedule.RunDateTime.Minute));
                        // interval takes schedule.Interval for daily and weekly schedules; weekly
                        // also adds daysToRun from DaysToRun.
                        writer.WriteElementString("interval", XmlConvert.ToString(schedule.Interval));
                        break;
                    }
                case STScheduleRunType.Weekly:
                    {
                        writer.WriteElementString("type", "weekly");
                        writer.WriteElementString("year", XmlConvert.ToString(schedule.RunDateTime.Year));
                        writer.WriteElementString("month", XmlConvert.ToString(schedule.RunDateTime.Month));
                        writer.WriteElementString("day", XmlConvert.ToString(schedule.RunDateTime.Day));
                        writer.WriteElementString("hour", XmlConvert.ToString(schedule.RunDateTime.Hour));
                        writer.WriteElementString("min", XmlConvert.ToString(schedule.RunDateTime.Minute));
                        writer.WriteElementString("interval", XmlConvert.ToString(schedule.Interval));
                        writer.WriteElementString("daysToRun", XmlConvert.ToString(schedule.DaysToRun));
                        break;
                    }
                case STScheduleRunType.MonthlyByDay:
                    {
                        writer.WriteElementString("type", "monthlyByDate");
                        writer.WriteElementString("year", XmlConvert.ToString(schedule.RunDateTime.Year));
                        writer.WriteElementString("month", XmlConvert.ToString(schedule.RunDateTime.Month));
                        writer.WriteElementString("day", XmlConvert.ToString(schedule.RunDateTime.Day));
                        writer.WriteElementString("hour", XmlConvert.ToString(schedule.RunDateTime.Hour));
                        writer.WriteElementString("min", XmlConvert.ToString(schedule.RunDateTime.Minute));
                        // The monthly types write a fixed interval of 4095 instead of
                        // schedule.Interval.
                        writer.WriteElementString("interval", XmlConvert.ToString(4095));
                        // daysToRun sets one bit for the day of the month: Day 1 gives 1, Day 3
                        // gives 1 << 2 = 4.
                        writer.WriteElementString("daysToRun", XmlConvert.ToString((1 << (schedule.Day - 1))));
                        break;
                    }
                case STScheduleRunType.MonthlyByWeek:
                    {
                        writer.WriteElementString("type", "monthlyByDayAndWeek");
                        writer.WriteElementString("year", XmlConvert.ToString(schedule.RunDateTime.Year));
                        writer.WriteElementString("month", XmlConvert.ToString(schedule.RunDateTime.Month));
                        writer.WriteElementString("day", XmlConvert.ToString(schedule.RunDateTime.Day));
                        writer.WriteElementString("hour", XmlConvert.ToString(schedule.RunDateTime.Hour));
                        writer.WriteElementString("min", XmlConvert.ToString(schedule.RunDateTime.Minute));
                        writer.WriteElementString("interval", XmlConvert.ToString(4095));
                        // daysToRun takes MonthlyDayOfWeek as it is, and week is the numeric value
                        // of MonthlyWeek.
                        writer.WriteElementString("daysToRun", XmlConvert.ToString(schedule.MonthlyDayOfWeek));
                        writer.WriteElementString("week", XmlConvert.ToString((int)schedule.MonthlyWeek));
                        break;
                    }
                // TimeRepeat is written as a weekly schedule with fixed interval 1 and fixed
                // daysToRun 62; schedule.Interval and DaysToRun are not used here.
                case STScheduleRunType.TimeRepeat:
                    {
                        writer.WriteElementString("type", "weekly");
                        writer.WriteElementString("year", XmlConvert.ToString(schedule.RunDateTime.Year));
                        writer.WriteElementString("month", XmlConvert.ToString(schedule.RunDateTime.Month));
                        writer.WriteElementString("day", XmlConvert.ToString(schedule.RunDateTime.Day));
                        writer.WriteElementString("hour", XmlConvert.ToString(schedule.RunDateTime.Hour));
                        writer.WriteElementString("min", XmlConvert.ToString(schedule.RunDateTime.Minute));
                        writer.WriteElementString("interval", XmlConvert.ToString(1));
                        writer.WriteElementString("daysToRun", XmlConvert.ToString(62));
                        break;
                    }
                case STScheduleRunType.OnReboot:
                    {
                        // No date, time or interval is written for reboot schedules.
                        writer.WriteElementString("type", "atReboot");
                        break;
                    }
                default:
                    {
                        throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, "This schedule type ('{0}') is not supported for Microsoft/Alternate Scheduler", schedule.RunType), TaskSchedulerServiceName);
                    }
            }

            writer.WriteElementString("name", jobName);
            writer.WriteElementString("command", command);
            writer.WriteElementString("params", parameters);
            writer.WriteElementString("taskFolderPath", taskFolderPath);
            // delayImmediate is written as 0 for every run type.
            writer.WriteElementString("delayImmediate", "0");
        }

        /// <summary>
        /// Runs one scheduling pass through the STSchedEx service on machineName. The order
        /// matters: the instruction file and executable are copied first, the old result file is
        /// removed, the service runs with altsched and is awaited until it stops, its earlier state
        /// is restored, and only then is the result checked.
        /// </summary>
        static void ScheduleWithRemoteService(TargetMachineConnection connection, DeploymentContext context, string destinationDirectory, string jobName, string machineName, TargetFile command, string parameters, string taskFolderPath, STSchedule schedule)
        {
            Trace.Verbose("Creating schedule for job '{0}' on machine '{1}'.", jobName, machineName);

            // A local temporary file holds the XML until it is copied; the finally block deletes
            // it whether writing or copying succeeds or fails.
            string scheduleTempFile = Path.GetTempFileName();

            // Files to copy for the instruction file and the scheduler executable.
            var filesToCopy = new List<FileToCopy>();

            // Both files land in destinationDirectory\Scheduler as absolute target paths, so the
            // exe path given to a newly created service matches where it was copied.
            string targetSchedulerDirectory = Path.Combine(destinationDirectory, "Scheduler");
            var scheduleFileCopy = new FileToCopy(scheduleTempFile, new TargetFile(Path.Combine(targetSchedulerDirectory, ScheduleConfig), DirectoryRoot.AbsolutePath));
            var exeFileCopy = new FileToCopy(Path.Combine(context.InfrastructureFilesDirectory, AlternateScheduleFile), new TargetFile(Path.Combine(targetSchedulerDirectory, AlternateScheduleFile), DirectoryRoot.AbsolutePath));
            filesToCopy.Add(scheduleFileCopy);
            filesToCopy.Add(exeFileCopy);

            try
            {
                // The command is resolved to its path on the target before being written into the
                // instructions.
                string resolvedDeploymentTarget = MachineDeployment.ResolveTargetFile(connection, command);

                using (System.Xml.XmlWriter configWriter = XmlWriter.Create(scheduleTempFile))
                {
                    configWriter.WriteStartDocument(true);
                    configWriter.WriteStartElement("hfSched");
                    CreateScheduleInstructions(jobName, resolvedDeploymentTarget, parameters, schedule, taskFolderPath, configWriter);
                    configWriter.WriteEndElement();
                    configWriter.WriteEndDocument();
                }

                Trace.Verbose("Copying scheduling files to machine '{0}'.", machineName);
                MachineDeployment.CopyFiles(connection, context, filesToCopy);
            }
            finally
            {
                DeploymentFileOperations.DeleteFileIgnoreReadOnly(new FileInfo(scheduleTempFile));
            }

            // Resolved with RemoveDriveLetterAccess; this process opens the path directly through
            // FileInfo and File.Exists.
            string resultFile = MachineDeployment.ResolveTargetFile(connection, new TargetFile(Path.Combine(targetSchedulerDirectory, ScheduleResult), DirectoryRoot.AbsolutePath), PathAccessType.RemoveDriveLetterAccess);

            // A result left by an earlier run is deleted first so CheckSchedulingStatus cannot
            // read it as this run's outcome; a missing file is not an error.
            try
            {
                DeploymentFileOperations.DeleteFileIgnoreReadOnly(new FileInfo(resultFile));
            }
            catch (FileNotFoundException) { }

            using (ServiceController controller = new ServiceController(SchedulerServiceName, machineName))
            {
                bool restartService = false;
                // serviceExists decides the cleanup in the finally block: an existing service
                // stays, an absent one is created here and deleted afterwards.
                bool serviceExists = ServiceControllerExtensions.Exists(SchedulerServiceName, machineName);

                if (!serviceExists)
                {
                    string exePath = MachineDeployment.ResolveTargetFile(connection, exeFileCopy.Destination);

                    Trace.Verbose("Creating scheduling service '{0}' on machine '{1}'.", SchedulerServiceName, machineName);
                    // The new service is set to manual start and points at the executable just
                    // copied.
                    ServiceControllerExtensions.CreateService(machineName, exePath, SchedulerServiceName, SchedulerServiceDisplayName, ServiceStartMode.Manual, ServiceType.InteractiveProcess | ServiceType.Win32OwnProcess);
                }
                else
                {
                    // A running service is stopped so it can be started with the altsched
                    // argument; restartService records that it must be started again afterwards.
                    restartService = controller.Status == ServiceControllerStatus.Running;

                    if (restartService)
                    {
                        Trace.Verbose("Stopping scheduling service '{0}' on machine '{1}'.", SchedulerServiceName, machineName);
                        controller.Stop();
                        // WaitForStatus throws System.ServiceProcess.TimeoutException if the
                        // service has not stopped within 30 seconds.
                        controller.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
                    }
                }

                // Start it.
                try
                {
                    Trace.Verbose("Starting scheduling service '{0}' on machine '{1}'.", SchedulerServiceName, machineName);
                    // After starting with altsched the code waits up to 30 seconds for the service
                    // to stop by itself; that stop ends the scheduling pass, after which the
                    // result file is expected.
                    controller.Start(new string[] { SchedulerServiceAlternateSchedulingParameter });
                    controller.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
                }
                finally
                {
                    // Runs even when start or wait fails: a service that was running before is
                    // started again without arguments, and a service created by this call is
                    // deleted.
                    if (serviceExists)
                    {
                        if (restartService)
                        {
                            controller.Start();
                        }
                    }
                    else
                    {
                        Trace.Verbose("Removing scheduling service '{0}' on machine '{1}'.", SchedulerServiceName, machineName);
                        ServiceControllerExtensions.DeleteService(controller);
                    }
                }
            }

            // The result is read only after the service has stopped and been restored or removed.
            CheckSchedulingStatus(connection, resultFile);
        }

        /// <summary>
        /// Throws DeploymentException unless the task scheduler service on machineName reports
        /// Running; stopped, paused and pending states all fail.
        /// </summary>
        static void VerifyTaskSchedulerIsRunning(string machineName)
        {
            using (ServiceController controller = new ServiceController(TaskSchedulerServiceName, machineName))
            {
                if (controller.Status != ServiceControllerStatus.Running)
                {
                    throw new DeploymentException(Resources.SchedulerServiceNotRunning);
                }
            }
        }
    }
}
