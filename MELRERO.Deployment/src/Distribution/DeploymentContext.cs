/*
 * Holds the state that status records for one deployment share: a context id, the directory of
 * infrastructure files, the application data and a sequence counter. DeploymentFileStatus and
 * DeploymentStatus each take the next number from this counter when they are built, so the records
 * made from one context are numbered in the order they were created.
 */
using System;
using System.Threading;
using MELRERO.Core;

namespace MELRERO.Deployment.Distribution
{
    public sealed class DeploymentContext
    {
        private readonly PropertyBag _applicationData;
        private readonly Guid _contextId;
        private readonly string _infrastructureFilesDirectory;
        /// <summary>
        /// Holds the last number handed out. The first call returns the start value plus one, so a
        /// start of 0 gives 1.
        /// </summary>
        private long _statusSequenceNumber;
        /// <summary>
        /// Five minutes by default. The setter accepts any value without a check.
        /// </summary>
        private TimeSpan _statusWatchTimeout = TimeSpan.FromMinutes(5);

        public DeploymentContext(Guid contextId, string infrastructureFilesDirectory, PropertyBag applicationData,
            int statusSequenceNumberStart)
        {
            Argument.NotNullOrEmpty(infrastructureFilesDirectory, nameof (infrastructureFilesDirectory));
            this._infrastructureFilesDirectory = infrastructureFilesDirectory;
            this._statusSequenceNumber = statusSequenceNumberStart;
            this._contextId = contextId;
            // A null bag is replaced with an empty one, so ApplicationData is never null.
            this._applicationData = applicationData ?? new PropertyBag();
        }

        public DeploymentContext(Guid contextId, string infrastructureFilesDirectory, PropertyBag applicationData)
            : this(contextId, infrastructureFilesDirectory, applicationData, 0)
        {
        }

        public DeploymentContext(string infrastructureFilesDirectory, PropertyBag applicationData)
            : this(Guid.NewGuid(), infrastructureFilesDirectory, applicationData)
        {
        }

        public PropertyBag ApplicationData => this._applicationData;

        public Guid ContextId => this._contextId;

        public string InfrastructureFilesDirectory => this._infrastructureFilesDirectory;

        public TimeSpan StatusWatchTimeout
        {
            get => this._statusWatchTimeout;
            set => this._statusWatchTimeout = value;
        }

        /// <summary>
        /// Interlocked.Add increments the counter atomically, so threads that build status records
        /// at the same time never receive the same number.
        /// </summary>
        internal long NextStatusSequenceNumber() => Interlocked.Add(ref this._statusSequenceNumber, 1L);
    }
}
