/*
 * Holds a fixed set of reboot settings: the power state, an optional schedule, the forcing
 * options, the requestor, who initiated the reboot and the dialog title text.
 */
using System;
using Microsoft.Win32;
using MELRERO.Core;

namespace MELRERO.Deployment.Packaging;

[Serializable]
public sealed class SafeRebootOptions
{
	private readonly ForceActionOptions _forceAction;

	private readonly string _rebootInitiatedBy;

	private readonly string _dialogTitleText;

	private readonly PowerState _powerState;

	private readonly SafeRebootRequestor _requestor;

	private readonly ScheduleActionOptions _scheduleAction;

	public ForceActionOptions ForceAction => _forceAction;

	public string RebootInitiatedBy => _rebootInitiatedBy;

	public string DialogTitleText => _dialogTitleText;

	public PowerState PowerState => _powerState;

	public SafeRebootRequestor Requestor => _requestor;

	public ScheduleActionOptions ScheduleAction => _scheduleAction;

	/// <summary>
	/// No argument is validated, and any reference may be null. The default safe reboot in
	/// InstallationParameters passes a null schedule action.
	/// </summary>
	public SafeRebootOptions(PowerState powerState, ScheduleActionOptions scheduleAction, ForceActionOptions forceAction, SafeRebootRequestor requestor, string rebootInitiatedBy, string dialogTitleText)
	{
		_powerState = powerState;
		_forceAction = forceAction;
		_requestor = requestor;
		_rebootInitiatedBy = rebootInitiatedBy;
		_dialogTitleText = dialogTitleText;
		_scheduleAction = scheduleAction;
	}
}
