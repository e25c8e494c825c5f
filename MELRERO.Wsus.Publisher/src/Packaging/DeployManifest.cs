using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Microsoft.UpdateServices.Administration;
using MELRERO.Core;
using MELRERO.Deployment.Packaging;
using MELRERO.Engines.Catalog;
using FileType = MELRERO.Deployment.Packaging.FileType;

namespace MELRERO.Wsus.Publisher.Packaging
{
	/// <summary>
	/// Contains an installer's Machine Manifest and custom script data.
	/// </summary>
	/// <remarks>You cannot inherit from this class.</remarks>
	public sealed class DeployManifest : IXmlSerializable
	{
		private CustomScriptData _customScriptData;

		private DeploymentData _deploymentData;

		private MachineManifest _machineManifest;

		private int _version;

		/// <summary>
		/// Initializes a new instance of the <see cref="DeployManifest"/> class.
		/// <para>Used for default deserialization routing and tests.</para>
		/// </summary>
		public DeployManifest()
		{
			// These defaults stand until ReadXml or UpdateUserFiles swaps in another
			// MachineManifest.
			_machineManifest = new MachineManifest("localhost", 127001);
			_deploymentData = new DeploymentData();
			_version = 24;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DeployManifest"/> class.
		/// </summary>
		/// <param name="sdp">The software distribution package associated with this installable.</param>
		public DeployManifest(SoftwareDistributionPackage sdp) : this()
		{
			Argument.NotNull(sdp, "sdp");

			// Only the first installable item of the package is taken; a package with no
			// installable items throws here.
			var originalSourceFile = sdp.InstallableItems[0].OriginalSourceFile;
			AddInstallable(new InstallableFile(
				originalSourceFile.OriginUri,
				originalSourceFile.Size,
				false,
				originalSourceFile.FileName,
				DownloadMethod.HTTPDownload));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DeployManifest"/> class.
		/// </summary>
		/// <param name="sdp">The software distribution package associated with this installable.</param>
		/// <param name="packageInfo">Info about how the user has configured the Deploy Manifest.</param>
		public DeployManifest(SoftwareDistributionPackage sdp, PackageInfo packageInfo) : this(sdp)
		{
			// Replaces the empty DeploymentData set by the default constructor with one built from
			// the package and the user's settings.
			_deploymentData = new DeploymentData(sdp, packageInfo);
		}

		/// <summary>
		/// Gets or sets the custom script data.
		/// </summary>
		/// <value>The script data.</value>
		public CustomScriptData CustomScriptData
		{
			get { return _customScriptData; }
			set { _customScriptData = value; }
		}

		/// <summary>
		/// Gets or sets the deployment data.
		/// </summary>
		/// <value>The deployment data.</value>
		public DeploymentData DeploymentData
		{
			get { return _deploymentData; }
			set { _deploymentData = value; }
		}

		/// <summary>
		/// Gets the Machine Id to which this update applies.
		/// </summary>
		/// <value>The Machine Id.</value>
		public int MachineId
		{
			get { return _machineManifest.MachineId; }
		}

		/// <summary>
		/// Gets the name of the machine to which this update applies.
		/// </summary>
		/// <value>The name of the machine.</value>
		public string MachineName
		{
			get { return _machineManifest.MachineName; }
		}

		/// <summary>
		/// Gets the original site where the last downloaded file came from.
		/// </summary>
		/// <value>The original site for the file.</value>
		public string OriginalSite
		{
			// Null when nothing is installable; otherwise the first installable's download URI as
			// originally given.
			get { return _machineManifest.ThingsToInstall.Any() ? _machineManifest.ThingsToInstall.First().DownloadUri.OriginalString : null; }
		}

		/// <summary>
		/// Gets the Deploy Manifest version.
		/// </summary>
		/// <value>The deploy manifest version.</value>
		public int Version
		{
			get { return _version; }
		}

		/// <summary>
		/// Adds a file manifest item to the manifest.
		/// </summary>
		/// <param name="item">The file manifest item.</param>
		public void AddFile(FileManifest item)
		{
			Argument.NotNull(item, "item");

			_machineManifest.AddFile(item);
		}

		/// <summary>
		/// Adds a patch item to the manifest.
		/// </summary>
		/// <param name="item">The patch item.</param>
		public void AddInstallable(InstallableFile item)
		{
			Argument.NotNull(item, "item");

			_machineManifest.AddInstallable(item);
		}

		/// <summary>
		/// Creates a deep copy of the <see cref="DeployManifest"/>.
		/// </summary>
		/// <returns>A deep copy of the <see cref="DeployManifest"/>.</returns>
		public DeployManifest CreateCopy()
		{
			// InstallableFile and FileManifest items are added by reference, so the copy is deep
			// only for the script and deployment data.
			DeployManifest deployManifest = new DeployManifest {_version = _version};

			foreach (InstallableFile installable in _machineManifest.ThingsToInstall)
			{
				deployManifest.AddInstallable(installable);
			}

			foreach (FileManifest file in _machineManifest.DeploymentFiles)
			{
				deployManifest.AddFile(file);
			}

			if (_customScriptData != null)
			{
				deployManifest.CustomScriptData = new CustomScriptData(_customScriptData);
			}

			if (_deploymentData != null)
			{
				deployManifest.DeploymentData = new DeploymentData(_deploymentData);
			}

			return deployManifest;
		}

		/// <summary>
		/// Updates the user files to be packaged with the installer.
		/// </summary>
		/// <param name="userFilePaths">The paths to the user files.</param>
		public void UpdateUserFiles(IEnumerable<string> userFilePaths)
		{
			Argument.NotNull(userFilePaths, "userFilePaths");

			MachineManifest newManifest = new MachineManifest(_machineManifest.MachineName, _machineManifest.MachineId);
			foreach (InstallableFile installable in _machineManifest.ThingsToInstall)
			{
				newManifest.AddInstallable(installable);
			}

			// Non-user files are kept and every user file is replaced by the given paths, so an
			// empty sequence removes all user files.
			foreach (FileManifest file in _machineManifest.DeploymentFiles.Where(fileManifest => fileManifest.FileType != FileType.UserFile))
			{
				newManifest.AddFile(file);
			}

			foreach (string userFilePath in userFilePaths)
			{
				newManifest.AddUserFile(userFilePath);
			}

			_machineManifest = newManifest;
		}

		#region IXmlSerializable Members

		/// <summary>
		/// Returns an <see cref="T:System.Xml.Schema.XmlSchema"/> that describes the XML representation of the object that is produced by the <see cref="M:System.Xml.Serialization.IXmlSerializable.WriteXml(System.Xml.XmlWriter)"/> method and consumed by the <see cref="M:System.Xml.Serialization.IXmlSerializable.ReadXml(System.Xml.XmlReader)"/> method.
		/// </summary>
		/// <returns>
		/// An <see cref="T:System.Xml.Schema.XmlSchema"/> that describes the XML representation of the object that is produced by the <see cref="M:System.Xml.Serialization.IXmlSerializable.WriteXml(System.Xml.XmlWriter)"/> method and consumed by the <see cref="M:System.Xml.Serialization.IXmlSerializable.ReadXml(System.Xml.XmlReader)"/> method.
		/// </returns>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Generates an object from its XML representation.
		/// </summary>
		/// <param name="reader">The <see cref="T:System.Xml.XmlReader"/> stream from which the object is deserialized.</param>
		public void ReadXml(XmlReader reader)
		{
			Argument.NotNull(reader, "reader");

			reader.MoveToContent();
			reader.ReadStartElement();

			// A manifest that starts with InstallScript is marked version 23 and that element is
			// skipped unread.
			if (reader.Name == "InstallScript")
			{
				// reading old manifest, if you need to adapt it please remember
				// that this is only adapting to the new manifest is no UI
				// remember that the machine manifest is the new install script in this case
				_version = 23;
				reader.Skip();
			}

			// machine manifest
			reader.ReadStartElement("MachineManifest");
			// MachineName and MachineId are read by position, not by name, so their order in the
			// XML must not change.
			string machineName = reader.ReadElementContentAsString();
			string machineId = reader.ReadElementContentAsString();
			_machineManifest = new MachineManifest(machineName, Int32.Parse(machineId, NumberStyles.Integer, CultureInfo.InvariantCulture));
			bool empty = reader.IsEmptyElement;
			reader.ReadStartElement("DeploymentFiles");
			if (!empty)
			{
				while (reader.IsStartElement("DeploymentFile"))
				{
					reader.ReadStartElement();
					// The three values are read in the order Source, FileType, Destination, but
					// WriteXml writes Destination, FileType, Source, so a saved file reads back
					// with source and destination swapped.
					string source = reader.ReadElementContentAsString();
					string fileType = reader.ReadElementContentAsString();
					string destination = reader.ReadElementContentAsString();
					reader.ReadEndElement();
					// Enum.Parse is case-sensitive here and throws on an unknown file type name.
					FileType fileTypeEnum = (FileType) Enum.Parse(typeof(FileType), fileType);
					_machineManifest.AddFile(new FileManifest(fileTypeEnum, destination, source));
				}

				reader.ReadEndElement();
			}

			// Every InstallableFile is read, matching WriteXml, which writes one element per installable.
			while (reader.IsStartElement("InstallableFile"))
			{
				reader.ReadStartElement("InstallableFile");
				string uri = reader.ReadElementContentAsString();
				long fileSize = Int64.Parse(reader.ReadElementContentAsString(), CultureInfo.InvariantCulture);
				string fileName = reader.ReadElementContentAsString();

				// An optional fourth child element is read and its value thrown away.
				if (reader.NodeType != XmlNodeType.EndElement)
				{
					// we used to have a message id here, no longer needed
					reader.ReadElementContentAsString();
				}

				_machineManifest.AddInstallable(new InstallableFile(new Uri(uri), fileSize, false, fileName, DownloadMethod.HTTPDownload));
				reader.ReadEndElement();
			}

			reader.ReadEndElement();

			// custom script data
			if (reader.IsStartElement("CustomScriptData"))
			{
				_customScriptData = new CustomScriptData();
				_customScriptData.ReadXml(reader);
			}

			if (reader.IsStartElement("DeploymentData"))
			{
				_deploymentData = new DeploymentData();
				_deploymentData.ReadXml(reader);
			}

			// Closes the root element entered by ReadStartElement at the top.
			reader.ReadEndElement();
		}

		/// <summary>
		/// Converts an object into its XML representation.
		/// </summary>
		/// <param name="writer">The <see cref="T:System.Xml.XmlWriter"/> stream to which the object is serialized.</param>
		public void WriteXml(XmlWriter writer)
		{
			Argument.NotNull(writer, "writer");

			// machine manifest
			writer.WriteStartElement("MachineManifest");
			writer.WriteElementString("MachineName", _machineManifest.MachineName);
			writer.WriteElementString("MachineId", _machineManifest.MachineId.ToString(CultureInfo.InvariantCulture));
			writer.WriteStartElement("DeploymentFiles");
			foreach (FileManifest item in _machineManifest.DeploymentFiles)
			{
				writer.WriteStartElement("DeploymentFile");
				writer.WriteElementString("Destination", item.Destination);
				writer.WriteElementString("FileType", item.FileType.ToString());
				writer.WriteElementString("Source", item.Source.ToString());
				writer.WriteEndElement();
			}

			writer.WriteEndElement();

			foreach (InstallableFile installableFile in _machineManifest.ThingsToInstall)
			{
				writer.WriteStartElement("InstallableFile");
				writer.WriteElementString("Uri", installableFile.DownloadUri.OriginalString);
				writer.WriteElementString("FileSize", installableFile.FileSize.ToString(CultureInfo.InvariantCulture));
				writer.WriteElementString("FileName", installableFile.LocalFileName);
				writer.WriteEndElement();
			}

			writer.WriteEndElement();

			// CustomScriptData is left out when null, which ReadXml accepts because it checks for
			// the element first.
			if (_customScriptData != null)
			{
				// machine and custom script
				writer.WriteStartElement("CustomScriptData");
				_customScriptData.WriteXml(writer);
				writer.WriteEndElement();
			}

			writer.WriteStartElement("DeploymentData");
			// DeploymentData is always written, using an empty instance when the field is null.
			if (_deploymentData == null)
			{
				new DeploymentData().WriteXml(writer);
			}
			else
			{
				_deploymentData.WriteXml(writer);
			}

			writer.WriteEndElement();
		}

		#endregion
	}
}
