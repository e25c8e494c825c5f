using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.Interfaces;
using System;
using System.Runtime.Serialization;
using System.Threading;
using NLog;

namespace Dalrotia.SoftwareUpdater.Core.Base
{
    /// <summary>
    /// May be used by both sides (client and service) in the future
    /// Only client side at moment since we don't send it over the service contract  
    /// </summary>
    public class JobObject : JobProgress, IJobObject
    {
        protected static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private EJobType jobType;

        #region Constructors

        /// <summary>
        /// The timeout is in milliseconds. Timeout.Infinite is -1, so any negative value leaves the
        /// token without a deadline, and zero cancels it at once. A new job is flagged to start on
        /// receipt.
        /// </summary>
        public JobObject(string id, int timeout = Timeout.Infinite)
            : base(id)
        {
            Start = true;
            TokenSource = new CancellationTokenSource();
            if (timeout >= 0)
            {
                TokenSource.CancelAfter(timeout);
            }
        }
        #endregion

        #region ChildJobId

        public string ChildJobId { get; set; }
        #endregion

        #region SerializedParameters

        /// <summary>
        ///     The input parameters serialized
        /// </summary>
        public string SerializedParameters { get; set; }
        #endregion

        #region SerializedResult

        public string SerializedResult { get; set; }
        #endregion        

        /// <summary>
        ///     This object make things generic to transmit 
        /// </summary>
        public string SerializedResultType { get; set; }
        
        #region ResultType

        /// <summary>
        ///     The Type of the returned result
        /// </summary>
        [IgnoreDataMember]
        public Type ResultType { get; set; }
        #endregion

        #region Controller

        [IgnoreDataMember]
        public object Controller { get; set; }
        #endregion

        #region Name

        public string Name { get; set; }
        #endregion

        #region Description

        public string Description { get; set; }
        #endregion

        #region Begin

        public DateTime? Begin { get; set; }
        #endregion

        #region End

        public DateTime? End { get; set; }
        #endregion

        #region JobType

        [IgnoreDataMember]
        public EJobType JobType
        {
            get { return jobType; }
            set
            {
                jobType = value;
                // Keeps the serialized CurrentJobTypeValue in step with the job type.
                // StartNewJobType can later move the current type away from JobType.
                CurrentJobType = value;
            }
        }
        #endregion

        #region CurrentJobType                
        [IgnoreDataMember]
        public EJobType CurrentJobType
        {
            // The cast is unchecked, so an int outside the enum range comes back as an unnamed
            // EJobType value.
            get { return (EJobType) CurrentJobTypeValue; }
            set { CurrentJobTypeValue = (int) value; }
        }
        #endregion

        #region Start

        /// <summary>
        ///     A simple flag to determine if the job should be computed on receive.
        /// </summary>
        public bool Start { get; set; }
        #endregion

        #region TokenSource

        [IgnoreDataMember]
        public CancellationTokenSource TokenSource { get; private set; }
        #endregion        

        #region State

        [IgnoreDataMember]
        public EJobState State
        {
            get { return (EJobState) StateValue; }
            set { StateValue = (int) value; }
        }
        #endregion

        #region StateValue

        /// <summary>
        /// Hides the base property so that every state write through a JobObject also stamps Begin
        /// or End. Code that writes through a JobProgress reference bypasses this and sets no date.
        /// </summary>
        public new int StateValue
        {
            get
            {
                return base.StateValue;
            }
            set
            {
                base.StateValue = value;
                UpdateDate();
            }
        }
        #endregion

        #region CallbackChange

        /// <summary>
        ///     Callback action for job changes must be called when ever the state change
        /// </summary>
        [IgnoreDataMember]
        public JobStateChanged CallbackChange { get; set; }
        #endregion

        #region Events

        /// <summary>
        ///     A Change event occours ONLY on the service side.
        ///     Is used by the job controller when the job is running inside the service.
        /// </summary>
        public event JobStateChanged Changed;

        /// <summary>
        ///     A Completed event occours on the client side is raised only at job end and takes action to clean up the local job
        ///     controller
        /// </summary>
        public event JobStateChanged Completed;
        #endregion

        #region Helper methods

        /// <summary>
        /// Indicates if the job has ended
        /// </summary>
        /// <param name="stateValue">The target state value</param>
        /// <returns>true if the object job is one of the ending flags</returns>
        public static bool JobEnded(int stateValue)
        {
            // This relies on Finished being the lowest of the end states, with every ending state
            // ordered at or above it. Reordering EJobState changes which jobs count as ended.
            return stateValue >= (int)EJobState.Finished;
        }

        /// <summary>
        /// Send the state of the job when a new connection is made, indicating the current state of the job.
        /// The new connection occurs when a new client is created.
        /// </summary>
        public void ResendState()
        {
            // The one-second pause runs on the caller's thread before anything is sent.
            Thread.Sleep(1000);

            if (this.JobEnded())
            {
                UpdateDate();
                // Once a job has ended, Changed listeners are dropped and only the end-of-job
                // notice goes out.
                Changed = null;
                SendEndOfJobNotification();
                return;
            }

            if (CallbackChange != null)
            {
                CallbackChange(this);
            }

            if (Changed != null)
            {
                Changed(this);
            }
        }

