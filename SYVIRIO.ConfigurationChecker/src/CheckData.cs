using System;
using MELRERO.Core.Security;

namespace SYVIRIO.ConfigurationChecker
{
    /// <summary>
    /// Data passed to and from user controls during the process of checking a SCCM installation
    /// configuration.
    /// </summary>
    public sealed class CheckData
    {
        /// <summary>
        /// Every field keeps its type's default until a screen assigns it. Readers must allow for
        /// false flags and null strings before the screen that fills them has run.
        /// </summary>
        private bool _canceled;
        /// <summary>
        /// Kept apart from _canceled. Neither setter changes the other flag, so code that cancels
        /// on a failed prerequisite must set both if both are to read true.
        /// </summary>
        private bool _canceledDueToFailure;
        private bool _hasDatabaseAccess;
        private PortChoice _portSelection;
        private String _profileDirectory;
        private String _proxyAccount;
        private SecureData _proxyPassword;
        private String _userAccount;
        private SecureData _userPassword;
        private String _wsusServerName;
        private String _siteServerName;

        #region Public Properties

        /// <summary>
        /// Returns the value indicating whether or not the operation was canceled.
        /// </summary>
        public bool Canceled
        {
            get
            {
                return _canceled;
            }

            set
            {
                _canceled = value;
            }
        }

        /// <summary>
        /// Returns the value indicating whether or not the operation was canceled due to a failure to pass a pre-requisite.
        /// </summary>
        public bool CanceledDueToFailure
        {
            get
            {
                return _canceledDueToFailure;
            }

            set
            {
                _canceledDueToFailure = value;
            }
        }

        /// <summary>
        /// Returns the port selection
        /// </summary>
        public PortChoice PortSelection
        {
            get
            {
                return _portSelection;
            }
            set
            {
                _portSelection = value;
            }
        }

        /// <summary>
        /// Returns the directory where the logging in the profile should be made.
        /// </summary>
        public String ProfileDirectory
        {
            get
            {
                return _profileDirectory;
            }

            set
            {
                _profileDirectory = value;
            }
        }

        /// <summary>
        /// Returns the proxy account, if any. If null or empty, no proxy is used.
        /// </summary>
        public String ProxyAccount
        {
            get
            {
                return _proxyAccount;
            }

            set
            {
                _proxyAccount = value;
            }
        }

        /// <summary>
        /// Returns the proxy account password.
        /// </summary>
        public SecureData ProxyPassword
        {
            get
            {
                return _proxyPassword;
            }

            set
            {
                _proxyPassword = value;
            }
        }

        /// <summary>
        /// Returns the value indicating the user's account.
        /// </summary>
        public String UserAccount
        {
            get
            {
                return _userAccount;
            }

            set
            {
                _userAccount = value;
            }
        }

        /// <summary>
        /// Returns the secure data for the user's password.
        /// </summary>
        public SecureData UserPassword
        {
            get
            {
                return _userPassword;
            }

            set
            {
                _userPassword = value;
            }
        }

        /// <summary>
        /// Returns the name of the WSUS server we connected to.
        /// </summary>
        public String WsusServerName
        {
            get
            {
                return _wsusServerName;
            }

            set
            {
                _wsusServerName = value;
            }
        }

        /// <summary>
        /// Returns the name of the SCCM server that was checked for config.
        /// </summary>
        public String SiteServerName
        {
            get
            {
                return _siteServerName;
            }

            set
            {
                _siteServerName = value;
            }
        }

        /// <summary>
        /// Returns the status string for a pass.
        /// </summary>
        public static String StatusPass
        {
            get
            {
                // The text is loaded from the resource file and can differ with the UI culture.
                // Compare results against this property, not against literal words, so checks
                // still match in other languages.
                return Properties.Resources.StatusPass;
            }
        }

        /// <summary>
        /// Returns the status string for a warning.
        /// </summary>
        public static String StatusWarning
        {
            get
            {
                // Read from resources on every call, like StatusPass, so it always matches the
                // text shown for the current culture.
                return Properties.Resources.StatusWarning;
            }
        }

        /// <summary>
        /// Returns the satus string for a failure.
        /// </summary>
        public static String StatusFail
        {
            get
            {
                // Must stay distinct from StatusPass and StatusWarning, because callers can only
                // tell results apart by this text.
                return Properties.Resources.StatusFail;
            }
        }

        /// <summary>
        /// Gets or Sets the flag indicating whether or not the configuration checker has database access and should correct problems within the database.
        /// </summary>
        public bool HasDatabaseAccess
        {
            get
            {
                return _hasDatabaseAccess;
            }

            set
            {
                // Only records the flag. Any correction of the database happens in the code that
                // reads it, not here.
                _hasDatabaseAccess = value;
            }
        }

        #endregion
    }
}
