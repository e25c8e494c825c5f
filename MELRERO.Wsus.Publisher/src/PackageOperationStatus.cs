/*
 * Enumerates fifteen operation outcomes valued 0 through 14; None is zero, so it is the default of
 * an unset field.
 */
namespace MELRERO.Wsus.Publisher {
	public enum PackageOperationStatus {
		None = 0,
		Complete = 1,
		NotLocallyPublished = 2,
		NotFound = 3,
		CouldNotConnect = 4,
		Error = 5,
		PackageFileNotFound = 6,
		NotValidForMetadataOnly = 7,
		Success = 8,
		BadStatus = 9,
		Successful = 10,
		NotFoundOnServer = 11,
		NotPublished = 12,
		FileNotFoundOnServer = 13,
		SkipResign = 14
	}
}
