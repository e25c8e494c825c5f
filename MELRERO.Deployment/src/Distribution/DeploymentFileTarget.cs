/*
 * Names a file to deploy by its file name or path, with an optional tracking id.
 */
using MELRERO.Core;

namespace MELRERO.Deployment.Distribution
{
    public sealed class DeploymentFileTarget
    {
        private readonly string _fileNameOrPath;
        private readonly long? _trackingId;

        public DeploymentFileTarget(string fileNameOrPath, long? trackingId)
        {
            // A null or empty name throws here. The tracking id may be null.
            Argument.NotNullOrEmpty(fileNameOrPath, nameof (fileNameOrPath));
            this._fileNameOrPath = fileNameOrPath;
            this._trackingId = trackingId;
        }

        public string FileNameOrPath => this._fileNameOrPath;

        public long? TrackingId => this._trackingId;
    }
}
