using System;
using MELRERO.Wsus.Publisher.Packaging;

namespace MELRERO.Wsus.Publisher
{
  /// <summary>
  /// What the catalog holds for publishing one package: its SDP XML and, when it has one, its deployment manifest.
  /// </summary>
  public sealed class PublicationContent : Tuple<String, DeployManifest>
  {
    public PublicationContent(String sdpXml, DeployManifest manifest) : base(sdpXml, manifest)
    {
    }

    public DeployManifest Manifest => Item2;

    public String SdpXml => Item1;
  }
}
