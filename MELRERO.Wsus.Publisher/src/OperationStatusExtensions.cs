/*
 * Maps OperationStatus values to a success test and to localized display text taken from the
 * resources.
 */
using MELRERO.Wsus.Publisher.Properties;

namespace MELRERO.Wsus.Publisher
{
    /// <summary>
    /// Provides extension methods for <see cref="OperationStatus"/> enum.
    /// </summary>
    public static class OperationStatusExtensions
    {
        /// <summary>
        /// Determines if the operation completed successfully.
        /// </summary>
        /// <param name="status">The status to check.</param>
        /// <returns>
        /// <see langword="true"/>, if the status indicates a successful completion.
        /// </returns>
        public static bool IsSuccessfulCompletion(this OperationStatus status)
        {
            // Only these five finished states count as success. In-progress states such as
            // Publishing or Expiring, and Failed, all return false.
            switch (status)
            {
                case OperationStatus.Published:
                case OperationStatus.Revised:
                case OperationStatus.Expired:
                case OperationStatus.ResignComplete:
                case OperationStatus.Deleted:
                    return true;
            }

            // Every other value, including numbers not named in the enum, returns false.
            return false;
        }

        /// <summary>
        /// Returns a localized string for <see cref="OperationStatus"/>.
        /// </summary>
        public static string Localized(this OperationStatus value)
        {
            switch (value)
            {
                // None and Deleted both show as empty text, so an item that was deleted or never
                // started shows no status.
                case OperationStatus.None:               return string.Empty;
                case OperationStatus.Scheduled:          return Resources.Scheduled;
                case OperationStatus.Downloading:        return Resources.Downloading;
                case OperationStatus.Packaging:          return Resources.Packaging;
                case OperationStatus.Publishing:         return Resources.Publishing;
                case OperationStatus.Published:          return Resources.Published;
                case OperationStatus.Failed:             return Resources.Failed;
                case OperationStatus.Deleting:           return Resources.Deleting;
                case OperationStatus.Revised:            return Resources.Revised;
                case OperationStatus.Revising:           return Resources.Revising;
                case OperationStatus.Resigning:          return Resources.Resigning;
                case OperationStatus.ResignComplete:     return Resources.ResignComplete;
                case OperationStatus.Expiring:           return Resources.Expiring;
                case OperationStatus.Expired:            return Resources.Expired;
                // Unknown reuses the update-state unknown text instead of a resource of its own.
                case OperationStatus.Unknown:            return Resources.UpdateStateUnknown;
                case OperationStatus.WaitingForBundledUpdates: return Resources.WaitingForBundledUpdates;

                case OperationStatus.Deleted:            return string.Empty;

                // An unlisted value shows as an asterisk followed by the enum's ToString, which is
                // its name if defined or its number otherwise. An undefined 42, for example, shows
                // as *42 rather than blank.
                default:                                 return "*" + value;
            }
        }
    }
}
