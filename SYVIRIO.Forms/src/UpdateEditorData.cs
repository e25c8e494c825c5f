using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using MELRERO.Engines.Catalog;
using MELRERO.Wsus.Publisher;
using MELRERO.Wsus.Publisher.Packaging;

namespace SYVIRIO.Forms
{
    /// <summary>
    /// What the update editor is handed and hands back: the update's SDP XML, its deployment manifest and where the
    /// update came from.
    /// </summary>
    public sealed class UpdateEditorData
    {
        public UpdateEditorData(Guid id, string title, string language, string sdpXml, DeployManifest deployManifest,
            string additionalFilesPath, UpdateOrigin updateOrigin, OriginalState originalState, bool hasPublishedSupersedingUpdates,
            bool allowCustomUpdates = false, DownloadMethod downloadMethod = default, BytesToUnitSymbol downloadSize = null)
        {
            Id = id;
            Title = title;
            Language = language;
            SdpXml = sdpXml;
            DeployManifest = deployManifest;
            AdditionalFilesPath = additionalFilesPath;
            UpdateOrigin = updateOrigin;
            OriginalState = originalState;
            HasPublishedSupersedingUpdates = hasPublishedSupersedingUpdates;
            AllowCustomUpdates = allowCustomUpdates;
            DownloadMethod = downloadMethod;
            DownloadSize = downloadSize ?? BytesToUnitSymbol.Empty;
        }

        public Guid Id { get; }
        /// <summary>The id of the new revision, set when the custom script or the command line changed.</summary>
        public Guid NewId { get; set; }
        /// <summary>The catalog update that the edited update was made from (its manifest's record), else empty.</summary>
        public Guid OriginalUpdateId => DeployManifest?.DeploymentData?.OriginalUpdateId ?? Guid.Empty;
        public string Title { get; }
        public string Language { get; }
        public string SdpXml { get; set; }
        public DeployManifest DeployManifest { get; }
        public string AdditionalFilesPath { get; }
        public UpdateOrigin UpdateOrigin { get; set; }
        public OriginalState OriginalState { get; }
        public bool HasPublishedSupersedingUpdates { get; }
        public bool AllowCustomUpdates { get; }
        public DownloadMethod DownloadMethod { get; }
        public BytesToUnitSymbol DownloadSize { get; }
        public bool IsCommandLineEdited { get; set; }
        public bool IsCustomScriptDirty => DeployManifest?.CustomScriptData?.IsDirty ?? false;

        public void UpdateUserFiles(IEnumerable<string> userFiles) => DeployManifest?.UpdateUserFiles(userFiles);

        /// <summary>
        /// Writes the deployment manifest (when there is one) followed by the SDP XML, the form in which the automation
        /// tool reads a revised update; false when the file can't be written.
        /// </summary>
        public bool Serialize(string path)
        {
            try
            {
                var text = new StringBuilder();
                if (DeployManifest != null)
                {
                    using (var writer = new StringWriter(text))
                        new XmlSerializer(typeof(DeployManifest)).Serialize(writer, DeployManifest);
                    text.Remove(0, text.ToString().IndexOf("<DeployManifest", StringComparison.Ordinal));
                }
                text.Append(SdpXml);
                File.WriteAllText(path, text.ToString());
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is InvalidOperationException)
            {
                Controllers.Logging.WriteLog(ex);
                return false;
            }
        }
    }
}
