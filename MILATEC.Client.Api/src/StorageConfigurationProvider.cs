namespace MILATEC.Client.Api
{
    /// <summary>
    /// Defines the <see cref="StorageConfigurationProvider" />.
    /// </summary>
    public class StorageConfigurationProvider
        : IStorageConfigurationProvider
    {
        /// <summary>
        /// Gets the StorageFolderPath.
        /// </summary>
        public string StorageFolderPath => @"c:\ProgramData\Quamenia\LEA";

        /// <summary>
        /// Gets the StorageTrashFolderPath.
        /// </summary>
        public string StorageTrashFolderPath => @"c:\ProgramData\Quamenia\LEA\Trash";
    }
}
