using System;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using MELRERO.Core;
using Microsoft.UpdateServices.Administration;

namespace MELRERO.Wsus.Publisher.Packaging
{
	/// <summary>
	/// What a deployment manifest keeps of the update it deploys: the catalog update it came from and the command
	/// line its installer runs with.
	/// </summary>
	public sealed class DeploymentData : IXmlSerializable
	{
		public DeploymentData()
		{
		}

		public DeploymentData(DeploymentData deploymentData)
		{
			Argument.NotNull(deploymentData, "deploymentData");
			OriginalUpdateId = deploymentData.OriginalUpdateId;
			CommandLineOptions = deploymentData.CommandLineOptions;
			DependentActionId = deploymentData.DependentActionId;
		}

		/// <summary>
		/// A revised or custom package keeps the id of the catalog update it was made from; any other keeps its own.
		/// </summary>
		public DeploymentData(SoftwareDistributionPackage sdp, PackageInfo packageInfo)
		{
			Argument.NotNull(sdp, "sdp");
			Argument.NotNull(packageInfo, "packageInfo");
			OriginalUpdateId = packageInfo.OriginalUpdateId == Guid.Empty ? sdp.PackageId : packageInfo.OriginalUpdateId;
			CommandLineOptions = sdp.InstallCommandLine();
		}

		public string CommandLineOptions { get; set; }

		public Guid OriginalUpdateId { get; set; }

		/// <summary>The action that must run before this package's, 0 for none.</summary>
		public int DependentActionId { get; set; }

		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Reads the whole DeploymentData element that WriteXml's content was written into.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			Argument.NotNull(reader, "reader");
			reader.MoveToContent();
			if (reader.IsEmptyElement)
			{
				reader.Read();
				return;
			}
			reader.ReadStartElement();
			OriginalUpdateId = new Guid(reader.ReadElementContentAsString("OriginalUpdateId", string.Empty));
			CommandLineOptions = reader.ReadElementContentAsString("CommandLineOptions", string.Empty);
			if (reader.IsStartElement("DependentActionId"))
				DependentActionId = reader.ReadElementContentAsInt("DependentActionId", string.Empty);
			reader.ReadEndElement();
		}

		public void WriteXml(XmlWriter writer)
		{
			Argument.NotNull(writer, "writer");
			writer.WriteElementString("OriginalUpdateId", OriginalUpdateId.ToString("D", CultureInfo.InvariantCulture));
			writer.WriteElementString("CommandLineOptions", CommandLineOptions ?? string.Empty);
			if (DependentActionId != 0)
				writer.WriteElementString("DependentActionId", DependentActionId.ToString(CultureInfo.InvariantCulture));
		}
	}
}
