/*
 * Holds what a batch-file deployment needs: the install script, a machine manifest with deployment
 * files and the single file to install, and optional custom script data. It can be built from a
 * WSUS SoftwareDistributionPackage, from explicit parts, or from XML through ReadXml, and it is
 * written back with WriteXml. ReadXml expects exactly the element order that WriteXml produces.
 * Most members forward to the private MachineManifest, and UpdateUserFiles swaps that object for a
 * rebuilt one.
 */
namespace MELRERO.Wsus.Publisher.Packaging
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using MELRERO.Core;
    using MELRERO.Deployment.Packaging;
    using Microsoft.UpdateServices.Administration;

    public sealed class BatchFileDeployManifest : IXmlSerializable
    {
        private BatchFileInstallScript _installScript;
        private MachineManifest _machineManifest;
        private CustomScriptData _customScriptData;

        /// <summary>
        /// Leaves every field null for ReadXml to fill, so the members that forward to the machine
        /// manifest need ReadXml or another constructor to run first.
        /// </summary>
        public BatchFileDeployManifest()
        {
        }

        public BatchFileDeployManifest(string machineName, int machineId,
                                       BatchFileInstallScript installScript)
        {
            // The script is required, and the machine manifest starts with no files and nothing to
            // install.
            Argument.NotNull(installScript, "installScript");

            _machineManifest = new MachineManifest(machineName, machineId);
            _installScript = installScript;
        }

        public BatchFileDeployManifest(SoftwareDistributionPackage sdp)
        {
            Argument.NotNull(sdp, "sdp");

            // This path uses a fixed machine name and id, and a null recommended file name, which
            // BatchFileInstallScript turns into setup.bat.
            string batchContents = InstallBuilder.BuildNewBatchScript(sdp);
            _machineManifest = new MachineManifest("WsusMachine", 1);
            _installScript = new BatchFileInstallScript(batchContents, null);

            // Only the first installable item's original source file becomes the thing to install,
            // with its origin URI, size and file name.
            FileForInstallableItem file = sdp.InstallableItems[0].OriginalSourceFile;

            AddInstallable(new InstallableFile(file.OriginUri, file.Size, installWithUnsignedCertificate: false, localFileName: file.FileName));
        }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            Argument.NotNull(reader, "reader");

            // The outer element opened here is closed by the final ReadEndElement.
            // BatchFileInstallScript.ReadXml then consumes the whole InstallScript element,
            // including its start and end tags.
            reader.MoveToContent();
            reader.ReadStartElement();
            _installScript = new BatchFileInstallScript();
            _installScript.ReadXml(reader);
            reader.ReadStartElement("MachineManifest");
            string machineName = reader.ReadElementContentAsString();
            string machineId = reader.ReadElementContentAsString();
            // The id is parsed with the invariant culture to match how WriteXml formats it.
            _machineManifest = new MachineManifest(machineName, int.Parse(machineId, NumberStyles.Integer, CultureInfo.InvariantCulture));
            // An empty DeploymentFiles element has no end tag. The flag is therefore taken before
            // ReadStartElement, and the closing ReadEndElement runs only for a non-empty list.
            bool isEmpty = reader.IsEmptyElement;
            reader.ReadStartElement("DeploymentFiles");
            if (!isEmpty)
            {
                while (reader.IsStartElement("DeploymentFile"))
                {
                    // Values are read by position, not by element name: Destination, then
                    // FileType, then Source. This order must stay in step with WriteXml.
                    reader.ReadStartElement();
                    string destination = reader.ReadElementContentAsString();
                    string typeName = reader.ReadElementContentAsString();
                    string source = reader.ReadElementContentAsString();
                    reader.ReadEndElement();
                    // The type name must match a FileType member exactly, because this Enum.Parse
                    // overload is case-sensitive and throws otherwise.
                    FileType fileType = (FileType) Enum.Parse(typeof (FileType), typeName);
                    _machineManifest.AddFile(new FileManifest(fileType, source, destination));
                }
                reader.ReadEndElement();
            }

            reader.ReadStartElement("InstallableFile");

            string uri = reader.ReadElementContentAsString();
            long fileSize = long.Parse(reader.ReadElementContentAsString(), CultureInfo.InvariantCulture);
            string fileName = reader.ReadElementContentAsString();

            // A fourth child after FileName is read and discarded, so XML carrying that extra
            // value still loads.
            if (reader.NodeType != XmlNodeType.EndElement)
            {
                reader.ReadElementContentAsString(); // Old certificate value
            }

            // The loaded installable never carries the unsigned-certificate flag, whatever the XML
            // held.
            _machineManifest.AddInstallable(new InstallableFile(new Uri(uri), fileSize, installWithUnsignedCertificate: false, localFileName: fileName));

            reader.ReadEndElement();
            reader.ReadEndElement();

            _customScriptData = new CustomScriptData();
            _customScriptData.ReadXml(reader);
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            Argument.NotNull(writer, "writer");

            // WriteXml does not emit the outer element; the caller supplies it, and ReadXml
            // consumes it.
            writer.WriteStartElement("InstallScript");
            _installScript.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteStartElement("MachineManifest");
            writer.WriteElementString("MachineName", _machineManifest.MachineName);
            writer.WriteElementString("MachineId", _machineManifest.MachineId.ToString(CultureInfo.InvariantCulture));

            writer.WriteStartElement("DeploymentFiles");
            foreach (FileManifest file in _machineManifest.DeploymentFiles)
            {
                writer.WriteStartElement("DeploymentFile");
                writer.WriteElementString("Destination", file.Destination);
                writer.WriteElementString("FileType", file.FileType.ToString());
                writer.WriteElementString("Source", file.Source.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            // Exactly one installable is required. The check runs after the deployment files have
            // already been written to the writer.
            if (_machineManifest.ThingsToInstall.Count() != 1)
            {
                throw new InvalidDataException("Expected 1 Thing To Install");
            }

            foreach (InstallableFile installable in _machineManifest.ThingsToInstall)
            {
                writer.WriteStartElement("InstallableFile");
                writer.WriteElementString("Uri", installable.DownloadUri.OriginalString);
                writer.WriteElementString("FileSize", installable.FileSize.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("FileName", installable.LocalFileName);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();


            writer.WriteStartElement("CustomScriptData");
            // A null CustomScriptData is written as a default instance, so the output always
            // contains that element for ReadXml to read.
            if (_customScriptData == null)
            {
                new CustomScriptData().WriteXml(writer);
            }
            else
            {
                _customScriptData.WriteXml(writer);
            }
            writer.WriteEndElement();
        }

        public CustomScriptData CustomScriptData
        {
            get { return _customScriptData; }

            set { _customScriptData = value; }
        }

        public IReadOnlyList<FileManifest> DeploymentFiles
        {
            get { return _machineManifest.DeploymentFiles; }
        }

        public BatchFileInstallScript InstallScript
        {
            get { return _installScript; }

            set { _installScript = value; }
        }

        public int MachineId
        {
            get { return _machineManifest.MachineId; }
        }

        public string MachineName
        {
            get { return _machineManifest.MachineName; }
        }

        public string OriginalSite
        {
            // Returns the download URI text of the first installable, or null when there is none.
            get { return _machineManifest.ThingsToInstall.Any() ? _machineManifest.ThingsToInstall.First().DownloadUri.OriginalString : null; }
        }

        public IEnumerable<InstallableFile> ThingsToInstall
        {
            get { return _machineManifest.ThingsToInstall; }
        }
        #endregion

        public void AddFile(FileManifest item)
        {
            _machineManifest.AddFile(item);
        }

        public void AddInstallable(InstallableFile item)
        {
            _machineManifest.AddInstallable(item);
        }

        /// <summary>
        /// The destination is the bare file name: C:\data\app.ini gives source C:\data\app.ini and
        /// destination app.ini.
        /// </summary>
        public void AddUserFile(string pathName)
        {
            _machineManifest.AddFile(new FileManifest(FileType.User, pathName, Path.GetFileName(pathName)));
        }

        public BatchFileDeployManifest Clone()
        {
            // The script is copied by rendering it to text and building a new one with the same
            // recommended file name. The same installable and file manifest objects are then added
            // to the copy.
            var newManifest = new BatchFileDeployManifest(_machineManifest.MachineName, _machineManifest.MachineId, new BatchFileInstallScript(_installScript.ToString(), _installScript.RecommendedFileName));
            foreach (InstallableFile installable in _machineManifest.ThingsToInstall)
            {
                newManifest.AddInstallable(installable);
            }
            foreach (FileManifest file in _machineManifest.DeploymentFiles)
            {
                newManifest.AddFile(file);
            }
            if (_customScriptData != null)
            {
                // Custom script data gets its own instance through the copy constructor. When the
                // field is null, the copy keeps null.
                newManifest.CustomScriptData = new CustomScriptData(_customScriptData);
            }
            return newManifest;
        }

        public void UpdateUserFiles(IEnumerable<string> userFilePaths)
        {
            Argument.NotNull(userFilePaths, "userFilePaths");

            // A fresh manifest with the same machine name and id is built and assigned only at the
            // end, so an exception partway through leaves the current manifest in place.
            var newMachineManifest = new MachineManifest(_machineManifest.MachineName, _machineManifest.MachineId);
            foreach (InstallableFile installable in _machineManifest.ThingsToInstall)
            {
                newMachineManifest.AddInstallable(installable);
            }
            // Add the current non-user file deployment files
            foreach (FileManifest fileManifest in _machineManifest.DeploymentFiles.Where(fileManifest => (fileManifest.FileType != FileType.User)))
            {
                newMachineManifest.AddFile(fileManifest);
            }
            // Add all of the user files
            foreach (string userPath in userFilePaths)
            {
                // User files are replaced, not merged: earlier user entries were filtered out
                // above, so an empty sequence removes them all.
                newMachineManifest.AddUserFile(userPath);
            }

            _machineManifest = newMachineManifest;
        }
    }
}
