/*
 * Holds one diary record in a data contract with a fixed member order: entry type, UTC timestamp,
 * product, two version strings, a parameter and an optional name-and-architecture text.
 * Deserialization rejects undefined entry types and non-UTC timestamps with
 * InvalidDataContractException.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using Dalrotia.SoftwareUpdater.Core.Enums;

namespace Dalrotia.SoftwareUpdater.Core.Base
{
    [DataContract]
    public class DiaryEntryRaw
    {
        DiaryEntryType entryType;

        public DiaryEntryRaw() { }

        public DiaryEntryRaw(DiaryEntryRaw otherEntry)
        {
            EntryType = otherEntry.EntryType;
            EntryDateTime = otherEntry.EntryDateTime;
            Product = otherEntry.Product;
            Version = otherEntry.Version;
            OtherVersion = otherEntry.OtherVersion;
            Param = otherEntry.Param;
            NameAndArchitecture = otherEntry.NameAndArchitecture;
        }

        [DataMember(IsRequired = true, Order = 1)]
        public DiaryEntryType EntryType 
        {
            get { return entryType; }
            set
            {
                // Applies both to code and to deserialization: an integer cast to DiaryEntryType
                // that names no member is refused instead of stored.
                if (!Enum.IsDefined(typeof(DiaryEntryType), value))
                    throw new InvalidDataContractException();
                entryType = value;
            }
        }

        /// <summary>
        /// Private, and serialized under the name EntryDateTime, so the stored form is round-trip
        /// "o" text. Text ending in Z parses with Kind Utc and is accepted. Text with an offset
        /// parses as Local, text with no zone as Unspecified, and both throw. Only a UTC
        /// EntryDateTime survives a write followed by a read.
        /// </summary>
        [DataMember(Name = "EntryDateTime", IsRequired = true, Order = 0)]
        string FormattedEntryDateTime
        {
            get { return EntryDateTime.ToString("o"); }
            set
            {
                EntryDateTime = DateTime.ParseExact(value, "o", CultureInfo.InvariantCulture,
                    DateTimeStyles.RoundtripKind);
                if (EntryDateTime.Kind != DateTimeKind.Utc)
                    throw new InvalidDataContractException();
            }
        }

        [IgnoreDataMember]
        public DateTime EntryDateTime { get; set; }

        [DataMember(IsRequired = true, Order = 2)]
        public string Product { get; set; }

        [DataMember(IsRequired = true, Order = 3)]
        public string Version { get; set; }

        [DataMember(IsRequired = true, Order = 4)]
        public string OtherVersion { get; set; }

        [DataMember(IsRequired = true, Order = 5)]
        public string Param { get; set; }

        [DataMember(Order = 6)]
        public string NameAndArchitecture { get; set; }
    }
}
