using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MELRERO.Core;
using SYVIRIO.AutoPublish.Properties;
using SYVIRIO.Controllers;
using SYVIRIO.Controllers.ApplicationManagement.Intune;
using SYVIRIO.Controllers.AutomationScheduler;

namespace SYVIRIO.AutoPublish
{
    /// <summary>
    /// Processes the command-line arguments.
    /// </summary>
    public sealed class PublisherArguments
    {
        /// <summary>
        /// Command-line arguments.
        /// </summary>
        private readonly string[] _args;

        /// <summary>
        /// Specifies whether or not to add all updates in the filter
        /// to the software update group.
        /// </summary>
        private bool _addAllToSug;

        /// <summary>
        /// Specifies whether or not to trigger the on-demand alerts.
        /// </summary>
        private bool _alerts;

        /// <summary>
        /// Name of the Intune group to assign the applications to.
        /// </summary>
        private string _assignmentGroup;

        /// <summary>
        /// Assignment option to pass to Intune.
        /// </summary>
        private AssignmentOption _assignmentOption;

        /// <summary>
        /// Name of the file containing the list of packages to move to the cleanup category.
        /// </summary>
        private string _categoryListFileName;

        /// <summary>
        /// Specifies whether or not to move packages in the catalog to a cleanup category if
        /// those packages have not been seen in the SCCM database.
        /// </summary>
        private bool _cleanupCategories;

        /// <summary>
        /// Specifies whether or not to process the CVE XML file.
        /// </summary>
        private bool _cve;

        /// <summary>
        /// The path to the CVE XML file (encrypted).
        /// </summary>
        private string _cveSourcePath;

        /// <summary>
        /// Specifies whether or not to mark the selected updates as deleted.
        /// </summary>
        private bool _deleteUpdates;

        /// <summary>
        /// Specifies whether or not to expire the update revisions listed in the update revision file.
        /// </summary>
        private bool _expireUpdates;

        /// <summary>
        /// The named filter to use.
        /// </summary>
        private string _filterName;

        /// <summary>
        /// Specifies whether or not to upload catalog applications.
        /// </summary>
        private bool _importApplications;

        /// <summary>
        /// Specifies whether or not to import the application into Intune.
        /// </summary>
        private bool _importIntoIntune;

        /// <summary>
        /// Specifies whether or not to import the application into and publish the application within SCCM.
        /// </summary>
        private bool _importIntoSccm;

        /// <summary>
        /// The logging strings for the log file.
        /// </summary>
        private readonly IList<string> _loggingStrings = new List<string>();

        /// <summary>
        /// This argument specifies that the catalog will contain metadata only.
        /// </summary>
        private bool _metadataOnly;

        /// <summary>
        /// The new UID for the catalog file.
        /// </summary>
        private Guid _newUid;

        /// <summary>
        /// Specifies whether to publish offline.
        /// </summary>
        private bool _offline;

        /// <summary>
        /// String representation of the user's security identifier (SID).
        /// </summary>
        private string _onBehalfOfSid;

        /// <summary>
        /// The owner of the catalog to be published.
        /// </summary>
        private string _owner;

        /// <summary>
        /// The name of the file containing the package GUIDs and/or revisions.
        /// </summary>
        private string _packageListFileName;

        /// <summary>
        /// The publication ID (not used for Catalog 3.0 but is required).
        /// </summary>
        private Guid _publicationId;

        /// <summary>
        /// Specifies whether or not to publish packages.
        /// </summary>
        private bool _publishPackages;

        /// <summary>
        /// Specifies whether or not to publish software update revisions.
        /// </summary>
        private bool _publishRevisions;

        /// <summary>
        /// Specifies whether or not to process the recommended products XML file.
        /// </summary>
        private bool _recommendedProducts;

        /// <summary>
        /// Specifies whether or not to republish all content in the catalog.
        /// </summary>
        private bool _republish;

        /// <summary>
        /// Specifies whether or not to re-sign the selected updates.
        /// </summary>
        private bool _resignUpdates;

        /// <summary>
        /// Specifies whether or not to revise the catalog's metadata.
        /// </summary>
        private bool _revise;

        /// <summary>
        /// Specifies whether or not to revise the catalog's content.
        /// </summary>
        private bool _reviseContent;

        /// <summary>
        /// The revised SDP path.
        /// </summary>
        private string _revisedSdpPath;

        /// <summary>
        /// The name of the SCCM server to publish the updates to.
        /// </summary>
        private string _sccmServer;

        /// <summary>
        /// Specifies whether or not to set up a run-as account for CVE, recommended products, and
        /// one-time publishing jobs.
        /// </summary>
        private bool _setupRunAs;

        /// <summary>
        /// The ID of the software update group to link the catalog with.
        /// </summary>
        private uint _softwareUpdateGroupId;

        /// <summary>
        /// The name of the software update group to link the catalog with.
        /// </summary>
        private string _softwareUpdateGroupName;

        /// <summary>
        /// Specifies whether or not to synchronize with Windows Update.
        /// </summary>
        private bool _sync;

        /// <summary>
        /// Specifies whether or not to synchronize WSUS categories.
        /// </summary>
        private bool _syncCategories;

        /// <summary>
        /// Specifies whether or not to synchronize with Windows Update and monitor the synchronization
        /// progression.
        /// </summary>
        private bool _syncCompleteMonitor;

        /// <summary>
        /// The task name to use for the automation scheduler.
        /// </summary>
        private string _taskName;

        /// <summary>
        /// The task's type.
        /// </summary>
        private TaskType _taskType;

        /// <summary>
        /// Specifies whether or not to trigger an existing alert.
        /// </summary>
        private bool _triggerAlert;

        /// <summary>
        /// Specifies the alert ID of the on-demand alert to trigger.
        /// </summary>
        private int _triggerAlertArg;

        /// <summary>
        /// Specifies whether or not to update metadata in the SDP files.
        /// </summary>
        private bool _updateApplications;

        /// <summary>
        /// Specifies whether or not to update catalogs.
        /// </summary>
        private bool _updateCatalogs;

        /// <summary>
        /// The name of the file containing the update revision GUIDs to delete.
        /// </summary>
        private string _updateRevisionIdsFileName;

        /// <summary>
        /// Specifies whether to use filter or not.
        /// </summary>
        private bool _useFilter;

        /// <summary>
        /// Specifies whether or not to use the list of packages file.
        /// </summary>
        private bool _usePackageList;

        /// <summary>
        /// Specifies whether or not to verify the index.
        /// </summary>
        private bool _verifyIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="PublisherArguments"/> class.
        /// </summary>
        /// <param name="args">
        /// Command-line arguments.
        /// </param>
        public PublisherArguments(string[] args)
        {
            // The array is kept as passed and is only read later by ProcessArguments.
            _args = args;
        }

        /// <summary>
        /// Gets the logging strings.
        /// </summary>
        public IList<string> LoggingStrings
        {
            get { return _loggingStrings; }
        }

        /// <summary>
        /// Gets a value indicating whether or not to add all updates
        /// in the filter to the software update group.
        /// </summary>
        public bool AddAllToSug
        {
            get { return _addAllToSug; }
        }

        /// <summary>
        /// Gets a value indicating whether or not to trigger the on-demand alerts.
        /// </summary>
        public bool Alerts
        {
            get { return _alerts; }
        }

        /// <summary>
        /// Gets the name of the Intune group to assign the application to, if an apllication is being uploaded to Intune.
        /// </summary>
        public string AssignmentGroup
        {
            get { return _assignmentGroup; }
        }

        /// <summary>
        /// Gets the assignment option to use when publishing applications to Intune.
        /// </summary>
        public AssignmentOption AssignmentOption
        {
            get { return _assignmentOption; }
        }

