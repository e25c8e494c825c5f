using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using MELRERO.Core;
using Microsoft.UpdateServices.Administration;

namespace MELRERO.Wsus.Publisher.Packaging
{
	/// <summary>
	/// Describes an SDP's installer as a patch that the deployment packager can build a package from: which file,
	/// for which region, run with which command line.
	/// </summary>
	public sealed class CustomPatch
	{
		private readonly SoftwareDistributionPackage _sdp;

		public CustomPatch(SoftwareDistributionPackage sdp)
		{
			Argument.NotNull(sdp, "sdp");
			if (sdp.InstallableItems.Count == 0)
			{
				throw new ArgumentException("The package has no installable item.", "sdp");
			}
			_sdp = sdp;
			RegionId = Region.RegionId(sdp.Language);
		}

		/// <summary>
		/// The name the packager expects for the patch file: package id, item id and region id, for example
		/// 9799895b-8712-49e3-8c9d-1c89c53b3412_cd8c7318-98ad-475c-91e8-8bbdde57a658_1033.bin.
		/// </summary>
		public string BaseFileName
		{
			get
			{
				return string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}.bin", _sdp.PackageId, _sdp.InstallableItems[0].Id, RegionId);
			}
		}

		public int RegionId { get; private set; }

		public string CreateXml()
		{
			var item = _sdp.InstallableItems[0];
			var file = item.OriginalSourceFile;
			var patch = new XElement("CustomPatch",
				new XAttribute("PatchId", _sdp.PackageId),
				new XAttribute("RegionId", RegionId),
				new XAttribute("FileName", BaseFileName),
				new XElement("Title", _sdp.Title),
				new XElement("Vendor", _sdp.VendorName ?? string.Empty),
				new XElement("Product", _sdp.ProductNames.Cast<string>().FirstOrDefault() ?? string.Empty),
				new XElement("Install", new XAttribute("Type", item.GetType().Name), new XAttribute("CommandLine", _sdp.InstallCommandLine() ?? string.Empty)));
			if (file != null)
			{
				patch.Add(new XElement("Source",
					new XAttribute("FileName", file.FileName ?? string.Empty),
					new XAttribute("Size", file.Size),
					new XAttribute("Digest", file.Digest ?? string.Empty),
					new XAttribute("OriginUri", file.OriginUri == null ? string.Empty : file.OriginUri.OriginalString)));
			}
			return patch.ToString();
		}
	}
}
