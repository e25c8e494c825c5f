/*
 * Extension helpers for the publisher. They read the install command line of a package's first
 * installable item and tell whether a WSUS update is a metadata-only placeholder. They turn
 * severity, update-state and boolean values into localized resource text, and they format or
 * compare times. Each one is a stateless static method.
 */
using System;
using System.Globalization;
using System.Linq;

using Microsoft.UpdateServices.Administration;

using MELRERO.Core;
using MELRERO.Wsus.Publisher.Properties;

namespace MELRERO.Wsus.Publisher
{
    internal static class Extensions
    {
        public static string InstallCommandLine(this SoftwareDistributionPackage sdp)
        {
            // With no installable items there is no command line, so null is returned instead of
            // indexing an empty collection.
            if (sdp.InstallableItems.Count == 0)
            {
                return null;
            }

            // Only the first installable item is looked at. A command-line item yields its
            // Arguments, an MSI or MSP item yields its InstallCommandLine, and any other kind
            // gives null.
            if (sdp.InstallableItems[0] is CommandLineItem commandLine)
            {
              return commandLine.Arguments;
            }

            if (sdp.InstallableItems[0] is WindowsInstallerItem windowsInstaller)
            {
              return windowsInstaller.InstallCommandLine;
            }

            return (sdp.InstallableItems[0] as WindowsInstallerPatchItem)?.InstallCommandLine;
        }

        /// <summary>
        /// Evaluate whether a given <see cref="IUpdate"/> has metadata-only installable items instead of actual
        /// package installable items. This is based specifically on the origin site being the one used
        /// to denote a metadata-only update. It cannot just look for <see cref="InstallableItemCollection.Count"/>
        /// being 0 because it will return stuff in metadata-only update cases thanks to one of the bundled
        /// updates.
        /// </summary>
        internal static bool IsMetadataOnly(this IUpdate update)
        {
            var isMetadataOnly = false;

            try
            {
                var installableItems = update.GetInstallableItems();
                // Each check guards the indexing that follows: no items, no files or a null origin
                // address leave the result false. The comparison ignores case, so an origin that
                // differs only in letter case still counts as metadata-only.
                if (installableItems.Count > 0 && 
                       installableItems[0].Files.Count > 0 && 
                       installableItems[0].Files[0].OriginUri != null)
                {
                    isMetadataOnly = string.Equals(
                        installableItems[0].Files[0].OriginUri.OriginalString,
                        InstallBuilder.MetadataOnlyOriginSite,
                        StringComparison.OrdinalIgnoreCase);
                }
            }
            catch (WsusObjectNotFoundException)
            {
                // Ignore these types of exceptions.
                // They happen when the installable items aren't available from the parent server's local
                // content cache.
            }

            // When the lookup throws WsusObjectNotFoundException the flag stays false, so such an
            // update is treated as having real content.
            return isMetadataOnly;
        }

        internal static string Localized(this SecurityRating value)
        {
            switch (value)
            {
                case SecurityRating.Critical:      return Resources.SeverityCritical;
                case SecurityRating.Important:     return Resources.SeverityImportant;
                case SecurityRating.Low:           return Resources.SeverityLow;
                case SecurityRating.Moderate:      return Resources.SeverityModerate;
                // Any rating not listed above gets the generic unspecified text.
                default:                           return Resources.SeverityUnspecified;
            }
        }

        internal static string Localized(this MsrcSeverity value)
        {
            switch (value)
            {
                case MsrcSeverity.Critical:        return Resources.SeverityCritical;
                case MsrcSeverity.Important:       return Resources.SeverityImportant;
                case MsrcSeverity.Low:             return Resources.SeverityLow;
                case MsrcSeverity.Moderate:        return Resources.SeverityModerate;
                default:                           return Resources.SeverityUnspecified;
            }
        }

        internal static string Localized(this UpdateState value)
        {
            switch (value)
            {
                case UpdateState.Canceled:                  return Resources.UpdateStateCanceled;
                case UpdateState.Failed:                    return Resources.UpdateStateFailed;
                case UpdateState.InstallationImpossible:    return Resources.UpdateStateInstallationImpossible;
                case UpdateState.LicenseAgreementFailed:    return Resources.UpdateStateLicenseAgreementFailed;
                case UpdateState.LicenseAgreementNotReady:  return Resources.UpdateStateLicenseAgreementNotReady;
                case UpdateState.NotNeeded:                 return Resources.UpdateStateNotNeeded;
                case UpdateState.NotReady:                  return Resources.UpdateStateNotReady;
                case UpdateState.Ready:                     return Resources.UpdateStateReady;
                // Any state not named above is shown as unknown.
                default:                                    return Resources.UpdateStateUnknown;
            }
        }

        internal static string ToDisplayTime(this DateTime dateTime)
        {
            // ToLocalTime treats a value of Unspecified kind as UTC. The sortable "s" pattern
            // gives year-month-day, a T, then 24-hour time with seconds, and swapping the T for a
            // space gives the display form.
            return dateTime.ToLocalTime().ToString("s", CultureInfo.InvariantCulture).Replace('T', ' ');
        }

        internal static string ToYesNo(this bool value)
        {
            return value ? Resources.Yes : Resources.No;
        }

        internal static bool Within(this DateTime time1, DateTime time2, TimeSpan timeSpan)
        {
            // Absolute tick counts are compared, so neither the order of the two times nor the
            // sign of the span matters. The test is strict: two times exactly 5 minutes apart are
            // not within a 5-minute span, while times 4 minutes 59 seconds apart are.
            return Math.Abs(time1.Subtract(time2).Ticks) < Math.Abs(timeSpan.Ticks);
        }
    }
}
