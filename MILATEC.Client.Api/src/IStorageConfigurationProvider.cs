/*
 * Supplies two folder paths: the main storage folder and a trash folder.
 */
namespace MILATEC.Client.Api
{
    public interface IStorageConfigurationProvider
    {
        string StorageFolderPath { get; }
        string StorageTrashFolderPath { get; }
    }
}
