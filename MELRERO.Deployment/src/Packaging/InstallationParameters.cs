/*
 * Holds a mutable set of options for one installation run. It covers reboots before and after
 * deployment, which services to shut down, offline and online status reporting, distribution
 * servers, remote dialog text, crypto settings, custom actions and user files. Three
 * post-deployment reboot settings guard one another in their setters: an external reboot and
 * PostDeploymentRebootOptions exclude each other, and PostDeployRebootOnlyIfRequired needs one of
 * the two. The constructor writes these fields directly, so it bypasses the setter checks. It also
 * sets quiet mode on, sets the Install mode and starts with empty custom action and user file
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using MELRERO.Core;
using MELRERO.Core.Collections.Generic;
using MELRERO.Deployment.Properties;

namespace MELRERO.Deployment.Packaging;

public sealed class InstallationParameters
{
	private CryptoSettings _cryptoSettings;

	private IReadOnlyList<CustomActionParameter> _customActionParameters;

	private string _customSource;

	private string _deploymentToolFolderPath;

	private DeployMode _deployMode;

	private DistributionServerConfiguration _distributionServerConfiguration;

	private bool _isPostInstallationRebootExternal;

	private bool _oemProvidedOHotfix;

	private string _officeInstallPointPath;

	private OfflineStatusParameters _offlineStatus;

	private OnlineStatusParameters _onlineStatus;

	private bool _patchAllSqlInstances;

	private SafeRebootOptions _postDeploymentRebootOptions;

	private bool _postDeployRebootOnlyIfRequired;

	private SafeRebootOptions _preDeploymentRebootOptions;

	private bool _quietMode;

	private string _remoteDialogDescriptionText;

	private bool _remoteDialogShown;

	private string _remoteDialogTitleText;

	private bool _removeTempFiles;

	private int _schedulerPort;

	private bool _shutdownExchange;

	private bool _shutdownIis;

	private bool _shutdownSql;

	private bool _suppressBackup;

	private string _taskFolderPath;

	private bool _UseDeploymentToolForPostDeployRelaunch;

	private IReadOnlyList<string> _userFiles;

	/// <summary>
	/// True only when a configuration is set and its DistributionServers value is not null.
	/// </summary>
	public bool ConfiguredToUseDistributionServers
	{
		get
		{
			if (DistributionServerConfiguration != null)
			{
				return DistributionServerConfiguration.DistributionServers != null;
			}
			return false;
		}
	}

	public CryptoSettings CryptoSettings
	{
		get
		{
			return _cryptoSettings;
		}
		set
		{
			_cryptoSettings = value;
		}
	}

	/// <summary>
	/// This is read-only. Replace the list through SetCustomActionParameters.
	/// </summary>
	public IReadOnlyList<CustomActionParameter> CustomActionParameters => _customActionParameters;

	public string CustomSource
	{
		get
		{
			return _customSource;
		}
		set
		{
			_customSource = value;
		}
	}

	public string DeploymentToolFolderPath
	{
		get
		{
			return _deploymentToolFolderPath;
		}
		set
		{
			_deploymentToolFolderPath = value;
		}
	}

	public DeployMode DeployMode
	{
		get
		{
			return _deployMode;
		}
		set
		{
			_deployMode = value;
		}
	}

	public DistributionServerConfiguration DistributionServerConfiguration
	{
		get
		{
			return _distributionServerConfiguration;
		}
		set
		{
			_distributionServerConfiguration = value;
		}
	}

	public bool IsPostInstallationRebootExternal
	{
		get
		{
			return _isPostInstallationRebootExternal;
		}
		set
		{
			// Turning on the external reboot throws while PostDeploymentRebootOptions is set, so
			// clear the options first. Setting false always succeeds.
			if (PostDeploymentRebootOptions != null && value)
			{
				throw new InvalidOperationException(Resources.ExternalRebootRequiresSafeRebootNull);
			}
			_isPostInstallationRebootExternal = value;
		}
	}

	public bool OemProvidedOHotfix
	{
		get
		{
			return _oemProvidedOHotfix;
		}
		set
		{
			_oemProvidedOHotfix = value;
		}
	}

	public string OfficeInstallPointPath
	{
		get
		{
			return _officeInstallPointPath;
		}
		set
		{
			_officeInstallPointPath = value;
		}
	}

	public OfflineStatusParameters OfflineStatus
	{
		get
		{
			return _offlineStatus;
		}
		set
		{
			_offlineStatus = value;
		}
	}

	public OnlineStatusParameters OnlineStatus
	{
		get
		{
			return _onlineStatus;
		}
		set
		{
			_onlineStatus = value;
		}
	}

	public bool PatchAllSqlInstances
	{
		get
		{
			return _patchAllSqlInstances;
		}
		set
		{
			_patchAllSqlInstances = value;
		}
	}

	public SafeRebootOptions PostDeploymentRebootOptions
	{
		get
		{
			return _postDeploymentRebootOptions;
		}
		set
		{
			// Setting options throws while the external reboot is on. Null is always accepted, so
			// the options can always be cleared.
			if (IsPostInstallationRebootExternal && value != null)
			{
				throw new InvalidOperationException(Resources.SafeRebootRequiresExternalRebootNull);
			}
			_postDeploymentRebootOptions = value;
		}
	}

	public bool PostDeployRebootOnlyIfRequired
	{
		get
		{
			return _postDeployRebootOnlyIfRequired;
		}
		set
		{
			// Setting true needs either reboot options or an external reboot. Setting false always
			// succeeds. The check runs only when this value is set, so clearing the options later
			// leaves a true value in place.
			if (_postDeploymentRebootOptions == null && !_isPostInstallationRebootExternal && value)
			{
				throw new InvalidOperationException(Resources.RebootOnlyIfRequiredValidOnly);
			}
			_postDeployRebootOnlyIfRequired = value;
		}
	}

	public SafeRebootOptions PreDeploymentRebootOptions
	{
		get
		{
			return _preDeploymentRebootOptions;
		}
		set
		{
			_preDeploymentRebootOptions = value;
		}
	}

	public bool QuietMode
	{
		get
		{
			return _quietMode;
		}
		set
		{
			_quietMode = value;
		}
	}

	public string RemoteDialogDescriptionText
	{
		get
		{
			return _remoteDialogDescriptionText;
		}
		set
		{
			_remoteDialogDescriptionText = value;
		}
	}

	public bool RemoteDialogShown
	{
		get
		{
			return _remoteDialogShown;
		}
		set
		{
			_remoteDialogShown = value;
		}
	}

	public string RemoteDialogTitleText
	{
		get
		{
			return _remoteDialogTitleText;
		}
		set
		{
			_remoteDialogTitleText = value;
		}
	}

	public bool RemoveTempFiles
	{
		get
		{
			return _removeTempFiles;
		}
		set
		{
			_removeTempFiles = value;
		}
	}

	/// <summary>
	/// No range check is made, and the value is 0 unless it is set.
	/// </summary>
	public int SchedulerPort
	{
		get
		{
			return _schedulerPort;
		}
		set
		{
			_schedulerPort = value;
		}
	}

	public bool ShutdownExchange
	{
		get
		{
			return _shutdownExchange;
		}
		set
		{
			_shutdownExchange = value;
		}
	}

	public bool ShutdownIis
	{
		get
		{
			return _shutdownIis;
		}
		set
		{
			_shutdownIis = value;
		}
	}

	public bool ShutdownSql
	{
		get
		{
			return _shutdownSql;
		}
		set
		{
			_shutdownSql = value;
		}
	}

	public bool SuppressBackup
	{
		get
		{
			return _suppressBackup;
		}
		set
		{
			_suppressBackup = value;
		}
	}

	public string TaskFolderPath
	{
		get
		{
			return _taskFolderPath;
		}
		set
		{
			_taskFolderPath = value;
		}
	}

	public bool UseDeploymentToolForPostDeployRelaunch
	{
		get
		{
			return _UseDeploymentToolForPostDeployRelaunch;
		}
		set
		{
			_UseDeploymentToolForPostDeployRelaunch = value;
		}
	}

	public IReadOnlyList<string> UserFiles => _userFiles;

	/// <summary>
	/// Defaults to a safe reboot after deployment, without the only-if-required flag.
	/// </summary>
	public InstallationParameters()
		: this(RebootOption.SafeReboot, isPostInstallationRebootOnlyWhenNeeded: false)
	{
	}

	public InstallationParameters(RebootOption postInstallationRebootOption, bool isPostInstallationRebootOnlyWhenNeeded)
	{
		// Any other RebootOption value leaves both post-deployment reboot fields untouched.
		switch (postInstallationRebootOption)
		{
		case RebootOption.None:
			// With no reboot, asking to reboot only when needed throws ArgumentException.
			if (isPostInstallationRebootOnlyWhenNeeded)
			{
				throw new ArgumentException(Resources.PostInstallationRebootMustBeFalse, "postInstallationRebootOption");
			}
			break;
		case RebootOption.SafeReboot:
		{
			// The safe reboot defaults force the action after a 10-minute interval with a 5-minute
			// countdown. The user may extend it by 1 minute, and a 60-second warning dialog is
			// shown. The user may reboot now but may not cancel.
			ScheduleActionOptions scheduleForce = new ScheduleActionOptions(TimeSpan.FromMinutes(10.0));
			TimeSpan initialCountdown = TimeSpan.FromMinutes(5.0);
			TimeSpan extendTimeoutInterval = TimeSpan.FromMinutes(1.0);
			TimeSpan warningDialogTime = TimeSpan.FromSeconds(60.0);
			ForceActionOptions forceAction = new ForceActionOptions(scheduleForce, initialCountdown, extendTimeoutInterval, allowUserToDoOperationNow: true, allowUserToCancelOperation: false, warningDialogTime);
			string name;
			// Records the current Windows account name as the initiator of the reboot. The
			// identity is disposed as soon as the name is read.
			using (WindowsIdentity windowsIdentity = WindowsIdentity.GetCurrent())
			{
				name = windowsIdentity.Name;
			}
			// Written to the field, not the property, so no setter check runs. PatchManagement is
			// the requestor, and no schedule action is given.
			_postDeploymentRebootOptions = new SafeRebootOptions(PowerState.Restart, null, forceAction, SafeRebootRequestor.PatchManagement, name, "");
			break;
		}
		case RebootOption.ExternallyInitiated:
			_isPostInstallationRebootExternal = true;
			break;
		}
		// Written to the field, so the only-if-required check is skipped. The None case above has
		// already rejected true.
		_postDeployRebootOnlyIfRequired = isPostInstallationRebootOnlyWhenNeeded;
		_quietMode = true;
		_deployMode = DeployMode.Install;
		// Empty arrays instead of null let callers enumerate CustomActionParameters and UserFiles
		// without a null check.
		_customActionParameters = Array.Empty<CustomActionParameter>();
		_userFiles = Array.Empty<string>();
	}

	public void SetCustomActionParameters(IEnumerable<CustomActionParameter> customActionParameters)
	{
		// Null or empty input throws, so this method cannot reset the list to empty.
		Argument.NotNullOrEmpty(customActionParameters, "customActionParameters");
		_customActionParameters = customActionParameters.AsReadOnlyList();
	}

	public void SetUserFiles(IEnumerable<string> userFiles)
	{
		// Null or empty input throws, so this method cannot clear the user files.
		Argument.NotNullOrEmpty(userFiles, "userFiles");
		_userFiles = userFiles.AsReadOnlyList();
	}
}
