using Dalrotia.SoftwareUpdater.QuameniaAdapter.Manager;
using Dalrotia.SoftwareUpdater.Patch.Entities.Enums;
using Dalrotia.SoftwareUpdater.Patch.Entities.Helpers;
using Dalrotia.SoftwareUpdater.Patch.Entities.Interfaces;
using Dalrotia.SoftwareUpdater.Patch.Entities.Models.Assessment;

namespace Dalrotia.SoftwareUpdater.QuameniaNetWrapper.BusinessLayer
{
    /// <summary>
    /// Runs a patch scan through one AssessmentManager that is built once from the constructor's
    /// settings and reused for every scan.
    /// </summary>
    public class QuameniaAssessment : IAssessment
    {
        private string _catalogPath;

        private string _licensingPassword;

        private string _logResultXmlFilename;

        private bool _traceEnabled;

        private string _traceLogPath;

        private AssessmentManager _scanManager;

        /// <summary>
        ///     Overrided constructor
        /// </summary>
        /// <param name="licensingPassword">licensing password string</param>
        /// <param name="catalogPath">catalog path string</param>
        /// <param name="logResultXmlFilename">name of the log result xml file</param>
        /// <param name="traceEnabled">true if tracing is enabled false otherwise</param>
        /// <param name="traceLogPath">trace log file path</param>
        public QuameniaAssessment(string licensingPassword, string catalogPath,
                                string logResultXmlFilename,
                                bool traceEnabled, string traceLogPath)
        {
            // The stored licensing password is the caller's value with kdec.Fetch() appended, and
            // that combined value is what the scan manager receives.
            Kdec kdec = new Kdec();

            _licensingPassword = licensingPassword + kdec.Fetch();
            _catalogPath = catalogPath;
            _logResultXmlFilename = logResultXmlFilename;
            _traceEnabled = traceEnabled;
            _traceLogPath = traceLogPath;

            // The manager is created eagerly, so catalog path, password and trace settings cannot
            // be changed after construction. Build a new instance to change them.
            _scanManager = new AssessmentManager(
                _catalogPath,
                _licensingPassword,
                _traceEnabled,
                traceLogPath);
        }

        /// <summary>
        ///     Call this method to initiate the scan
        /// </summary>
        /// <param name="securityPatchesSeverity"></param>
        /// <param name="nonSecurityPatchesSeverity"></param>
        /// <returns></returns>
        public ScanResults StartScan(SeverityLevelEnum[] securityPatchesSeverity,
                                     SeverityLevelEnum[] nonSecurityPatchesSeverity)
        {
            // No exception handling happens here, so any engine failure reaches the caller, unlike
            // the other wrappers.
            return _scanManager.Scan(securityPatchesSeverity, nonSecurityPatchesSeverity);
        }
    }
}
