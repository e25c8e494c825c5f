/*
 * Records the counts from the latest scan and its time, and turns that time into a coarse "how
 * long ago" figure. LastScanInfo serializes the time as round-trip text under the name
 * LastScanTime. LastScanInfoEx copies every count and the time from a LastScanInfo and computes a
 * TimeSpanInfo once, at construction, from the current UTC clock. TimeSpanInfo picks the largest
 * fitting unit, from weeks down to seconds, and truncates the value.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;

namespace Dalrotia.SoftwareUpdater.Core.Base
{
    [DataContract]
    public class LastScanInfo
    {
        [DataMember]
        public int CountOfInstalledApplications { get; set; }

        [DataMember]
        public int CountOfManagedProducts { get; set; }

        [DataMember]
        public int CountOfUnsupportedProducts { get; set; }

        [DataMember]
        public int CountOfUptodateProducts { get; set; }

        [DataMember]
        public int CountOfOutdatedProducts { get; set; }

        [IgnoreDataMember]
        public DateTime LastScanTime { get; set; }

        [DataMember(Name = "LastScanTime", IsRequired = true)]
        string FormattedEntryDateTime 
        {
            get { return LastScanTime.ToString("o");}
            set
            {
                // AssumeUniversal treats text with no zone as UTC, and AdjustToUniversal converts
                // text with an offset to UTC. Either way the parsed value has Kind Utc, and the
                // check below still refuses any other Kind, naming the text and Kind.
                LastScanTime = DateTime.ParseExact(value, "o", CultureInfo.InvariantCulture,
                    DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
                if (LastScanTime.Kind != DateTimeKind.Utc)
                    throw new InvalidDataContractException($"value {value}, Kind: {LastScanTime.Kind}");
            }
        }
    }
    public class LastScanInfoEx : LastScanInfo
    {
        public TimeSpanInfo TimeInfo { get; private set; }
        public LastScanInfoEx(LastScanInfo info)
        {
            CountOfInstalledApplications = info.CountOfInstalledApplications;
            CountOfManagedProducts = info.CountOfManagedProducts;
            CountOfOutdatedProducts = info.CountOfOutdatedProducts;
            CountOfUnsupportedProducts = info.CountOfUnsupportedProducts;
            CountOfUptodateProducts = info.CountOfUptodateProducts;
            LastScanTime = info.LastScanTime;
            // A year of 2010 or earlier, including the default DateTime of year 1, is passed as
            // null and yields Never with value 0.
            TimeInfo = new TimeSpanInfo(LastScanTime.Year > 2010 ? (DateTime?)LastScanTime : null);
        }
    }

    public class TimeSpanInfo
    {
        public enum ETimeSpanUnit
        {
            Never = 1,
            Second = 2,
            Minute = 4,
            Hour = 8,
            Day = 16,
            Week = 32
        }

        public TimeSpanInfo(DateTime? dateTime)
        {
            if (dateTime == null || dateTime.Value.Year < 2010)
            {
                LastTimeSpanValue = 0;
                LastTimeSpanUnit = ETimeSpanUnit.Never;
            }
            else
            {
                // Measured against UtcNow, so dateTime is expected in UTC. The result is fixed
                // when the object is built and does not advance afterwards.
                var timeSpan =  DateTime.UtcNow - dateTime.Value;
                
                // Branches run from the largest unit down, and each cast truncates. For example,
                // 9.5 days gives 1 Week, 30 hours gives 1 Day, 90 minutes gives 1 Hour, and 45
                // seconds gives 45 Second. A future time gives a negative span, fails every
                // threshold and ends as a negative count of seconds.
                if (timeSpan.TotalDays >= 7)
                {
                    LastTimeSpanValue = (int)(timeSpan.TotalDays/7);
                    LastTimeSpanUnit = ETimeSpanUnit.Week;
                }
                else if (timeSpan.TotalDays >= 1)
                {
                    LastTimeSpanValue = (int)timeSpan.TotalDays;
                    LastTimeSpanUnit = ETimeSpanUnit.Day;
                }
                else if (timeSpan.TotalHours >= 1)
                {
                    LastTimeSpanValue = (int)timeSpan.TotalHours;
                    LastTimeSpanUnit = ETimeSpanUnit.Hour;
                }
                else if (timeSpan.TotalMinutes >= 1)
                {
                    LastTimeSpanValue = (int)timeSpan.TotalMinutes;
                    LastTimeSpanUnit = ETimeSpanUnit.Minute;
                }
                else
                {
                    LastTimeSpanValue = (int)timeSpan.TotalSeconds;
                    LastTimeSpanUnit = ETimeSpanUnit.Second;
                }
            }
        }

        public int LastTimeSpanValue { get; set; }
        public ETimeSpanUnit LastTimeSpanUnit { get; set; }

        #region Object

        public override bool Equals(object obj)
        {
            // Equal only when both value and unit match, so 1 Week and 1 Day differ.
            if (obj == null) return false;
            var other = obj as TimeSpanInfo;
            return other != null && LastTimeSpanValue == other.LastTimeSpanValue &&
                   LastTimeSpanUnit == other.LastTimeSpanUnit;
        }

        /// <summary>
        /// Returns the hashcode.
        /// </summary>
        /// <returns>The hashcode.</returns>
        public override int GetHashCode()
        {
            // Hashes only the value. Equal objects therefore share a hash, while 1 Week and 1 Day
            // collide without being equal.
            return LastTimeSpanValue.GetHashCode();
        }
        #endregion
    }


}
