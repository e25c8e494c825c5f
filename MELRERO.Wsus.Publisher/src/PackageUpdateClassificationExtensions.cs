/*
 * Turns a package update classification into its localized description, with the Updates text as
 * the fallback.
 */
using Microsoft.UpdateServices.Administration;

using MELRERO.Wsus.Publisher.Properties;

namespace MELRERO.Wsus.Publisher
{
    internal static class PackageUpdateClassificationExtensions
    {
        public static string ToDescription(this PackageUpdateClassification enumValue)
        {
            switch (enumValue)
            {
                // Each of the nine named classifications maps to its own resource text, and each
                // case returns at once.
                case PackageUpdateClassification.CriticalUpdates:
                    return Resources.CriticalUpdatesClassification;
                case PackageUpdateClassification.Drivers:
                    return Resources.DriversClassification;
                case PackageUpdateClassification.FeaturePacks:
                    return Resources.FeaturePacksClassification;
                case PackageUpdateClassification.Hotfixes:
                    return Resources.HotfixesClassification;
                case PackageUpdateClassification.SecurityUpdates:
                    return Resources.SecurityUpdatesClassification;
                case PackageUpdateClassification.ServicePacks:
                    return Resources.ServicePacksClassification;
                case PackageUpdateClassification.Tools:
                    return Resources.ToolsClassification;
                case PackageUpdateClassification.UpdateRollups:
                    return Resources.UpdateRollupsClassification;
                case PackageUpdateClassification.Updates:
                    return Resources.UpdatesClassification;
                // Any value not named above, such as an undefined number, gets the same Updates
                // text as Updates itself, so an unlisted classification is shown as a plain
                // update.
                default:
                    return Resources.UpdatesClassification;
            }
        }
    }
}
