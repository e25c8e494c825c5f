/*
 * Enumerates four approval states; NotApproved is zero and therefore the default.
 */
namespace MELRERO.Wsus.Publisher {
	public enum ApprovalAction {
		NotApproved,
		ApprovedForInstall,
		ApprovedForOptionalInstall,
		ApprovedForUninstall
	}
}
