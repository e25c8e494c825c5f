using System.Security.Cryptography.X509Certificates;
using MELRERO.Engines;

namespace MELRERO.Deployment.Scheduling
{
    /// <summary>
    /// Describes how to control a machine that will become a remote scheduler.
    /// </summary>
    public interface ISchedulerControl
    {
        /// <summary>
        /// Installs the scheduler, enabling the local machine to be a remote scheduler.
        /// </summary>
        /// <param name="schedulerPort">The port at which the remote scheduler should be accessible.</param>
        /// <param name="connectionMethod">The encryption method for traffic on the port.</param>
        /// <param name="consoleCertificate">The console's certificate, which will be installed in the remote scheduler.</param>
        /// <param name="localDataFiles">The directory that holds the installation files.</param>
        /// <param name="schedulerDisposition">The ownership disposition of the scheduler.</param>
        /// <param name="installDirectory">The directory on this machine where the remote scheduler files will be installed.</param>
        /// <param name="retrieveMachineCertificate">
        /// Whether to retrieve an existing certificate for the machine's ststamp, rather than create a new one.
        /// This should be set to true for upgrades, to avoid losing the existing machine certificate (and thereby the
        /// ability to recover secrets).
        /// </param>
        X509Certificate2 InstallScheduler(int schedulerPort, ConnectionMethod connectionMethod, X509Certificate consoleCertificate, string localDataFiles, SchedulerDisposition schedulerDisposition, string installDirectory, bool retrieveMachineCertificate);

        /// <summary>
        /// Schedules a new job, using the schedule file.
        /// </summary>
        /// <param name="schedulerPort">The port at which the remote scheduler should be accessible.</param>
        /// <param name="consoleCertificate">The console's certificate, which will be installed in the remote scheduler.</param>
        /// <param name="jobName">The name of the job.</param>
        /// <param name="command">The command run by the job.</param>
        /// <param name="parameters">The parameters to the command.</param>
        /// <param name="workingDirectory">The working directory to use for the command.</param>
        /// <param name="runAs">The account under which the job should run.</param>
        /// <param name="schedule">The schedule for the job.</param>
        void ScheduleJob(int schedulerPort, X509Certificate consoleCertificate, string jobName, string command, string parameters, string workingDirectory, STScheduleRunAccount runAs, STSchedule schedule);
    }
}
