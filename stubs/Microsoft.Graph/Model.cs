// Stand-in for the Microsoft Graph client's model of Intune apps: mobile apps and Win32 line-of-business apps with
// their rules and return codes, assignments and their targets, content versions and files, and directory groups.
// Win32LobAppRequirement, its file-system and registry kinds and Win32LobAppDetectionOperator are of Graph's beta.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Microsoft.Graph
{
    /// <summary>
    /// Unlike the Graph client's Entity, this stub has no AdditionalData property, so JSON members
    /// that no property here names are dropped when a response is deserialized instead of being
    /// kept in that dictionary.
    /// </summary>
    public class Entity
    {
        public string Id { get; set; }

        [JsonProperty("@odata.type")]
        public string ODataType { get; set; }
    }

    /// <summary>
    /// Group derives straight from Entity in this stub, while the Graph client's Group derives from
    /// DirectoryObject, so code written against this stub cannot treat a group as a directory
    /// object.
    /// </summary>
    public sealed class Group : Entity
    {
        public string DisplayName { get; set; }
    }

    public class MobileApp : Entity
    {
        public string DisplayName { get; set; }

        public string Description { get; set; }

        public string Publisher { get; set; }
    }

    public class MobileLobApp : MobileApp
    {
        public string CommittedContentVersion { get; set; }

        public string FileName { get; set; }

        public long? Size { get; set; }
    }

    public sealed class Win32LobApp : MobileLobApp
    {
        internal const string ODataTypeName = "#microsoft.graph.win32LobApp";

        public Win32LobApp()
        {
            ODataType = ODataTypeName;
        }

        public string DisplayVersion { get; set; }

        public string InstallCommandLine { get; set; }

        public string UninstallCommandLine { get; set; }

        public string SetupFilePath { get; set; }

        public Win32LobAppInstallExperience InstallExperience { get; set; }

        public IEnumerable<Win32LobAppDetection> DetectionRules { get; set; }

        public IEnumerable<Win32LobAppRequirement> RequirementRules { get; set; }

        public IEnumerable<Win32LobAppReturnCode> ReturnCodes { get; set; }
    }

    public sealed class Win32LobAppInstallExperience
    {
        public RunAsAccountType? RunAsAccount { get; set; }
    }

    public enum RunAsAccountType
    {
        System,
        User,
    }

    public sealed class Win32LobAppReturnCode
    {
        public int? ReturnCode { get; set; }

        public Win32LobAppReturnCodeType? Type { get; set; }
    }

    public enum Win32LobAppReturnCodeType
    {
        Failed,
        Success,
        SoftReboot,
        HardReboot,
        Retry,
    }

    public abstract class Win32LobAppDetection
    {
        [JsonProperty("@odata.type")]
        public string ODataType { get; protected set; }
    }

    /// <summary>Detects the app by an installed MSI product code.</summary>
    public sealed class Win32LobAppProductCodeDetection : Win32LobAppDetection
    {
        public Win32LobAppProductCodeDetection()
        {
            ODataType = "#microsoft.graph.win32LobAppProductCodeDetection";
        }

        public string ProductCode { get; set; }
    }

    /// <summary>Detects the app by a PowerShell script (its text in base64).</summary>
    public sealed class Win32LobAppPowerShellScriptDetection : Win32LobAppDetection
    {
        public Win32LobAppPowerShellScriptDetection()
        {
            ODataType = "#microsoft.graph.win32LobAppPowerShellScriptDetection";
        }

        public string ScriptContent { get; set; }

        public bool? EnforceSignatureCheck { get; set; }

        public bool? RunAs32Bit { get; set; }
    }

    public abstract class Win32LobAppRequirement
    {
        [JsonProperty("@odata.type")]
        public string ODataType { get; protected set; }

        public Win32LobAppDetectionOperator? Operator { get; set; }

        public string DetectionValue { get; set; }
    }

    public sealed class Win32LobAppFileSystemRequirement : Win32LobAppRequirement
    {
        public Win32LobAppFileSystemRequirement()
        {
            ODataType = "#microsoft.graph.win32LobAppFileSystemRequirement";
        }

        public string Path { get; set; }

        public string FileOrFolderName { get; set; }

        public bool? Check32BitOn64System { get; set; }

        public Win32LobAppFileSystemDetectionType? DetectionType { get; set; }
    }

    public sealed class Win32LobAppRegistryRequirement : Win32LobAppRequirement
    {
        public Win32LobAppRegistryRequirement()
        {
            ODataType = "#microsoft.graph.win32LobAppRegistryRequirement";
        }

        public bool? Check32BitOn64System { get; set; }

        public string KeyPath { get; set; }

        public string ValueName { get; set; }

        public Win32LobAppRegistryDetectionType? DetectionType { get; set; }
    }

    public enum Win32LobAppDetectionOperator
    {
        NotConfigured,
        Equal,
        NotEqual,
        GreaterThan,
        GreaterThanOrEqual,
        LessThan,
        LessThanOrEqual,
    }

    public enum Win32LobAppFileSystemDetectionType
    {
        NotConfigured,
        Exists,
        ModifiedDate,
        CreatedDate,
        Version,
        SizeInMB,
        DoesNotExist,
    }

    public enum Win32LobAppRegistryDetectionType
    {
        NotConfigured,
        Exists,
        DoesNotExist,
        String,
        Integer,
        Version,
    }

    public sealed class MobileAppAssignment : Entity
    {
        public InstallIntent? Intent { get; set; }

        public DeviceAndAppManagementAssignmentTarget Target { get; set; }
    }

    public enum InstallIntent
    {
        Available,
        Required,
        Uninstall,
        AvailableWithoutEnrollment,
    }

    public abstract class DeviceAndAppManagementAssignmentTarget
    {
        [JsonProperty("@odata.type")]
        public string ODataType { get; protected set; }
    }

    public sealed class AllLicensedUsersAssignmentTarget : DeviceAndAppManagementAssignmentTarget
    {
        public AllLicensedUsersAssignmentTarget()
        {
            ODataType = "#microsoft.graph.allLicensedUsersAssignmentTarget";
        }
    }

    public sealed class GroupAssignmentTarget : DeviceAndAppManagementAssignmentTarget
    {
        public GroupAssignmentTarget()
        {
            ODataType = "#microsoft.graph.groupAssignmentTarget";
        }

        public string GroupId { get; set; }
    }

    public interface IMobileAppAssignmentsCollectionPage : IList<MobileAppAssignment>
    {
    }

    public sealed class MobileAppAssignmentsCollectionPage : CollectionPage<MobileAppAssignment>, IMobileAppAssignmentsCollectionPage
    {
    }

    public sealed class MobileAppContent : Entity
    {
    }

    public sealed class MobileAppContentFile : Entity
    {
        public string Name { get; set; }

        public long? Size { get; set; }

        public long? SizeEncrypted { get; set; }

        public byte[] Manifest { get; set; }

        public bool? IsDependency { get; set; }

        public string AzureStorageUri { get; set; }

        public bool? IsCommitted { get; set; }

        public MobileAppContentFileUploadState? UploadState { get; set; }
    }

    public enum MobileAppContentFileUploadState
    {
        Success,
        TransientError,
        Error,
        Unknown,
        AzureStorageUriRequestSuccess,
        AzureStorageUriRequestPending,
        AzureStorageUriRequestFailed,
        AzureStorageUriRequestTimedOut,
        AzureStorageUriRenewalSuccess,
        AzureStorageUriRenewalPending,
        AzureStorageUriRenewalFailed,
        AzureStorageUriRenewalTimedOut,
        CommitFileSuccess,
        CommitFilePending,
        CommitFileFailed,
        CommitFileTimedOut,
    }

    /// <summary>The key material that a content file was encrypted with.</summary>
    public sealed class FileEncryptionInfo
    {
        public byte[] EncryptionKey { get; set; }

        public byte[] InitializationVector { get; set; }

        public byte[] Mac { get; set; }

        public byte[] MacKey { get; set; }

        public string ProfileIdentifier { get; set; }

        public byte[] FileDigest { get; set; }

        public string FileDigestAlgorithm { get; set; }
    }
}