        /// <summary>
        /// Gets the name of the file containing the list of packages to move to the cleanup category.
        /// </summary>
        public string CategoryListFileName
        {
            get { return _categoryListFileName; }
        }

        /// <summary>
        /// Gets a value indicating whether or not to move catalogs to a cleanup category if those packages haven't been seen in the database.
        /// </summary>
        public bool CleanupCategories
        {
            get { return _cleanupCategories; }
        }

        /// <summary>
        /// Gets a value indicating whether or not to process the CVE XML file.
        /// </summary>
        public bool Cve
        {
            get { return _cve; }
        }

        /// <summary>
        /// The path to the CVE XML file (encrypted).
        /// </summary>
        public string CveSourcePath
        {
            get { return _cveSourcePath; }
        }

        /// <summary>
        /// Gets a value indicating whether or not to mark the selected updates as deleted.
        /// </summary>
        public bool DeleteUpdates
        {
            get { return _deleteUpdates; }
        }

        /// <summary>
        /// Gets a value indicating whether or not to expire the select update revisions.
        /// </summary>
        public bool ExpireUpdates
        {
            get { return _expireUpdates; }
        }

        /// <summary>
        /// Gets the name of the filter to use.
        /// </summary>
        public string FilterName
        {
            get { return _filterName; }
        }

        /// <summary>
        /// Gets a value indicating whether or not to upload catalog applications.
        /// </summary>
        public bool ImportApplications
        {
            get { return _importApplications; }
        }

        /// <summary>
        /// Gets a value indicating whether or not to import a given application into Intune.
        /// </summary>
        public bool ImportIntoIntune
        {
            get { return _importIntoIntune; }
        }

        /// <summary>
        /// Gets a value indicating whether or not to import a given application into and publish it within SCCM.
        /// </summary>
        public bool ImportIntoSccm
        {
            get { return _importIntoSccm; }
        }

        /// <summary>
        /// Gets a value indicating whether or not to produce a catalog that contains metadata only.
        /// </summary>
        public bool MetadataOnly
        {
            get { return _metadataOnly; }
        }

        /// <summary>
        /// Gets the new UID to assign the catalog.
        /// </summary>
        public Guid NewUid
        {
            get { return _newUid; }
        }

        /// <summary>
        /// Gets a value indicating whether or not publishing is offline.
        /// </summary>
        public bool Offline
        {
            get { return _offline; }
        }

        /// <summary>
        /// Gets the user's security identifier (SID).
        /// </summary>
        public string OnBehalfOfSid
        {
            get { return _onBehalfOfSid; }
        }

        /// <summary>
        /// Gets the name of the catalog's owner.
        /// </summary>
        public string Owner
        {
            get { return _owner; }
        }

        /// <summary>
        /// Gets the name of the file containing the package GUIDs and/or revisions.
        /// </summary>
        public string PackageListFileName
        {
            get { return _packageListFileName; }
        }

        /// <summary>
        /// Gets the publication ID.
        /// </summary>
        public Guid PublicationId
        {
            get { return _publicationId; }
        }

        /// <summary>
        /// Gets a value indicating whether or not to publish content.
        /// </summary>
        public bool PublishPackages
        {
            get { return _publishPackages; }
        }

        /// <summary>
        /// Gets a value indicating whether or not to publish software update revisions.
        /// </summary>
        public bool PublishRevisions
        {
            get { return _publishRevisions; }
        }

