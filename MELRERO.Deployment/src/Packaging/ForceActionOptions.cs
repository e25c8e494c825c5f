/*
 * Holds the settings for forcing a scheduled action: when to force it, the initial countdown, the
 * warning dialog time, and whether the user may run it now, cancel it or extend the timeout. The
 * extend interval is optional. TimeSpan.MinValue marks it as absent, and AllowUserToExtendTimeout
 * tests for that marker.
 */
using System;
using Microsoft.Win32;
using MELRERO.Core;

namespace MELRERO.Deployment.Packaging;

[Serializable]
public sealed class ForceActionOptions
{
	private readonly bool _allowUserToCancelOperation;
	private readonly bool _allowUserToDoOperationNow;
	private readonly TimeSpan _initialCountdown;
	private readonly ScheduleActionOptions _scheduleForce;
	private readonly TimeSpan _warningDialogTime;

	/// <summary>
	/// MinValue is the marker for "no extension allowed". The five-argument constructor leaves it
	/// in place.
	/// </summary>
	private readonly TimeSpan _extendTimeoutInterval = TimeSpan.MinValue;

	public ForceActionOptions(ScheduleActionOptions scheduleForce, TimeSpan initialCountdown, TimeSpan extendTimeoutInterval, bool allowUserToDoOperationNow, bool allowUserToCancelOperation, TimeSpan warningDialogTime)
		: this(scheduleForce, initialCountdown, allowUserToDoOperationNow, allowUserToCancelOperation, warningDialogTime)
	{
		// The non-negative check means a supplied interval can never equal MinValue, so
		// AllowUserToExtendTimeout becomes true. This holds even for zero.
		Argument.Nonnegative(extendTimeoutInterval, "extendTimeoutInterval");

		_extendTimeoutInterval = extendTimeoutInterval;
	}

	public ForceActionOptions(ScheduleActionOptions scheduleForce, TimeSpan initialCountdown, bool allowUserToDoOperationNow, bool allowUserToCancelOperation, TimeSpan warningDialogTime)
	{
		Argument.NotNull(scheduleForce, "ScheduleForce");
		Argument.Nonnegative(initialCountdown, "initialCountdown");

		_scheduleForce = scheduleForce;
		_allowUserToDoOperationNow = allowUserToDoOperationNow;
		_allowUserToCancelOperation = allowUserToCancelOperation;
		// The warning dialog time is stored without the range check that the countdown gets.
		_warningDialogTime = warningDialogTime;
		_initialCountdown = initialCountdown;
	}

	public bool AllowUserToCancelOperation
	{
		get { return _allowUserToCancelOperation; }
	}

	public bool AllowUserToDoOperationNow
	{
		get { return _allowUserToDoOperationNow; }
	}

	public bool AllowUserToExtendTimeout
	{
		get { return _extendTimeoutInterval > TimeSpan.MinValue; }
	}

	public TimeSpan ExtendTimeoutInterval
	{
		get
		{
			// Throws InvalidOperationException when no interval was supplied, so callers must test
			// AllowUserToExtendTimeout first.
			if (!AllowUserToExtendTimeout)
				throw new InvalidOperationException();
			return _extendTimeoutInterval;
		}
	}

	public TimeSpan InitialCountdown
	{
		get { return _initialCountdown; }
	}

	public ScheduleActionOptions ScheduleForce
	{
		get { return _scheduleForce; }
	}

	public TimeSpan WarningDialogTime
	{
		get { return _warningDialogTime; }
	}
}
