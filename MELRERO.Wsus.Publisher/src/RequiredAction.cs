/*
 * Enumerates twelve required actions; Unknown, not None, is zero and the default.
 */
namespace MELRERO.Wsus.Publisher {
	public enum RequiredAction {
		Unknown,
		Publish,
		Revise,
		Remove,
		Republish,
		None,
		PublishMetadataOnly,
		RepublishMetadataOnly,
		MetaData,
		NewRevisionRequired,
		PublishContent,
		RevisionOnly
	}
}