        /// <summary>
        /// Gets a value indicating whether or not to process the recommended products XML file.
        /// </summary>
        public bool RecommendedProducts
        {
            get { return _recommendedProducts; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not to republish all content in the catalog.
        /// </summary>
        public bool Republish
        {
            get { return _republish; }
            set { _republish = value; }
        }

        /// <summary>
        /// Gets a value indicating whether or not to re-sign the selected updates.
        /// </summary>
        public bool ResignUpdates
        {
            get { return _resignUpdates; }
        }

        /// <summary>
        /// Gets a value indicating whether or not to revise the catalog's metadata.
        /// </summary>
        public bool Revise
        {
            get { return _revise; }
        }

        /// <summary>
        /// Gets a value indicating whether or not to revise the catalog's content.
        /// </summary>
        public bool ReviseContent
        {
            get { return _reviseContent; }
        }

        /// <summary>
        /// Gets the revised SDP path.
        /// </summary>
        public string RevisedSdpPath
        {
            get { return _revisedSdpPath; }
        }

        /// <summary>
        /// Gets the name of the SCCM server to publish to.
        /// </summary>
        public string SccmServer
        {
            get { return _sccmServer; }
        }

        /// <summary>
        /// Gets a value indicating whether or not to set up a run-as account for CVE, recommended products,
        /// and one-time publishing jobs.
        /// </summary>
        public bool SetupRunAs
        {
            get { return _setupRunAs; }
        }

        /// <summary>
        /// Gets the ID of the software update group to link the catalog with.
        /// </summary>
        public uint SoftwareUpdateGroupId
        {
            get { return _softwareUpdateGroupId; }
        }

        /// <summary>
        /// Gets the name of the software update group to link the catalog with.
        /// </summary>
        public string SoftwareUpdateGroupName
        {
            get { return _softwareUpdateGroupName; }
        }

        /// <summary>
        /// Gets a value indicating whether or not to synchronize with Windows Update.
        /// </summary>
        public bool Sync
        {
            get { return _sync; }
        }

        /// <summary>
        /// Gets a value indicating whether or not to synchronize WSUS categories.
        /// </summary>
        public bool SyncCategories
        {
            get { return _syncCategories; }
        }

        /// <summary>
        /// Gets a value indicating whether or not to synchronize with Windows Update and report on its progression.
        /// </summary>
        public bool SyncCompleteMonitor
        {
            get { return _syncCompleteMonitor; }
        }

        /// <summary>
        /// Gets the task name to use for the automation scheduler.
        /// </summary>
        public string TaskName
        {
            get { return _taskName; }
        }

        /// <summary>
        /// Gets the task type.
        /// </summary>
        public TaskType TaskType
        {
            get { return _taskType; }
        }

        /// <summary>
        /// Gets a value indicating whether or not to trigger an existing alert.
        /// </summary>
        public bool TriggerAlert
        {
            get { return _triggerAlert; }
        }

        /// <summary>
        /// Gets the alert ID of the on-demand alert to trigger.
        /// </summary>
        public int TriggerAlertArg
        {
            get { return _triggerAlertArg; }
        }

        /// <summary>
        /// Gets a value indicating whether or not to update metadata in the SDP files.
        /// </summary>
        public bool UpdateApplications
        {
            get { return _updateApplications; }
        }

        /// <summary>
        /// Gets a value indicating whether or not to update catalogs.
        /// </summary>
        public bool UpdateCatalogs
        {
            get { return _updateCatalogs; }
        }

        /// <summary>
        /// Gets the name of the file containing the update revision GUIDs to delete.
        /// </summary>
        public string UpdateRevisionIdsFileName
        {
            get { return _updateRevisionIdsFileName; }
        }

        /// <summary>
        /// Gets a value indicating whether or not to use a filter.
        /// </summary>
        public bool UseFilter
        {
            get { return _useFilter; }
        }

        /// <summary>
        /// Gets a value indicating whether or not to use the list of packages file.
        /// </summary>
        public bool UsePackageList
        {
            get { return _usePackageList; }
        }

        /// <summary>
        /// Gets a value indicating whether or not to verify the index.
        /// </summary>
        public bool VerifyIndex
        {
            get { return _verifyIndex; }
        }

        /// <summary>
        /// Processes the arguments.
        /// </summary>
        /// <returns>
        /// A <see cref="ReturnCode">value</see> representing successful processing, success with some errors, or
        /// failure to process the arguments.
        /// </returns>
        public ReturnCode ProcessArguments()
        {
            // Walk the arguments from start to finish to see if we're running "on behalf of".
            bool runningOnBehalfOf = false;
            // The first pass only logs. It finds the argument right after -onbehalfof and records
            // the current user, that value, the full command line and the process bitness. It then
            // stops, so only the first -onbehalfof is logged here.
            foreach (string arg in _args)
            {
                // This is true only on the iteration after -onbehalfof, so arg is that option's
                // value, in its original casing.
                if (runningOnBehalfOf)
                {
                    _loggingStrings.Add(string.Format(CultureInfo.CurrentCulture, Resources.RunningOnBehalfOf_2, EnvironmentExtensions.GetUserName(UserNameFormat.UserPrincipalName), arg));
                    _loggingStrings.Add(Resources.BeginExecution);
                    _loggingStrings.Add(Environment.CommandLine);
                    _loggingStrings.Add(string.Format(CultureInfo.CurrentCulture, Resources.RunningAsAnXProcess_1, Environment.Is64BitProcess ? Resources.X64 : Resources.X32));
                    break;
                }

                // The comparison is case-insensitive, so -OnBehalfOf and -onbehalfof both match.
                if (arg.ToUpperInvariant() == "-ONBEHALFOF")
                {
                    runningOnBehalfOf = true;
                    continue;
                }
            }

            // The second pass sees every argument upper-cased. Values such as paths, server names,
            // filter names and SIDs are therefore stored in upper case.
            string prevArg = string.Empty;
            bool setPrevArg = false;
            foreach (string arg in _args.Select<string, string>((nextArg) => nextArg.ToUpperInvariant()))
            {
                // Once a value-taking option has been seen, the next token is always taken as its
                // value, even if it starts with "-". For example, "-filter -x" sets the filter
                // name to "-X". A token without "-" and with no pending option reaches
                // ProcessParameterValue with an empty previous command and is rejected as
                // unrecognized.
                if (!arg.StartsWith("-", StringComparison.Ordinal) || setPrevArg)
                {
                    if (!ProcessParameterValue(prevArg, arg))
                    {
                        return ReturnCode.InvalidArguments;
                    }

                    prevArg = string.Empty;
                    setPrevArg = false;
                    continue;
                }

                // The option is remembered before it is validated, so the following token can be
                // paired with it.
                prevArg = arg;
                if (!SetArgumentVariable(arg))
                {
                    return ReturnCode.InvalidArguments;
                }

                // Switches such as -sync take no value, so they leave setPrevArg false and the
                // next token must itself be an option.
                if (RequiresValue(arg))
                {
                    setPrevArg = true;
                }
            }

            // A value-taking option in last position has no value. For example, "-sccmserver"
            // alone fails here with no usage text logged.
            if (setPrevArg)
            {
                return ReturnCode.InvalidArguments;
            }

            // Package publishing is never set by its own switch. It is implied by a filter, a
            // package list, -cve or -recommendedproducts, and it must be computed before
            // CheckUsage reads it.
            _publishPackages = _useFilter || _usePackageList || _cve || _recommendedProducts;
            // When -id is absent, a fresh publication ID is generated. From here on the ID is
            // never empty, so the empty-ID tests in the usage checks see a generated value.
            if (_publicationId == Guid.Empty)
            {
                _publicationId = Guid.NewGuid();
            }

            // A usage conflict logs the full usage text and reports invalid arguments. An unknown
            // option instead fails earlier with only the unrecognized-argument message.
            if (!CheckUsage())
            {
                PrintUsage();
                return ReturnCode.InvalidArguments;
            }

            // This test runs only after usage has passed. Options that are valid but select no
            // action, such as -sccmserver with only -offline, end with NoActionsTaken rather than
            // success. -alerts, -cve and -recommendedproducts are not in the list by themselves,
            // but -cve and -recommendedproducts count through _publishPackages.
            if (!(_updateCatalogs || _publishPackages || _sync || _deleteUpdates || _expireUpdates || _resignUpdates ||
                _cleanupCategories || _setupRunAs || _publishRevisions || _verifyIndex || _syncCompleteMonitor || _triggerAlert || _updateApplications || _importApplications))
            {
                _loggingStrings.Add(Resources.NoActionsSpecified);
                return ReturnCode.NoActionsTaken;
            }

            return ReturnCode.Successful;
        }

        /// <summary>
        /// Change the filter after loading the CVE definitions.
        /// </summary>
        /// <param name="filterName">
        /// New filter name.
        /// </param>
        internal void ChangeFilter(string filterName)
        {
            // This also turns on filter use, so later code treats the run as filter-based even if
            // no -filter option was given.
            _filterName = filterName;
            _useFilter = true;
        }

        /// <summary>
        /// Checks usage of the automation scheduler.
        /// </summary>
        /// <returns>
        /// Returns false if the arguments have a usage conflict,
        /// true otherwise.
        /// </returns>
        private bool CheckAutomationSchedulerUsage()
        {
            // -owner, -task, and -sccmserver are required to use the automated scheduler.
            if (string.IsNullOrEmpty(_owner) || string.IsNullOrEmpty(_taskName) || string.IsNullOrEmpty(_sccmServer))
            {
                return false;
            }

            // There has to be a -cve or -recommendedproducts parameter value to use the automation scheduler.
            if (!(_cve || _recommendedProducts))
            {
                return false;
            }

            // If -cve is specified, I need its path.
            if (_cve && string.IsNullOrEmpty(_cveSourcePath))
            {
                return false;
            }

            // -packages must not be specified.
            if (!string.IsNullOrEmpty(_packageListFileName))
            {
                return false;
            }

            // -newuid must not be specified.
            if (_newUid != Guid.Empty)
            {
                return false;
            }

            // -republish must not be specified.
            if (_republish)
            {
                return false;
            }

            // -revise must not be specified.
            if (_revise)
            {
                return false;
            }

            // -revisecontent must not be specified.
            if (_reviseContent)
            {
                return false;
            }

            // -revisedsdp must not be specified.
            if (!string.IsNullOrEmpty(_revisedSdpPath))
            {
                return false;
            }

            // -synccategories must not be specified.
            if (_syncCategories)
            {
                return false;
            }

            // -alert must not be specified.
            if (_triggerAlert)
            {
                return false;
            }

            // This condition is already covered by the -triggeralert test above, because the alert
            // ID is set only together with that switch.
            if (_triggerAlertArg != 0)
            {
                return false;
            }

            // -revisionids must not be specified.
            if (!string.IsNullOrEmpty(_updateRevisionIdsFileName))
            {
                return false;
            }

            // -verifyindex must not be specified.
            if (_verifyIndex)
            {
                return false;
            }

            // -usepackagelist must not be specified.
            if (_usePackageList)
            {
                return false;
            }

            // -categorylist must not be specified.
            if (!string.IsNullOrEmpty(_categoryListFileName))
            {
                return false;
            }

            // -sug must be specified if -addalltosug is specified.
            if (string.IsNullOrEmpty(_softwareUpdateGroupName) && _addAllToSug)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks usage of the cleanup categories action.
        /// </summary>
        /// <returns>
        /// Returns false if the arguments have a usage conflict,
        /// true otherwise.
        /// </returns>
        private bool CheckCleanupUsage()
        {
            // -sccmserver and -categorylist are required to cleanup categories.
            if (string.IsNullOrEmpty(_sccmServer) || string.IsNullOrEmpty(_categoryListFileName))
            {
                return false;
            }

            // -addalltosug must not be specified.
            if (_addAllToSug)
            {
                return false;
            }

            // -packages must not be specified.
            if (!string.IsNullOrEmpty(_packageListFileName))
            {
                return false;
            }

            // -filter must not be specified
            if (!string.IsNullOrEmpty(_filterName))
            {
                return false;
            }

            // -metadataonly
            if (_metadataOnly)
            {
                return false;
            }

            // -newuid must not be specified.
            if (_newUid != Guid.Empty)
            {
                return false;
            }

            // -offline must not be specified.
            if (_offline)
            {
                return false;
            }

            // -onbehalfof must not be specified.
            if (!string.IsNullOrEmpty(_onBehalfOfSid))
            {
                return false;
            }

            // -owner must not be specified.
            if (!string.IsNullOrEmpty(_owner))
            {
                return false;
            }

            // -publishpackages, -publishrevisions, and -republish must not be specified.
            if (_publishPackages || _publishRevisions || _republish)
            {
                return false;
            }

            // -revise and -revisecontent must not be specified.
            if (_revise || _reviseContent)
            {
                return false;
            }
            
            // -revisedsdp must not be specified.
            if (!string.IsNullOrEmpty(_revisedSdpPath))
            {
                return false;
            }

            // -sug and -suguid must not be specified.
            if (_softwareUpdateGroupId != 0 || !string.IsNullOrEmpty(_softwareUpdateGroupName))
            {
                return false;
            }

            // -sync, -synccategories, and -triggeralert must not be specified.
            if (_sync || _syncCategories || _triggerAlert)
            {
                return false;
            }

            // -triggeralertarg must not be specified.
            if (_triggerAlertArg != 0)
            {
                return false;
            }

            // -update must not be specified.
            if (_updateCatalogs)
            {
                return false;
            }

            // -updateApplications must not be specified.
            if (_updateApplications)
            {
                return false;
            }

            // -revisionids must not be specified.
            if (!string.IsNullOrEmpty(_updateRevisionIdsFileName))
            {
                return false;
            }

            // -usepackagelist must not be specified.
            if (_usePackageList)
            {
                return false;
            }

            // -verifyindex must not be specified.
            if (_verifyIndex)
            {
                return false;
            }

            // -useFilter must not be specified.
            if (_useFilter)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks usage of delete, expire, and resign.
        /// </summary>
        /// <returns>
        /// Returns false if the arguments have a usage conflict,
        /// true otherwise.
        /// </returns>
        private bool CheckDeleteExpireResignUsage()
        {
            // -sccmserver, -id, and -revisionids are required to delete, expire, or resign updates.
            if (_publicationId == Guid.Empty || string.IsNullOrEmpty(_sccmServer) || string.IsNullOrEmpty(_updateRevisionIdsFileName))
            {
                return false;
            }

            // -addalltosug must not be specified.
            if (_addAllToSug)
            {
                return false;
            }

            // -categorylist must not be specified.
            if (!string.IsNullOrEmpty(_categoryListFileName))
            {
                return false;
            }

            // -filter must not be specified
            if (!string.IsNullOrEmpty(_filterName))
            {
                return false;
            }

            // -metadataonly
            if (_metadataOnly)
            {
                return false;
            }

            // -newuid must not be specified.
            if (_newUid != Guid.Empty)
            {
                return false;
            }

            // -offline must not be specified.
            if (_offline)
            {
                return false;
            }

            // -onbehalfof must not be specified.
            if (!string.IsNullOrEmpty(_onBehalfOfSid))
            {
                return false;
            }

            // -owner must not be specified.
            if (!string.IsNullOrEmpty(_owner))
            {
                return false;
            }

            // -publishpackages, -publishrevisions, and -republish must not be specified.
            if (_publishPackages || _publishRevisions || _republish)
            {
                return false;
            }

            // -revise and -revisecontent must not be specified.
            if (_revise || _reviseContent)
            {
                return false;
            }

            // -revisedsdp must not be specified.
            if (!string.IsNullOrEmpty(_revisedSdpPath))
            {
                return false;
            }

            // -sug and -suguid must not be specified.
            if (_softwareUpdateGroupId != 0 || !string.IsNullOrEmpty(_softwareUpdateGroupName))
            {
                return false;
            }

            // -sync, -synccategories, and -triggeralert must not be specified.
            if (_sync || _syncCategories || _triggerAlert)
            {
                return false;
            }

            // -triggeralertarg must not be specified.
            if (_triggerAlertArg != 0)
            {
                return false;
            }

            // -update must not be specified.
            if (_updateCatalogs)
            {
                return false;
            }

            // -updateApplications must not be specified.
            if (_updateApplications)
            {
                return false;
            }

            // -usepackagelist must not be specified.
            if (_usePackageList)
            {
                return false;
            }

            // -packages must not be specified.
            if (!string.IsNullOrEmpty(_packageListFileName))
            {
                return false;
            }

            // -useFilter must not be specified.
            if (_useFilter)
            {
                return false;
            }

            // -verifyindex must not be specified.
            if (_verifyIndex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks usage of direct filter publication.
        /// </summary>
        /// <returns>
        /// Returns false if the arguments have a usage conflict,
        /// true otherwise.
        /// </returns>
        private bool CheckDirectFilterUsage()
        {
            // -id, -publishpackages, -sccmserver, and -filter are required to publish a direct filter.
            if (_publicationId == Guid.Empty || !_publishPackages || string.IsNullOrEmpty(_sccmServer)  || string.IsNullOrEmpty(_filterName) || !_useFilter)
            {
                // Both _useFilter and the filter name are required. ChangeFilter sets the two
                // together.
                return false;
            }

            // -addalltosug must not be specified.
            if (_addAllToSug)
            {
                return false;
            }

            // -packages must not be specified.
            if (!string.IsNullOrEmpty(_packageListFileName))
            {
                return false;
            }

            // -metadataonly
            if (_metadataOnly)
            {
                return false;
            }

            // -newuid must not be specified.
            if (_newUid != Guid.Empty)
            {
                return false;
            }

            // -offline must not be specified.
            if (_offline)
            {
                return false;
            }

            // -onbehalfof must not be specified.
            if (!string.IsNullOrEmpty(_onBehalfOfSid))
            {
                return false;
            }

            // -owner must not be specified.
            if (!string.IsNullOrEmpty(_owner))
            {
                return false;
            }

            // -publishrevisions, and -republish must not be specified.
            if (_publishRevisions || _republish)
            {
                return false;
            }

            // -revise and -revisecontent must not be specified.
            if (_revise || _reviseContent)
            {
                return false;
            }

            // -revisedsdp must not be specified.
            if (!string.IsNullOrEmpty(_revisedSdpPath))
            {
                return false;
            }

            // -sug and -suguid must not be specified.
            if (_softwareUpdateGroupId != 0 || !string.IsNullOrEmpty(_softwareUpdateGroupName))
            {
                return false;
            }

            // -sync, -synccategories, and -triggeralert must not be specified.
            if (_sync || _syncCategories || _triggerAlert)
            {
                return false;
            }

            // -triggeralertarg must not be specified.
            if (_triggerAlertArg != 0)
            {
                return false;
            }

            // -updateApplications must not be specified.
            if (_updateApplications)
            {
                return false;
            }

            // -usepackagelist must not be specified.
            if (_usePackageList)
            {
                return false;
            }

            // -revisionids must not be specified.
            if (!string.IsNullOrEmpty(_updateRevisionIdsFileName))
            {
                return false;
            }

            // -verifyindex must not be specified.
            if (_verifyIndex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the usage of importing applications.
        /// </summary>
        /// <returns>
        /// Returns false if the arguments have a usage conflict,
        /// true otherwise.
        /// </returns>
        private bool CheckImportApplicationsUsage()
        {
            // Blacklist conflicting arguments.
            if (_addAllToSug || !string.IsNullOrEmpty(_packageListFileName) || !string.IsNullOrEmpty(_filterName) ||
                _metadataOnly || _newUid != Guid.Empty || !string.IsNullOrEmpty(_categoryListFileName) ||
                _publishPackages || _publishRevisions || _republish || _revise || _reviseContent ||
                !string.IsNullOrEmpty(_revisedSdpPath) || _softwareUpdateGroupId != 0 ||
                !string.IsNullOrEmpty(_softwareUpdateGroupName) || _sync || _syncCategories || _triggerAlert ||
                _triggerAlertArg != 0 || !string.IsNullOrEmpty(_updateRevisionIdsFileName) || _useFilter || _usePackageList ||
                _deleteUpdates || _expireUpdates || _resignUpdates || _cleanupCategories)
            {
                return false;
            }

            // An Intune assignment option requires an assignment group.
            if (_importIntoIntune && _assignmentOption != AssignmentOption.None &&
                string.IsNullOrEmpty(_assignmentGroup))
            {
                return false;
            }

            if (string.IsNullOrEmpty(_sccmServer))
            {
                return false;
            }

            // Fail to run if the user selectied neither import target.
            return !(!_importIntoSccm && !_importIntoIntune);
        }

        /// <summary>
        /// Checks usage of one-time publishing.
        /// </summary>
        /// <returns>
        /// Returns false if the arguments have a usage conflict,
        /// true otherwise.
        /// </returns>
        private bool CheckOneTimeUsage()
        {
            // Basic requirements for one-time publishing are a publication ID and an SCCM server name.
            if (_publicationId == Guid.Empty || string.IsNullOrEmpty(_sccmServer))
            {
                return false;
            }

            // -addalltosug must not be specified.
            if (_addAllToSug)
            {
                return false;
            }

            // -filter must not be specified
            if (!string.IsNullOrEmpty(_filterName))
            {
                return false;
            }

            // -owner must not be specified.
            if (!string.IsNullOrEmpty(_owner))
            {
                return false;
            }

            // -triggeralert must not be specified.
            if (_triggerAlert)
            {
                return false;
            }

            // -triggeralertarg must not be specified.
            if (_triggerAlertArg != 0)
            {
                return false;
            }

            // -revisionids must not be specified.
            if (!string.IsNullOrEmpty(_updateRevisionIdsFileName))
            {
                return false;
            }

            // -useFilter must not be specified.
            if (_useFilter)
            {
                return false;
            }

            if (_verifyIndex)
            {
                return false;
            }

            // -categorylist must not be specified.
            if (!string.IsNullOrEmpty(_categoryListFileName))
            {
                return false;
            }

            // -newuid and a non-metadata update are incompatible.
            if (!_reviseContent && _newUid != Guid.Empty)
            {
                return false;
            }

            // If -reviseContent is specified then -revised must be specified.
            if (_reviseContent && string.IsNullOrEmpty(_revisedSdpPath))
            {
                return false;
            }

            // Can't specify -reviseContent and -republish.
            if (_reviseContent && _republish)
            {
                return false;
            }

            // Can't specify -reviseContent and -revise.
            if (_reviseContent && _revise)
            {
                return false;
            }

            // Can't specify -republish and -revise.
            if (_republish && _revise)
            {
                return false;
            }

            // If -revise is specified then a revised SDP path must be specified.
            if (_revise && string.IsNullOrEmpty(RevisedSdpPath))
            {
                return false;
            }

            // Can't specify -sync and -synccategories.
            if (_sync && _syncCategories)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks usage of run-as account creation.
        /// </summary>
        /// <returns>
        /// Returns false if the arguments have a usage conflict,
        /// true otherwise.
        /// </returns>
        private bool CheckRunAsUsage()
        {
            // -onbehalfof is required to set up the run-as account.
            if (string.IsNullOrEmpty(_onBehalfOfSid))
            {
                return false;
            }

            // -addalltosug must not be specified.
            if (_addAllToSug)
            {
                return false;
            }

            // -alerts must not be specified.
            if (_alerts)
            {
                return false;
            }

            // -packages must not be specified.
            if (!string.IsNullOrEmpty(_packageListFileName))
            {
                return false;
            }

            // -filter must not be specified
            if (!string.IsNullOrEmpty(_filterName))
            {
                return false;
            }

            // -metadataOnly must not be specified.
            if (_metadataOnly)
            {
                return false;
            }

            // -newuid must not be specified.
            if (_newUid != Guid.Empty)
            {
                return false;
            }

            // -offline must not be specified.
            if (_offline)
            {
                return false;
            }

            // -sccmserver must not be specified.
            if (!string.IsNullOrEmpty(_sccmServer))
            {
                return false;
            }

            // -categorylist must not be specified.
            if (!string.IsNullOrEmpty(_categoryListFileName))
            {
                return false;
            }

            // -owner must not be specified.
            if (!string.IsNullOrEmpty(_owner))
            {
                return false;
            }

            // -publishpackages, -publishrevisions, and -republish must not be specified.
            if (_publishPackages || _publishRevisions || _republish)
            {
                return false;
            }

            // -revise and -revisecontent must not be specified.
            if (_revise || _reviseContent)
            {
                return false;
            }

            // -revisedsdp must not be specified.
            if (!string.IsNullOrEmpty(_revisedSdpPath))
            {
                return false;
            }

            // -sug and -suguid must not be specified.
            if (_softwareUpdateGroupId != 0 || !string.IsNullOrEmpty(_softwareUpdateGroupName))
            {
                return false;
            }

            // -sync, -synccategories, and -triggeralert must not be specified.
            if (_sync || _syncCategories || _triggerAlert)
            {
                return false;
            }

            // -triggeralertarg must not be specified.
            if (_triggerAlertArg != 0)
            {
                return false;
            }

            // -update must not be specified.
            if (_updateCatalogs)
            {
                return false;
            }

            // -revisionids must not be specified.
            if (!string.IsNullOrEmpty(_updateRevisionIdsFileName))
            {
                return false;
            }

            // -usepackagelist must not be specified.
            if (_usePackageList)
            {
                return false;
            }

            // -verifyindex must not be specified.
            if (_verifyIndex)
            {
                return false;
            }

            // -useFilter must not be specified.
            if (_useFilter)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks usage of synchronization complete monitor.
        /// </summary>
        /// <returns>
        /// Returns false if the arguments have a usage conflict,
        /// true otherwise.
        /// </returns>
        private bool CheckSyncCompleteMonitorUsage()
        {
            // -sccmserver is required to monitor synchronization completion.
            if (string.IsNullOrEmpty(_sccmServer))
            {
                return false;
            }

            // -addalltosug must not be specified.
            if (_addAllToSug)
            {
                return false;
            }

            // -filter must not be specified
            if (!string.IsNullOrEmpty(_filterName))
            {
                return false;
            }

            // -packages must not be specified.
            if (!string.IsNullOrEmpty(_packageListFileName))
            {
                return false;
            }

            // -metadataonly
            if (_metadataOnly)
            {
                return false;
            }

            // -newuid must not be specified.
            if (_newUid != Guid.Empty)
            {
                return false;
            }

            // -offline must not be specified.
            if (_offline)
            {
                return false;
            }

            // -owner must not be specified.
            if (!string.IsNullOrEmpty(_owner))
            {
                return false;
            }

            // -publishpackages, -publishrevisions, and -republish must not be specified.
            if (_publishPackages || _publishRevisions || _republish)
            {
                return false;
            }

            // -revise and -revisecontent must not be specified.
            if (_revise || _reviseContent)
            {
                return false;
            }

            // -revisedsdp must not be specified.
            if (!string.IsNullOrEmpty(_revisedSdpPath))
            {
                return false;
            }

            // -sug and -suguid must not be specified.
            if (_softwareUpdateGroupId != 0 || !string.IsNullOrEmpty(_softwareUpdateGroupName))
            {
                return false;
            }

            // -sync, -synccategories, and -triggeralert must not be specified.
            if (_sync || _syncCategories || _triggerAlert)
            {
                return false;
            }

            // -triggeralertarg must not be specified.
            if (_triggerAlertArg != 0)
            {
                return false;
            }

            // -update must not be specified.
            if (_updateCatalogs)
            {
                return false;
            }

            // -updateApplications must not be specified.
            if (_updateApplications)
            {
                return false;
            }

            // -revisionids must not be specified.
            if (!string.IsNullOrEmpty(_updateRevisionIdsFileName))
            {
                return false;
            }

            // -usepackagelist must not be specified.
            if (_usePackageList)
            {
                return false;
            }

            // -verifyindex must not be specified.
            if (_verifyIndex)
            {
                return false;
            }

            // -useFilter must not be specified.
            if (_useFilter)
            {
                return false;
            }

            // -categorylist must not be specified.
            if (!string.IsNullOrEmpty(_categoryListFileName))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks usage of task publication.
        /// </summary>
        /// <returns>
        /// Returns false if the arguments have a usage conflict,
        /// true otherwise.
        /// </returns>
        private bool CheckTaskUsage()
        {
            // -owner, and -sccmserver are required to use the automation scheduler.
            if (string.IsNullOrEmpty(_owner) || string.IsNullOrEmpty(_sccmServer))
            {
                return false;
            }

            // -packages must not be specified.
            if (!string.IsNullOrEmpty(_packageListFileName))
            {
                return false;
            }

            // -newuid must not be specified.
            if (_newUid != Guid.Empty)
            {
                return false;
            }

            // -republish must not be specified.
            if (_republish)
            {
                return false;
            }

            // -revise must not be specified.
            if (_revise)
            {
                return false;
            }

            // -revisecontent must not be specified.
            if (_reviseContent)
            {
                return false;
            }

            // -revisedsdp must not be specified.
            if (!string.IsNullOrEmpty(_revisedSdpPath))
            {
                return false;
            }

            // -synccategories must not be specified.
            if (_syncCategories)
            {
                return false;
            }

            // -alert must not be specified.
            if (_triggerAlert)
            {
                return false;
            }

            // -triggeralertarg must not be specified.
            if (_triggerAlertArg != 0)
            {
                return false;
            }

            // -revisionids must not be specified.
            if (!string.IsNullOrEmpty(_updateRevisionIdsFileName))
            {
                return false;
            }

            // -verifyindex must not be specified.
            if (_verifyIndex)
            {
                return false;
            }

            // -usepackagelist must not be specified.
            if (_usePackageList)
            {
                return false;
            }

            // -categorylist must not be specified.
            if (!string.IsNullOrEmpty(_categoryListFileName))
            {
                return false;
            }

            // -sug must be specified if -addalltosug is specified.
            if (string.IsNullOrEmpty(_softwareUpdateGroupName) && _addAllToSug)
            {
                return false;
            }

            // -filter must be specified if -sug is specified.
            if (string.IsNullOrEmpty(_filterName) && (_softwareUpdateGroupId != 0 || !string.IsNullOrEmpty(_softwareUpdateGroupName)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks usage of trigger alert.
        /// </summary>
        /// <returns>
        /// Returns false if the arguments have a usage conflict,
        /// true otherwise.
        /// </returns>
        private bool CheckTriggerAlertUsage()
        {
            // -alerts, -triggeralert, -triggeralertarg, and -sccmserver are required to trigger the alert.
            if (!_alerts || _triggerAlertArg == 0 || string.IsNullOrEmpty(_sccmServer))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the usage of upadting applications.
        /// </summary>
        /// <returns>
        /// Returns false if the arguments have a usage conflict,
        /// true otherwise.
        /// </returns>
        private bool CheckUpdateApplicationsUsage()
        {
            // Blacklist conflicting arguments.
            if (_addAllToSug || !string.IsNullOrEmpty(_packageListFileName) || !string.IsNullOrEmpty(_filterName) ||
                _metadataOnly || _newUid != Guid.Empty || !string.IsNullOrEmpty(_categoryListFileName) ||
                _publishPackages || _publishRevisions || _republish || _revise || _reviseContent ||
                !string.IsNullOrEmpty(_revisedSdpPath) || _softwareUpdateGroupId != 0 ||
                !string.IsNullOrEmpty(_softwareUpdateGroupName) || _sync || _syncCategories || _triggerAlert ||
                _triggerAlertArg != 0 || !string.IsNullOrEmpty(_updateRevisionIdsFileName) || _useFilter || _usePackageList ||
                _deleteUpdates || _expireUpdates || _resignUpdates || _cleanupCategories)
            {
                return false;
            }

            if (string.IsNullOrEmpty(_sccmServer))
            {
                return false;
            }

            // Fail to run if neither update target is selected.
            return _importIntoSccm || _importIntoIntune;
        }

        /// <summary>
        /// Checks usage of action options.
        /// </summary>
        /// <returns>
        /// Returns false if the arguments have a usage conflict,
        /// true otherwise.
        /// </returns>
        private bool CheckUsage()
        {
            // Only the first matching action below is checked, so the order of these tests sets
            // the precedence. Before that, any two of the counted actions are rejected together.
            // For example, -deleteupdates with -packages gives a count of 2 and is refused here.
            if (CountExclusiveArguments() > 1)
            {
                _loggingStrings.Add(Resources.OnlyOneExclusive);
                return false;
            }

            // Delete, expire and re-sign share one validator because all three take their value
            // into the same revision-ids file name.
            if (_deleteUpdates || _expireUpdates || _resignUpdates)
            {
                return CheckDeleteExpireResignUsage();
            }

            if (_cleanupCategories)
            {
                return CheckCleanupUsage();
            }

            if (_syncCompleteMonitor)
            {
                return CheckSyncCompleteMonitorUsage();
            }

            if (_setupRunAs)
            {
                return CheckRunAsUsage();
            }

            // A task name without -cve or -recommendedproducts is an ordinary scheduled task. With
            // either of those, the task falls through to the automation scheduler check further
            // down.
            if (!string.IsNullOrEmpty(_taskName) && !_cve && !_recommendedProducts)
            {
                return CheckTaskUsage();
            }

            // -triggeralert ranks below the task check, so a task name plus an alert is judged by
            // CheckTaskUsage, which rejects the alert.
            if (_triggerAlert)
            {
                return CheckTriggerAlertUsage();
            }

            if (_verifyIndex)
            {
                return CheckVerifyIndexUsage();
            }

            if (_updateApplications)
            {
                return CheckUpdateApplicationsUsage();
            }

            // The CVE and recommended-products branch is reached only when no task-less action
            // above matched. A task name is still allowed here, and the scheduler check requires
            // it.
            if (_cve || _recommendedProducts)
            {
                return CheckAutomationSchedulerUsage();
            }

            if (_importApplications)
            {
                return CheckImportApplicationsUsage();
            }

            // A filter with no task name is direct filter publication. Anything that reaches the
            // end without matching is judged as one-time publishing.
            if (string.IsNullOrEmpty(_taskName) && UseFilter)
            {
                return CheckDirectFilterUsage();
            }

            // This is the fallback for every combination not claimed above, including a bare
            // -sccmserver with no action switch.
            return CheckOneTimeUsage();
        }

        /// <summary>
        /// Checks usage of verifying in index.
        /// </summary>
        /// <returns>
        /// Returns false if the arguments have a usage conflict,
        /// true otherwise.
        /// </returns>
        private bool CheckVerifyIndexUsage()
        {
            // -sccmserver is required to verify the index.
            if (string.IsNullOrEmpty(_sccmServer))
            {
                return false;
            }

            // -addalltosug must not be specified.
            if (_addAllToSug)
            {
                return false;
            }

            // -filter must not be specified
            if (!string.IsNullOrEmpty(_filterName))
            {
                return false;
            }

            // -packages must not be specified.
            if (!string.IsNullOrEmpty(_packageListFileName))
            {
                return false;
            }

            // -metadataonly
            if (_metadataOnly)
            {
                return false;
            }
            // -newuid must not be specified.
            if (_newUid != Guid.Empty )
            {
                return false;
            }

            // -offline must not be specified.
            if (_offline)
            {
                return false;
            }

            // -categorylist must not be specified.
            if (!string.IsNullOrEmpty(_categoryListFileName))
            {
                return false;
            }

            // -onbehalfof must not be specified.
            if (!string.IsNullOrEmpty(_onBehalfOfSid))
            {
                return false;
            }

            // -owner must not be specified.
            if (!string.IsNullOrEmpty(_owner))
            {
                return false;
            }

            // -publishpackages, -publishrevisions, and -republish must not be specified.
            if (_publishPackages || _publishRevisions || _republish)
            {
                return false;
            }

            // -revise and -revisecontent must not be specified.
            if (_revise || _reviseContent)
            {
                return false;
            }

            // -revisedsdp must not be specified.
            if (!string.IsNullOrEmpty(_revisedSdpPath))
            {
                return false;
            }

            // -sug and -suguid must not be specified.
            if (_softwareUpdateGroupId != 0 || !string.IsNullOrEmpty(_softwareUpdateGroupName))
            {
                return false;
            }

            // -sync, -synccategories, and -triggeralert must not be specified.
            if (_sync || _syncCategories || _triggerAlert)
            {
                return false;
            }

            // -triggeralertarg must not be specified.
            if (_triggerAlertArg != 0)
            {
                return false;
            }

            // -revisionids must not be specified.
            if (!string.IsNullOrEmpty(_updateRevisionIdsFileName))
            {
                return false;
            }

            // -useFilter must not be specified.
            if (_useFilter)
            {
                return false;
            }

            // -updateApplications must not be specified.
            if (_updateApplications)
            {
                return false;
            }

            // -usepackagelist must not be specified.
            if (_usePackageList)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Counts mutually exclusive arguments.
        /// </summary>
        /// <returns>
        /// The number of mutually-exclusive (exit after success only) actions.
        /// </returns>
        private int CountExclusiveArguments()
        {
            int count = 0;
            if (_deleteUpdates)
            {
                ++count;
            }

            if (_expireUpdates)
            {
                ++count;
            }

            if (_resignUpdates)
            {
                ++count;
            }

            // -packages counts as exclusive, so it cannot be combined with a task or any other
            // counted action.
            if (_usePackageList)
            {
                ++count;
            }

            // Any non-empty task name counts as one action, whether or not -cve or
            // -recommendedproducts is present.
            if (!string.IsNullOrEmpty(_taskName))
            {
                ++count;
            }

            if (_setupRunAs)
            {
                ++count;
            }

            if (_syncCompleteMonitor)
            {
                ++count;
            }

            if (_cleanupCategories)
            {
                ++count;
            }

            if (_verifyIndex)
            {
                ++count;
            }

            if (_updateApplications)
            {
                ++count;
            }

            if (_importApplications)
            {
                ++count;
            }

            // -triggeralert counts here, but -sync, -update and -revisions do not. Those can be
            // combined with other actions and are policed by the individual checks.
            if (_triggerAlert)
            {
                ++count;
            }

            return count;
        }

        /// <summary>
        /// Prints application usage.
        /// </summary>
        private void PrintUsage()
        {
            _loggingStrings.Add(Resources.Usage);
            _loggingStrings.Add(Resources.UsageDelete);
            _loggingStrings.Add(Resources.UsageDirectFilter);
            _loggingStrings.Add(Resources.UsageExpire);
            _loggingStrings.Add(Resources.UsageResign);
            _loggingStrings.Add(Resources.UsageCleanup);
            _loggingStrings.Add(Resources.UsageSyncMonitor);
            _loggingStrings.Add(Resources.UsageSetupRunAs);
            _loggingStrings.Add(Resources.UsageTask);
            _loggingStrings.Add(Resources.UsageOneTime);
            _loggingStrings.Add(Resources.UsageAlert);
            _loggingStrings.Add(Resources.UsageVerify);
            _loggingStrings.Add(Resources.UsageImportApplications);
            _loggingStrings.Add(Resources.UsageUpdateApplications);
        }

        /// <summary>
        /// Process the latest parameter.
        /// </summary>
        /// <param name="previousCommand">
        /// Previous command, if any.
        /// </param>
        /// <param name="arg">
        /// Current parameter.
        /// </param>
        /// <returns>
        /// True if processing should continue, false otherwise.
        /// </returns>
        private bool ProcessParameterValue(string previousCommand, string arg)
        {
            // previousCommand is the upper-cased option that asked for this value. The switch
            // labels must therefore stay in upper case and match the list in RequiresValue.
            switch (previousCommand)
            {
                default:
                    _loggingStrings.Add(string.Format(CultureInfo.CurrentCulture, Resources.UnrecognizedArgument_1, arg));
                    return false;

                // -SCOPE is accepted and its value is consumed, but it sets nothing.
                case "-SCOPE":
                    break;

                case "-ASSIGNMENTGROUP":
                    _assignmentGroup = arg;
                    break;

                case "-ASSIGNMENTOPTION":
                    // Any integer is accepted and cast. A number outside the defined
                    // AssignmentOption values is stored as it is.
                    if (!int.TryParse(arg, out int assignmentOption))
                    {
                        _loggingStrings.Add(string.Format(CultureInfo.CurrentCulture, Resources.UnrecognizedAssignmentOption_1, arg));
                        return false;
                    }

                    _assignmentOption = (AssignmentOption)assignmentOption;
                    break;

                // The option both turns on category cleanup and supplies the category list file.
                // One token therefore drives both tests in CheckCleanupUsage.
                case "-CLEANUPCATEGORIES":
                    _cleanupCategories = true;
                    _categoryListFileName = arg;
                    _loggingStrings.Add(string.Format(CultureInfo.CurrentCulture, Resources.CategoryListFile_1, _categoryListFileName));
                    break;

                case "-CVE":
                    _cve = true;
                    _cveSourcePath = arg;
                    break;

                case "-FILTER":
                    _useFilter = true;
                    _filterName = arg;
                    break;

                // The Guid constructor throws on a malformed value rather than returning false.
                // That exception leaves this method instead of producing InvalidArguments.
                case "-ID":
                    _publicationId = new Guid(arg);
                    break;

                case "-NEWUID":
                    _newUid = new Guid(arg);
                    break;

                // Naming a server also turns on alerts. CheckTriggerAlertUsage relies on this,
                // because -alerts has no switch of its own.
                case "-SCCMSERVER":
                    _sccmServer = arg;
                    _alerts = true;
                    _loggingStrings.Add(string.Format(CultureInfo.CurrentCulture, Resources.SccmServer_1, _sccmServer));
                    break;

                case "-PACKAGES":
                    _usePackageList = true;
                    _packageListFileName = arg;
                    _loggingStrings.Add(string.Format(CultureInfo.CurrentCulture, Resources.PackageListFile_1, _packageListFileName));
                    break;

                // Delete, expire and re-sign all write the same file name. If more than one is
                // given, the last value wins, but CountExclusiveArguments rejects that combination
                // anyway.
                case "-DELETEUPDATES":
                    _deleteUpdates = true;
                    _updateRevisionIdsFileName = arg;
                    _loggingStrings.Add(string.Format(CultureInfo.CurrentCulture, Resources.UpdatesInputFile_1, _updateRevisionIdsFileName));
                    break;

                case "-EXPIREUPDATES":
                    _expireUpdates = true;
                    _updateRevisionIdsFileName = arg;
                    _loggingStrings.Add(string.Format(CultureInfo.CurrentCulture, Resources.UpdatesInputFile_1, _updateRevisionIdsFileName));
                    break;

                case "-RESIGNUPDATES":
                    _resignUpdates = true;
                    _updateRevisionIdsFileName = arg;
                    _loggingStrings.Add(string.Format(CultureInfo.CurrentCulture, Resources.UpdatesInputFile_1, _updateRevisionIdsFileName));
                    break;

                // The logged user name comes from PropertiesController, not from this SID value.
                // The value itself is kept upper-cased.
                case "-ONBEHALFOF":
                    _onBehalfOfSid = arg;
                    _loggingStrings.Add(string.Format(CultureInfo.CurrentCulture, Resources.RunningOnBehalfOf_2, EnvironmentExtensions.GetUserName(UserNameFormat.UserPrincipalName), PropertiesController.QualifiedUserName));
                    break;

                // -revise and -revisecontent share the revised SDP path, so the later one
                // overwrites the path. CheckOneTimeUsage refuses the two together.
                case "-REVISE":
                    _revise = true;
                    _revisedSdpPath = arg;
                    break;

                case "-REVISECONTENT":
                    _reviseContent = true;
                    _revisedSdpPath = arg;
                    break;

                case "-OWNER":
                    _owner = arg;
                    break;

                // This also sets _alerts, so a trigger is never refused for lacking alerts.
                // int.Parse throws on non-numeric input, and a value of 0 is refused later by
                // CheckTriggerAlertUsage.
                case "-TRIGGERALERT":
                    _alerts = true;
                    _triggerAlert = true;
                    _triggerAlertArg = int.Parse(arg, CultureInfo.InvariantCulture);
                    break;

                case "-SUG":
                    // The value is split at the first comma only, as "id,name". For example,
                    // "12,Monthly, Servers" gives ID 12 and name "MONTHLY, SERVERS". A value with
                    // no comma returns false without a log message.
                    string[] sugData = arg.Split(new char[1] { ',' }, 2);
                    if (sugData.Length != 2)
                    {
                        return false;
                    }

                    // uint.Parse throws on a negative or non-numeric ID rather than returning
                    // false.
                    _softwareUpdateGroupId = uint.Parse(sugData[0], CultureInfo.InvariantCulture);
                    _softwareUpdateGroupName = sugData[1];
                    break;

                case "-TASK":
                    _taskName = arg;
                    break;

                case "-TASKTYPE":
                    // Any integer is accepted and cast. Out-of-range task types are not rejected
                    // here.
                    if (!int.TryParse(arg, out int taskTypeResult))
                    {
                        _loggingStrings.Add(string.Format(CultureInfo.CurrentCulture, Resources.UnrecognizedTaskType_1, arg));
                        return false;
                    }

                    _taskType = (TaskType)taskTypeResult;
                    break;
            }

            return true;
        }

        /// <summary>
        /// Checks to see if the specified parameter must be specified as a parameter paired with a value.
        /// </summary>
        /// <param name="arg">
        /// Parameter being checked.
        /// </param>
        /// <returns>
        /// True if the parameter must be paired with a value, false
        /// if it is a standalone Boolean (switch) value.
        /// </returns>
        private static bool RequiresValue(string arg)
        {
            // This list must match the value-taking cases in SetArgumentVariable and
            // ProcessParameterValue. An option missing from this list would have its value read as
            // a new option and be rejected.
            switch (arg)
            {
                default:
                    return false;

                case "-ASSIGNMENTGROUP":
                case "-ASSIGNMENTOPTION":
                case "-CLEANUPCATEGORIES":
                case "-CVE":
                case "-DELETEUPDATES":
                case "-EXPIREUPDATES":
                case "-RESIGNUPDATES":
                case "-FILTER":
                case "-SCOPE":
                case "-PACKAGES":
                case "-SCCMSERVER":
                case "-ID":
                case "-NEWUID":
                case "-ONBEHALFOF":
                case "-REVISE":
                case "-REVISECONTENT":
                case "-OWNER":
                case "-TRIGGERALERT":
                case "-SUG":
                case "-TASK":
                case "-TASKTYPE":
                    return true;
            }
        }

        /// <summary>
        /// Sets the known argument variables for non-value parameters.
        /// </summary>
        /// <param name="arg">
        /// Argument.
        /// </param>
        /// <returns>
        /// Returns false if the argument is unknown (unrecognized), true
        /// otherwise.
        /// </returns>
        private bool SetArgumentVariable(string arg)
        {
            // Value-taking options only pass through here. Their fields are set when the value
            // arrives in ProcessParameterValue.
            switch (arg)
            {
                default:
                    _loggingStrings.Add(string.Format(CultureInfo.CurrentCulture, Resources.UnrecognizedArgument_1, arg));
                    return false;

                case "-ASSIGNMENTGROUP":
                case "-ASSIGNMENTOPTION":
                case "-CLEANUPCATEGORIES":
                case "-CVE":
                case "-DELETEUPDATES":
                case "-EXPIREUPDATES":
                case "-RESIGNUPDATES":
                case "-FILTER":
                case "-SCOPE":
                case "-PACKAGES":
                case "-SCCMSERVER":
                case "-ID":
                case "-NEWUID":
                case "-ONBEHALFOF":
                case "-REVISE":
                case "-REVISECONTENT":
                case "-OWNER":
                case "-TRIGGERALERT":
                case "-SUG":
                case "-TASK":
                case "-TASKTYPE":
                    break;

                case "-IMPORTAPPLICATIONS":
                    _importApplications = true;
                    break;

                case "-METADATAONLY":
                    _metadataOnly = true;
                    break;

                case "-OFFLINE":
                    _offline = true;
                    break;

                case "-RECOMMENDEDPRODUCTS":
                    _recommendedProducts = true;
                    break;

                case "-REVISIONS":
                    _publishRevisions = true;
                    break;

                case "-REPUBLISH":
                    _republish = true;
                    break;

                case "-SETUPRUNAS":
                    _setupRunAs = true;
                    break;

                case "-SUGADDALL":
                    _addAllToSug = true;
                    break;

                case "-SYNC":
                    _sync = true;
                    break;

                case "-SYNCCATEGORIES":
                    _syncCategories = true;
                    break;

                case "-SYNCCOMPLETEMONITOR":
                    _syncCompleteMonitor = true;
                    break;

                case "-UPDATE":
                    _updateCatalogs = true;
                    break;

                case "-UPDATEAPPLICATIONS":
                    _updateApplications = true;
                    break;

                case "-USEINTUNE":
                    _importIntoIntune = true;
                    break;

                case "-USESCCM":
                    _importIntoSccm = true;
                    break;

                case "-VERIFYINDEX":
                    _verifyIndex = true;
                    break;

                // -? prints usage and then returns false, so a help request ends with
                // InvalidArguments. Options after it are not parsed.
                case "-?":
                    PrintUsage();
                    return false;
            }

            return true;
        }
    }
}
