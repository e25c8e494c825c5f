namespace Dalrotia.SoftwareUpdater.BusinessLayer
{
    using System;

    /// <summary>
    /// Implementation of the <c>IJobInfo</c> interface.
    /// </summary>
    public class JobInfo : IJobInfo
    {
        /// <summary>
        /// The constructor never sets CallbackType, so it stays null until a caller assigns it.
        /// </summary>
        public JobInfo(string id, bool byService) {
            this.ByService = byService;
            this.Id = id;
        }

        #region IJobInfo Members
        /// <summary>
        /// True when the service itself started the job.
        /// </summary>
        public bool ByService
        {
            get;
            set;
        }

        /// <summary>
        /// Job ID.
        /// </summary>
        public string Id
        {
            get;
            set;
        }

        /// <summary>
        /// Identifies the callback type.
        /// </summary>
        public Type CallbackType
        {
            get;
            set;
        }
        #endregion
    }
}