        /// <summary>
        /// Updates the progress of the job
        /// This call only takes effect if the job is not ended already
        /// </summary>
        /// <param name="currentCount">Overall count progress</param>
        /// <param name="percentage">Normalized percentage for the current step (starting with zero on each job step progress).</param>
        /// <param name="totalCount">Overall Total number of items to process</param>
        public void UpdateProgress(long currentCount, int percentage, long totalCount)
        {
            // A job that has ended ignores any later progress reports, so a late worker update
            // cannot reopen it.
            if (this.JobEnded())
            {
                return;
            }
            CurrentCount = currentCount;
            TotalCount = totalCount;
            // The percentage is capped at 100 but not floored, so a negative value passes through
            // unchanged.
            ProgressPercentage = Math.Min(percentage, 100);
            if (StateValue != (int)EJobState.Running)
            {
                // The state is only written when it changes, so Begin is stamped once, on the
                // first progress report.
                StateValue = (int)EJobState.Running;
            }
            if (CallbackChange != null)
            {
                CallbackChange(this);
            }

            if (Changed != null)
            {
                Changed(this);
            }
        }
        #endregion

        #region End Of Job

        /// <summary>
        /// Updates the end state of a job failure job
        /// Generic method to update job error states based on the input state and error code and error message
        /// </summary>
        /// <param name="state"></param>
        /// <param name="errorId"></param>
        /// <param name="error"></param>
        public void UpdateEndState(EJobState state, int errorId = 0, string error = null)
        {
            // The error exception type is always cleared here, even when the state passed in is
            // Failed.
            StateValue = (int)state;
            ErrorId = errorId;
            ErrorMessage = error;
            ErrorExceptionType = null;
            UpdateDate();
            Changed = null;
            SendEndOfJobNotification();
        }

        /// <summary>
        /// A job partial end state
        /// May be used in a sequence o jobs computed by the JobController, e,g: Create Process Snapshots, then read system inventory, then ...
        /// </summary>
        public void UpdatePartialEndState()
        {
            // HasSuccessorJob must be set before UpdateEndState runs, because
            // SendEndOfJobNotification reads it to decide whether to keep CallbackChange for the
            // next job.
            HasSuccessorJob = true;
            UpdateEndState(false);
        }

        /// <summary>
        ///     Update state for job that ended with success
        /// </summary>
        public void UpdateEndState(bool canceled = false, Exception error = null)
        {
            // An error takes priority over the canceled flag, so an exception passed together with
            // canceled=true is recorded as Failed.
            if (error != null)
            {
                ErrorMessage = error.Message;
                ErrorExceptionType = error.GetType().ToString();
                StateValue = (int)EJobState.Failed;
            }
            else if (canceled)
            {
                ErrorMessage = null;
                ErrorExceptionType = null;
                StateValue = (int)EJobState.Canceled;
            }
            else
            {
                ErrorMessage = null;
                ErrorExceptionType = null;
                StateValue = (int)EJobState.Finished;
                // Only a successful end forces the progress to 100; failed and canceled jobs keep
                // their last percentage.
                ProgressPercentage = 100;
            }
            UpdateDate();
            Changed = null;
            SendEndOfJobNotification();
        }
        #endregion

        #region End of the job
        /// <summary>
        /// Sends a notification for connected clients that the job has ended.
        /// The job operation manages the notification of jobs when they arrive.
        /// </summary>
        private void SendEndOfJobNotification()
        {
            if (CallbackChange != null)
            {
                // The callback runs on a thread-pool task, so this method returns before any
                // client is notified. Completed is raised after the callback on that same task.
                // Without a callback, Completed is raised synchronously on the caller's thread.
                System.Threading.Tasks.Task.Run(() => {
                                                           CallbackChange(this);
                                                           if (!HasSuccessorJob)
                                                           {
                                                               // A job with a successor keeps its callback so the
                                                               // next job type can still report through it.
                                                               CallbackChange = null;
                                                           }
                                                           if (Completed != null)
                                                           {
                                                               Completed(this);
                                                           }
                                                       });
            }
            else if (Completed != null)
            {
                Completed(this);
            }
        }

        public bool JobEnded()
        {
            return StateValue >= (int)EJobState.Finished;
        }

        /// <summary>
        /// Updates the job begin and end dates when the state transitions or changes
        /// </summary>       
        public void UpdateDate()
        {
            // Each date is written only the first time, so repeated end updates keep the original
            // End time.
            if (this.JobEnded() && !End.HasValue)
            {
                End = DateTime.UtcNow;
            }
            else if (StateValue == (int)EJobState.Running && !Begin.HasValue)
            {
                Begin = DateTime.UtcNow;
            }
        }
        #endregion

        #region StartNewChildJobType       

        /// <summary>
        /// Set teh new current job type to the job, EJobType.RootScan | EJobType.ModelScan, etc and reset the db object state
        /// </summary>
        /// <param name="currentJobType">The currnt job type to perform</param>
        public void StartNewJobType(EJobType currentJobType)
        {
            // The current type changes but JobType does not. The progress and error fields are
            // reset to Pending while Begin, End and ErrorId are left as they were.
            CurrentJobType = currentJobType;
            ResetJob();
        }
        #endregion
    }
}
