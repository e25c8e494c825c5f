/*
 * Maps enum values from alerts, task scheduling, signature checks, search filters and update
 * categories to localized resource text or matching values, and adds small helpers for sequences,
 * strings, files, GUIDs, times of day and a bitmask of days in a month. The methods keep no state
 * and are independent, except that EarliestDayOfMonth delegates to NextDayOfMonth and the char
 * Join delegates to the string Join. Most text mappings return an empty string for unlisted
 * values; ToCategoryType throws instead and ToFriendlyString returns a generic failure text.
 */
namespace SYVIRIO.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;

    using Microsoft.ConfigurationManagement.ManagementProvider;
    using Microsoft.UpdateServices.Administration;

    using MELRERO.Core;

    public static class ExtensionsGeneral
    {
        /// <summary>
        /// A constant false, so any branch that tests it is decided at compile time.
        /// </summary>
        internal static bool IsDebugMode => false;

        /// <summary>
        /// Searches the bitmask from bit 0, so it returns the first set day, where bit k stands for
        /// day k + 1. For example, mask 0b1010 gives 2. An empty mask gives 1 because
        /// NextDayOfMonth falls back to previousDate + 1.
        /// </summary>
        public static int EarliestDayOfMonth(this int daysOfMonth)
        {
            return daysOfMonth.NextDayOfMonth(0);
        }

        public static DateTime FromLocalTimeOfDay(this TimeSpan? timeOfDay)
        {
            // Combines today's local date with the given time even if that time has already passed
            // today, so 14:30 called at 16:00 gives today at 14:30. A null value gives the current
            // local time.
            return timeOfDay.HasValue ? DateTime.Now.Date + timeOfDay.Value : DateTime.Now;
        }

        public static string GetDescriptionResourceString(this Alerts.AlertId id)
        {
            switch (id)
            {
                case Alerts.AlertId.CatalogUpdateFailure:
                    return Properties.Resources.CatalogUpdateFailureAlertDescription;
                case Alerts.AlertId.PublicationFailure:
                    return Properties.Resources.PublicationFailureAlertDescription;
                case Alerts.AlertId.UpdatesPublished:
                    return Properties.Resources.UpdatesPublishedAlertDescription;
                case Alerts.AlertId.PublicationFailureNoAutoDownload:
                    return Properties.Resources.PublicationFailureNoAutoDownloadAlertDescription;
                // Unmapped ids give an empty string rather than throwing, which matches
                // GetNameResourceString.
                default:
                    return string.Empty;
            }
        }

        public static string GetNameResourceString(this Alerts.AlertId id)
        {
            switch (id)
            {
                case Alerts.AlertId.CatalogUpdateFailure:
                    return Properties.Resources.CatalogUpdateFailureAlertName;
                case Alerts.AlertId.PublicationFailure:
                    return Properties.Resources.PublicationFailureAlertName;
                case Alerts.AlertId.UpdatesPublished:
                    return Properties.Resources.UpdatesPublishedAlertName;
                case Alerts.AlertId.PublicationFailureNoAutoDownload:
                    return Properties.Resources.PublicationFailureNoAutoDownloadAlertName;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Runs the action on each element, in order.
        /// </summary>
        public static void ForEach<TSource>(this IEnumerable<TSource> source, Action<TSource> action)
        {
            Argument.NotNull(source, nameof(source));
            Argument.NotNull(action, nameof(action));
            // The source is enumerated once and lazily. An exception thrown by the action stops
            // the loop and leaves the remaining items unvisited.
            foreach (var item in source)
            {
                action(item);
            }
        }

        public static bool IsEmpty<TSource>(this IEnumerable<TSource> source)
        {
            Argument.NotNull(source, nameof(source));
            // Any stops after the first element, so an infinite or expensive sequence is not fully
            // enumerated.
            return !source.Any();
        }

        public static bool IsFileLocked(this FileInfo file, bool readOnly)
        {
            Argument.NotNull(file, nameof(file));

            try
            {
                // Read-only checks ask for read access with readers shared, and other checks ask
                // for exclusive read-write access. The file is locked exactly when the open fails,
                // and the stream is closed at once.
                using (file.Open(FileMode.Open, readOnly ? FileAccess.Read : FileAccess.ReadWrite,
                       readOnly ? FileShare.Read : FileShare.None))
                {
                    // File/Stream appropriately closed/disposed by using statement.
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                Logging.WriteLog(Properties.Resources.ExceptionMessage_3, e.GetType().ToString(), e.Message,
                    e.InnerException?.Message);
                return true;
            }

            return false;
        }

        public static string Join<T>(this IEnumerable<T> items, char delineator)
        {
            Argument.NotNull(items, nameof(items));

            return Join(items, delineator.ToString(CultureInfo.CurrentCulture));
        }

        public static string Join<T>(this IEnumerable<T> items, string delineator)
        {
            Argument.NotNull(items, nameof(items));

            // A null or empty separator is replaced by a pipe, so the result is never glued
            // together with no separator.
            if (string.IsNullOrEmpty(delineator)) delineator = "|";

            var builder = new StringBuilder();
            // Null items are dropped entirely, so {"a", null, "b"} joined with ", " gives "a, b".
            // The separator is added only once the builder holds text, so a leading item that
            // renders as an empty string, as in {"", "b"}, yields "b" with no separator.
            foreach (var item in items.Where(item => item != null))
            {
                if (builder.Length > 0)
                {
                    builder.Append(delineator);
                }

                builder.Append(item);
            }

            return builder.ToString();
        }

        public static string Localized(this TaskSchedulerWrapper.TaskState enumValue)
        {
            switch (enumValue)
            {
                case TaskSchedulerWrapper.TaskState.Disabled:
                    return Properties.Resources.Disabled;
                case TaskSchedulerWrapper.TaskState.Ready:
                    return Properties.Resources.Ready;
                case TaskSchedulerWrapper.TaskState.Queued:
                    return Properties.Resources.Queued;
                case TaskSchedulerWrapper.TaskState.Running:
                    return Properties.Resources.Running;
                case TaskSchedulerWrapper.TaskState.Unknown:
                    return Properties.Resources.Unknown;
                default:
                    return string.Empty;
            }
        }

        public static string Localized(this TaskSchedulerWrapper.WeeksOfMonth enumValue)
        {
            switch (enumValue)
            {
                // None maps to an empty string on purpose, the same result as the default branch.
                case TaskSchedulerWrapper.WeeksOfMonth.None:
                    return string.Empty;
                case TaskSchedulerWrapper.WeeksOfMonth.First:
                    return Properties.Resources.First;
                case TaskSchedulerWrapper.WeeksOfMonth.Second:
                    return Properties.Resources.Second;
                case TaskSchedulerWrapper.WeeksOfMonth.Third:
                    return Properties.Resources.Third;
                case TaskSchedulerWrapper.WeeksOfMonth.Fourth:
                    return Properties.Resources.Fourth;
                case TaskSchedulerWrapper.WeeksOfMonth.Last:
                    return Properties.Resources.Last;
                default:
                    return string.Empty;
            }
        }

        public static string Localized(this TaskSchedulerWrapper.DaysOfWeek enumValue)
        {
            switch (enumValue)
            {
                case TaskSchedulerWrapper.DaysOfWeek.Monday:
                    return Properties.Resources.Monday;
                case TaskSchedulerWrapper.DaysOfWeek.Tuesday:
                    return Properties.Resources.Tuesday;
                case TaskSchedulerWrapper.DaysOfWeek.Wednesday:
                    return Properties.Resources.Wednesday;
                case TaskSchedulerWrapper.DaysOfWeek.Thursday:
                    return Properties.Resources.Thursday;
                case TaskSchedulerWrapper.DaysOfWeek.Friday:
                    return Properties.Resources.Friday;
                case TaskSchedulerWrapper.DaysOfWeek.Saturday:
                    return Properties.Resources.Saturday;
                case TaskSchedulerWrapper.DaysOfWeek.Sunday:
                    return Properties.Resources.Sunday;
                default:
                    return string.Empty;
            }
        }

        public static int NextDayOfMonth(this int daysOfMonth, int previousDate)
        {
            // The upper bound keeps the shift count within an int's 32 bits, since C# masks larger
            // shift counts and would wrap them.
            if (previousDate > 31) throw new ArgumentOutOfRangeException(nameof(previousDate));

            var day = previousDate + 1;
            // Discards the bits for days up to and including previousDate, so bit 0 now stands for
            // day previousDate + 1.
            daysOfMonth >>= previousDate;
            // Walks upward until a set bit is found. If no later day is set, the mask becomes 0,
            // the loop stops and the result is previousDate + 1. For example, mask 0b1010 with
            // previousDate 2 shifts to 0b10, increments once and returns 4.
            while ((daysOfMonth & 1) == 0 && daysOfMonth != 0)
            {
                day++;
                daysOfMonth >>= 1;
            }

            return day;
        }

        public static Categories.CategoryType ToCategoryType(this UpdateCategoryType updateCategoryType)
        {
            switch (updateCategoryType)
            {
                case UpdateCategoryType.Company:
                    return Categories.CategoryType.Company;
                case UpdateCategoryType.Product:
                    return Categories.CategoryType.Product;
                case UpdateCategoryType.ProductFamily:
                    return Categories.CategoryType.ProductFamily;
                default:
                    // Category types other than company, product and product family are treated as
                    // invalid data rather than mapped to a default.
                    throw new InvalidDataException();
            }
        }

        public static string ToCsvString(this IEnumerable<Guid> ids)
        {
            // Each GUID is wrapped in double quotes before joining. An empty sequence gives an
            // empty string, and a null sequence makes Select throw ArgumentNullException.
            var idStrings = ids.Select(guid => guid.ToQuotedString()).ToList();
            return string.Join(",", idStrings);
        }

        [SuppressMessage("ReSharper", "RedundantCaseLabel")]
        [SuppressMessage("ReSharper", "IdentifierTypo")]
        public static string ToFriendlyString(this WinVerifyTrustResult result)
        {
            switch (result)
            {
                case WinVerifyTrustResult.Success:
                    return Properties.Resources.Sig_Trusted;
                case WinVerifyTrustResult.FileNotSigned:
                    return Properties.Resources.Sig_FileNotSigned;
                case WinVerifyTrustResult.ProviderUnknown:
                    return Properties.Resources.Sig_ProviderUnknown;
                case WinVerifyTrustResult.SignatureOrFileCorrupt:
                    return Properties.Resources.Sig_SignatureOrFileCorrupt;
                case WinVerifyTrustResult.SubjectCertExpired:
                    return Properties.Resources.Sig_SubjectCertExpired;
                case WinVerifyTrustResult.SubjectCertificateRevoked:
                    return Properties.Resources.Sig_SubjectCertificateRevoked;
                case WinVerifyTrustResult.SubjectExplicitlyDistrusted:
                    return Properties.Resources.Sig_SubjectExplicitlyDistrusted;
                case WinVerifyTrustResult.SubjectFormUnknown:
                    return Properties.Resources.Sig_SubjectFormUnknown;
                case WinVerifyTrustResult.SubjectNotTrusted:
                    return Properties.Resources.Sig_SubjectNotTrusted;
                case WinVerifyTrustResult.UntrustedRoot:
                    return Properties.Resources.Sig_UntrustedRoot;
                // Any result not listed, including failure codes not named here, shows the generic
                // signature-check-failed text.
                default:
                    return Properties.Resources.Sig_SignatureCheckFailed;
            }
        }

        public static string ToLocalizedString(this SmartFilter.SearchOperator value)
        {
            switch (value)
            {
                case SmartFilter.SearchOperator.Contains:
                    return SmartFilter.SmartFilterResources.SearchOperatorContains;
                case SmartFilter.SearchOperator.StartsWith:
                    return SmartFilter.SmartFilterResources.SearchOperatorStartsWith;
                case SmartFilter.SearchOperator.IsNot:
                    return SmartFilter.SmartFilterResources.SearchOperatorIsNot;
                case SmartFilter.SearchOperator.Is:
                    return SmartFilter.SmartFilterResources.SearchOperatorIs;
                case SmartFilter.SearchOperator.DoesNotContain:
                    return SmartFilter.SmartFilterResources.SearchOperatorDoesNotContain;
                case SmartFilter.SearchOperator.EndsWith:
                    return SmartFilter.SmartFilterResources.SearchOperatorEndsWith;
                case SmartFilter.SearchOperator.IsLessThan:
                    return SmartFilter.SmartFilterResources.SearchOperatorIsLessThan;
                case SmartFilter.SearchOperator.IsGreaterThan:
                    return SmartFilter.SmartFilterResources.SearchOperatorIsGreaterThan;
                case SmartFilter.SearchOperator.WithinThePastDays:
                    return SmartFilter.SmartFilterResources.SearchOperatorWithinPastDays;
                case SmartFilter.SearchOperator.IsBefore:
                    return SmartFilter.SmartFilterResources.SearchOperatorIsBefore;
                case SmartFilter.SearchOperator.IsAfter:
                    return SmartFilter.SmartFilterResources.SearchOperatorIsAfter;
                // Unmapped operators give an empty string.
                default:
                    return string.Empty;
            }
        }

        public static string ToQuotedString(this Guid value)
        {
            // The D format gives 32 lowercase hex digits in hyphenated groups of 8-4-4-4-12,
            // without braces, wrapped in literal double quotes.
            return $"\"{value:D}\"";
        }

        public static string ToYesNo(this bool value)
        {
            return value ? Properties.Resources.Yes : Properties.Resources.No;
        }

        public static uint[] UintArrayValue(this IQueryPropertyItem result)
        {
            Argument.NotNull(result, nameof(result));

            // A direct cast, so it throws InvalidCastException when ObjectValue holds anything
            // other than a uint array, and it returns null when ObjectValue is null.
            return (uint[])result.ObjectValue;
        }
    }
}
