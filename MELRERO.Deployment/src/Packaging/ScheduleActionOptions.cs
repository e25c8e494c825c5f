/*
 * Holds either a point in time or an interval as a single tick count, with a flag that records
 * which one it is. Each accessor rebuilds its value from the ticks.
 */
using System;
using MELRERO.Core;
using MELRERO.Deployment.Properties;

namespace MELRERO.Deployment.Packaging;

[Serializable]
public sealed class ScheduleActionOptions
{
    private readonly bool _isDateTime;
    private readonly long _ticks;

    public DateTime DateTime
    {
        get
        {
            // Reading the wrong kind throws InvalidOperationException, so test IsDateTime first.
            if (!this._isDateTime)
                throw new InvalidOperationException();
            return new DateTime(this._ticks);
        }
    }

    public TimeSpan Interval
    {
        get
        {
            if (this._isDateTime)
                throw new InvalidOperationException();
            return new TimeSpan(this._ticks);
        }
    }

    public bool IsDateTime => this._isDateTime;

    public ScheduleActionOptions(DateTime dateTime)
    {
        // Only times of Unspecified kind are accepted, so a Local or Utc DateTime throws.
        if (dateTime.Kind != DateTimeKind.Unspecified)
            throw new ArgumentOutOfRangeException(nameof (dateTime), dateTime.Kind,
                Resources.TargetActionsMustBeScheduledInUnspecifiedTimeZone);
        this._isDateTime = true;
        this._ticks = dateTime.Ticks;
    }

    public ScheduleActionOptions(TimeSpan interval)
    {
        // A negative interval throws. Zero is allowed.
        Argument.Nonnegative(interval, nameof (interval));
        this._isDateTime = false;
        this._ticks = interval.Ticks;
    }
}
