using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography.X509Certificates;
using MELRERO.Core;
using MELRERO.Deployment.Distribution.Properties;
using MELRERO.Deployment.Scheduling;

namespace MELRERO.Deployment.Distribution
{
    /// <summary>
    /// The parameters used to specify the parameters to be used to distribute over HTTP.
    /// </summary>
    public sealed class DistributionParameters
    {
        private readonly X509Certificate2 _consoleCertificate;
        private readonly bool _copyOnly;
        private readonly string _jobName;
        /// <summary>
        /// Fixed at construction; the remarks below explain which scheduler each value selects and
        /// the CopyOnly disposition limit.
        /// </summary>
        private readonly bool _useCalvavexScheduler;
        /// <summary>
        /// Null unless set, and a non-null map can only be set while target downloads are enabled.
        /// </summary>
        private DistributionClientMap _distributionClientMap;
        private bool _isTargetDownloadEnabled;
        private CalvavexSchedule _schedule;
        private CalvavexSchedulerDisposition _schedulerDisposition;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="consoleCertificate">The X.509 certificate of the console.</param>
        /// <param name="jobName">The name of the job.</param>
        /// <param name="useCalvavexScheduler">
        /// If <see langword="true"/>, use the Calvavex Scheduler to run the distribution.
        /// If <see langword="false"/>, use the MELRERO Job Scheduler (the 1E Job Scheduler) to
        /// run the distribution.
        /// </param>
        /// <param name="copyOnly">If <see langword="true"/> only copy the distribution files to the target computers.</param>
        public DistributionParameters(X509Certificate2 consoleCertificate, string jobName, bool useCalvavexScheduler, bool copyOnly)
        {
            // Only the job name is validated; a null console certificate is accepted and passed
            // through unchanged.
            Argument.NotNullOrEmpty(jobName, "jobName");

            _consoleCertificate = consoleCertificate;
            _jobName = jobName;
            // Defaults: run immediately with the Execute disposition and target downloads off,
            // until callers change them.
            _schedule = CalvavexSchedule.CreateRunImmediate();
            _schedulerDisposition = CalvavexSchedulerDisposition.Execute;
            _isTargetDownloadEnabled = false;
            _useCalvavexScheduler = useCalvavexScheduler;
            _copyOnly = copyOnly;
        }

        /// <summary>
        /// Gets the X.509 certificate for the console.
        /// </summary>
        public X509Certificate2 ConsoleCertificate => _consoleCertificate;

        /// <summary>
        /// If <see langword="true"/> only copy the distribution files to the target computers.
        /// </summary>
        public bool CopyOnly => _copyOnly;

        /// <summary>
        /// Gets or sets the map of computers to the SSL server certificates.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown if a map is set while target downloads are not enabled.</exception>
        public DistributionClientMap DistributionClientMap
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "False positive - cannot be null.")]
            get => _distributionClientMap;
            set
            {
                // Setting null is always allowed, so a map can be cleared after downloads are
                // disabled. Disabling downloads later does not clear a map that is already set, so
                // the order of setting the two properties matters.
                if (!_isTargetDownloadEnabled && value != null)
                    throw new InvalidOperationException(Resources.TargetDownloadsNotEnabled);
                _distributionClientMap = value;
            }
        }

        /// <summary>
        /// Gets or sets whether or not target downloads are enabled.
        /// </summary>
        public bool IsTargetDownloadEnabled { get => _isTargetDownloadEnabled; set => _isTargetDownloadEnabled = value; }

        /// <summary>
        /// Gets the name of the job.
        /// </summary>
        public string JobName { get => _jobName; }

        /// <summary>
        /// Gets or sets the schedule.
        /// </summary>
        public CalvavexSchedule Schedule { get => _schedule; set => _schedule = value; }

        /// <summary>
        /// Gets or sets the scheduler disposition.
        /// </summary>
        public CalvavexSchedulerDisposition SchedulerDisposition { get => _schedulerDisposition; set => _schedulerDisposition = value; }

        /// <summary>
        /// Gets whether to use the Calvavex Scheduler.
        /// </summary>
        /// <remarks>
        /// If <see langword="true"/>, use the Calvavex Scheduler to run the distribution. If <see langword="false"/>,
        /// use the MELRERO Job Scheduler (the 1E Job Scheduler) to run the distribution. The MELRERO Job Scheduler provides
        /// better schedule flexibility. However, the MELRERO Job Scheduler does not support <see cref="SchedulerDisposition"/>
        /// of <see cref="CalvavexSchedulerDisposition.CopyOnly"/>. The MELRERO Job Scheduler is not installed on managing
        /// servers running as cluster nodes.
        /// </remarks>
        public bool UseCalvavexScheduler => _useCalvavexScheduler;
    }
}
