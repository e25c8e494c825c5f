using System;
using System.Xml;

namespace SYVIRIO.Controllers.ApplicationManagement.Intune
{
    /// <summary>
    /// The Graph address and the paths (format strings, the number of arguments in each name's
    /// suffix) of the Intune requests that upload an application, as the GraphPaths file gives them.
    /// </summary>
    public sealed class GraphCommands
    {
        public Uri GraphApiUrl { get; private set; }

        public string ApplicationAssignmentPath_1 { get; private set; }

        public string CommitFilePath_1 { get; private set; }

        public string ContentVersionsCollectionPath_1 { get; private set; }

        public string FilesCollectionPath_2 { get; private set; }

        public string FinalizeUploadPath_1 { get; private set; }

        public string RenewFilePath_1 { get; private set; }

        public string SpecificFilePath_3 { get; private set; }

        public string StorageChunkPath_2 { get; private set; }

        /// <summary>
        /// Reads a GraphPaths document: a root element holding one element per command, named as
        /// the property; every command is required.
        /// </summary>
        public static GraphCommands Parse(XmlReader reader)
        {
            var document = new XmlDocument { XmlResolver = null };
            document.Load(reader);
            string Command(string name) =>
                document.DocumentElement?[name]?.InnerText.Trim() is string value && value.Length > 0
                    ? value
                    : throw new InvalidOperationException("The Graph paths lack the command " + name + ".");
            return new GraphCommands
            {
                GraphApiUrl = new Uri(Command(nameof(GraphApiUrl))),
                ApplicationAssignmentPath_1 = Command(nameof(ApplicationAssignmentPath_1)),
                CommitFilePath_1 = Command(nameof(CommitFilePath_1)),
                ContentVersionsCollectionPath_1 = Command(nameof(ContentVersionsCollectionPath_1)),
                FilesCollectionPath_2 = Command(nameof(FilesCollectionPath_2)),
                FinalizeUploadPath_1 = Command(nameof(FinalizeUploadPath_1)),
                RenewFilePath_1 = Command(nameof(RenewFilePath_1)),
                SpecificFilePath_3 = Command(nameof(SpecificFilePath_3)),
                StorageChunkPath_2 = Command(nameof(StorageChunkPath_2)),
            };
        }
    }
}
