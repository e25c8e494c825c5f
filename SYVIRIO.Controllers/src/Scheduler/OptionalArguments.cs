using System.Text;

namespace SYVIRIO.Controllers.Scheduler
{
    /// <summary>
    /// Optional automation script arguments.
    /// </summary>
    public sealed class OptionalArguments
    {
        #region Methods

        /// <summary>
        /// Formats the arguments into a string.
        /// </summary>
        /// <returns>formatted arguments string</returns>
        internal string ToFormattedArguments()
        {
            // Each switch is prefixed with a space, so the result is empty when no flag is set and
            // otherwise starts with a space, ready to append directly after a preceding argument.
            StringBuilder s = new StringBuilder();

            // Switches are always emitted in this fixed order (offline, revisions, sync,
            // metadataOnly), so two instances with the same flags produce identical strings; no
            // combination of flags is rejected here.
            if (_runDisconnected)
                s.Append(" -offline");

            if (_applyRevisions)
                s.Append(" -revisions");

            if (_synchronize)
                s.Append(" -sync");

            if (_metadataOnly)
                s.Append(" -metadataOnly");

            // With all four flags set the result is " -offline -revisions -sync -metadataOnly".
            return s.ToString();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether to apply revisions.
        /// </summary>
        public bool ApplyRevisions
        {
            get { return _applyRevisions; }
            set { _applyRevisions = value; }
        }

        /// <summary>
        /// Gets or sets whether to publish metadata only.
        /// </summary>
        public bool MetadataOnly
        {
            get { return _metadataOnly; }
            set { _metadataOnly = value; }
        }

        /// <summary>
        /// Gets or sets whether to run in disconnected mode (from backup files).
        /// </summary>
        public bool RunDisconnected
        {
            get { return _runDisconnected; }
            set { _runDisconnected = value; }
        }

        /// <summary>
        /// Gets or sets whether to synchronize from Microsoft Update.
        /// </summary>
        public bool Synchronize
        {
            get { return _synchronize; }
            set { _synchronize = value; }
        }

        #endregion

        #region Fields

        private bool _applyRevisions;
        private bool _metadataOnly;
        private bool _runDisconnected;
        private bool _synchronize;

        #endregion
    }
}
