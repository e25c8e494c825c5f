/*
 * Carries the result of one configuration check as event data: a status and two texts, all fixed
 * at construction and exposed read-only. StatusString turns the status into a resource string for
 * display, with an unknown label for anything it doesn't recognise.
 */
using System;

namespace SYVIRIO.ConfigurationChecker
{
    public sealed class ConfigurationCheckEventArgs : EventArgs
    {
        private readonly string _description;
        private readonly string _details;
        private readonly CheckStatus _status;

        /// <summary>
        /// Description and details are stored as given, including null; nothing is checked.
        /// </summary>
        public ConfigurationCheckEventArgs(CheckStatus status, string description, string details)
        {
            _status = status;
            _description = description;
            _details = details;
        }

        public string Description
        {
            get { return _description; }
        }

        public string Details
        {
            get { return _details; }
        }

        public CheckStatus Status
        {
            get { return _status; }
        }

        public string StatusString
        {
            get
            {
                switch (_status)
                {
                    case CheckStatus.Fail:
                        return Properties.Resources.StatusFail;

                    case CheckStatus.Pass:
                        return Properties.Resources.StatusPass;

                    case CheckStatus.Running:
                        return Properties.Resources.StatusRunning;

                    case CheckStatus.Warning:
                        return Properties.Resources.StatusWarning;

                    // Any status not matched above, such as an undefined value cast from an
                    // integer, gets the unknown text instead of throwing.
                    default:
                        return Properties.Resources.StatusUnknown;
                }
            }
        }
    }
}
