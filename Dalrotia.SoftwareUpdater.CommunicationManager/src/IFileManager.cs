/*
 * Internal contract pairing a file's repository properties with a combined verify-and-save step.
 */
namespace Dalrotia.SoftwareUpdater.CommunicationManager
{
    interface IFileManager
    {
        FileRepositoryProperty RepositoryProperty { get; }
        bool VerifyAndSaveFile();
    }
}
