using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.Interfaces;
using System;
using System.Runtime.Serialization;
using System.Threading;
using NLog;

namespace Dalrotia.SoftwareUpdater.Core.Base
{
    /// <summary>
    ///     Common fields for job info
    /// </summary>
    [DataContract]
    public class JobProgress : IJobProgress
    {
        #region Constructors

        public JobProgress(string id)
        {
            // A null, empty or whitespace id is replaced with a new GUID, so Id is never blank.
            Id = string.IsNullOrWhiteSpace(id) ? Guid.NewGuid().ToString() : id;
            StateValue = (int) EJobState.Pending;
        }

        #endregion

        #region Properties (for database migration purpose)

        #region Id

        /// <summary>
        /// Client assgined job Id;
        /// Format: EJobType Id + 'x=AAA' -> strings of dfferent EJobType of max lenght 17 + additional '-' char, with the rest used for the object for which the info is requested
        /// </summary>
        [DataMember]
        public string Id { get; protected set; }

        #endregion

        #region CustomText

        [DataMember]
        public string CustomText { get; set; }

        #endregion

        #region FromService

        [DataMember]
        public bool FromService { get; set; }

        #endregion

        #region JobTypeValue

        [DataMember]
        public int CurrentJobTypeValue { get; set; }

        #endregion        

        #region StateValue

        [DataMember]
        public int StateValue { get; set; }

        #endregion

        #region TotalCount

        [DataMember]
        public long TotalCount { get; set; }

        #endregion

        #region CurrentCount

        [DataMember]
        public long CurrentCount { get; set; }

        #endregion

        #region ProgressPercentage

        [DataMember]
        public int ProgressPercentage { get; set; }

        #endregion

        #region ErrorId

        [DataMember]
        public int ErrorId { get; set; }

        #endregion

        #region ErrorMessage

        [DataMember]
        public string ErrorMessage { get; set; }

        #endregion

        #region ExceptionType

        [DataMember]
        public string ErrorExceptionType { get; set; }

        #endregion

        #endregion

        #region BusyFlag

        /// <summary>
        ///     The semaphore of the object, used to indicate if the does not have any connections/listeners.
        /// </summary>
        public Semaphore BusyFlag { get; set; }

        /// <summary>
        ///     The ObjectId is the last part of the internal job Id;
        ///     Used to send information to the US.
        /// </summary>
        private string objectId;

        public string ObjectId
        {
            get
            {
                // 17 is the width of the prefix made by CreateJobId: 16 zero-padded digits plus
                // '-'. For example, type 3 with object "abc" gives "0000000000000003-abc", and
                // ObjectId is "abc". An id of 17 characters or fewer is returned whole.
                if (Id.Length > 17)
                {
                    objectId = Id.Substring(17);
                }
                else
                {
                    objectId = Id;
                }
                return objectId;
            }
            // The getter recomputes the value from Id on every read, so a value set here is
            // overwritten on the next read.
            set { objectId = value; }
        }

        #endregion

        #region SuccessorJob

        /// <summary>
        /// Indicates if the job has an successor job.
        /// For example: many jobs of different types can be sent to the service,
        /// and the job reports back as being completed, when in fact a secondary action can be pending.
        /// </summary>
        public bool HasSuccessorJob { get; set; }
        #endregion

        #region Methods

        /// <summary>
        ///     Always used to create job Ids, with the rest of the string filled with the object for which the job is requested
        /// </summary>
        public static string CreateJobId(EJobType jobType, string objectId)
        {
            // D16 pads the numeric type to 16 digits, which gives a fixed 17-character prefix that
            // ObjectId strips off.
            return string.Format("{0}-{1}", ((int)jobType).ToString("D16"), objectId);
        }

        /// <summary>
        ///     Indicate if the operation has ended with success
        /// </summary>
        public bool SuccessfullEnd()
        {
            return StateValue == (int)EJobState.Finished;
        }

        /// <summary>
        /// This does not clear ErrorId or HasSuccessorJob.
        /// </summary>
        protected void ResetJob()
        {
            StateValue = (int)EJobState.Pending;
            TotalCount = 0;
            CurrentCount = 0;
            ProgressPercentage = 0;
            ErrorMessage = null;
            ErrorExceptionType = null;
        }
        #endregion
    }
}
