using System;
using System.Globalization;
using MELRERO.Core;

namespace MELRERO.Wsus.Common
{
    /// <summary>
    /// This class encapsulates any knowledge about the namespace in the content catalog that is needed by various components within
    /// the overall system.
    /// </summary>
    public sealed class CatalogNamespace
    {
        /// <summary>
        /// The kind of relationship used to reference a deployment script from the entry that owns it.
        /// </summary>
        public static readonly string DeploymentScriptRelationshipType =
           "http://schemas.vendor.example/2013/10/Wsus/ScriptContent_Relationship";

        /// <summary>
        /// The kind of relationship used to reference the index part from the enclosing OPC package.
        /// </summary>
        public static readonly string IndexRelationshipType =
           "http://schemas.vendor.example/2013/10/Wsus/IndexContent_Relationship";

        /// <summary>
        /// The kind of relationship used to identify the server that created the package that owns it.
        /// </summary>
        public static readonly string WsusIdentifierRelationshipType =
           "http://schemas.vendor.example/2013/10/Wsus/WsusIdentifier_Relationship";
        private const string TrialPartName = "trial.obf";
        private readonly string _deploymentScriptPartPath;

        /// <summary>
        /// The full name of the trial part to which all the catalog entries should refer.
        /// </summary>
        private readonly string _fullyQualifiedTrialPartName;
        private readonly string _indexPartPath;
        private readonly string _softwareDistributionPackagePartPath;
        private readonly string _trialPartPath;
        private readonly string _versionSpecificRelationshipId;

        /// <summary>
        /// Initializes a new instance of the CatalogNamespace class.
        /// </summary>
        /// <param name="version">The version specification for this namespace reference.</param>
        public CatalogNamespace(Version version)
        {
            Argument.NotNull(version, "version");

            // The version string actually reflects the version of this 'schema' type.  The
            // default assembly version (with a major and minor of 0) corresponds to the type 
            // initially introduced with this app.
            string versionString;
            if (0 == version.Major &&
               0 == version.Minor)
            {
                versionString = String.Empty;
                _versionSpecificRelationshipId = String.Empty;
            }
            else
            {
                // For version 2.1 this gives "/v2.1", making the index path "/v2.1/index".
                versionString = String.Format(CultureInfo.InvariantCulture, "/v{0}.{1}", version.Major, version.Minor);
                // For version 2.1 this gives "_2_1", which is appended to every versioned
                // relationship id so that ids from different schema versions stay distinct within
                // one package.
                _versionSpecificRelationshipId = String.Format(CultureInfo.InvariantCulture, "_{0}_{1}",
                   version.Major, version.Minor);
            }

            // Each path starts with "/", so the paths are absolute whether or not a version prefix
            // is present.
            _deploymentScriptPartPath = String.Format(CultureInfo.InvariantCulture, "{0}/deploymentScript", versionString);
            _indexPartPath = String.Format(CultureInfo.InvariantCulture, "{0}/index", versionString);
            _softwareDistributionPackagePartPath = String.Format(CultureInfo.InvariantCulture, "{0}/sdp", versionString);
            _trialPartPath = String.Format(CultureInfo.InvariantCulture, "{0}/trial", versionString);
            // The fully qualified name sits under the trial path, e.g. "/v2.1/trial/trial.obf", or
            // "/trial/trial.obf" for a 0.0 version.
            _fullyQualifiedTrialPartName = String.Format(CultureInfo.InvariantCulture, "{0}/{1}",
               _trialPartPath, TrialPartName);
        }

        /// <summary>
        /// Gets the path to the part to which a deployment script relationship refers.
        /// </summary>
        public string DeploymentScriptPartPath
        {
            get { return _deploymentScriptPartPath; }
        }

        /// <summary>
        /// Gets the full name of the part designated to contain a fully functional trial.
        /// </summary>
        public string FullyQualifiedTrialPartName
        {
            get { return _fullyQualifiedTrialPartName; }
        }

        /// <summary>
        /// Gets the path to the part to which 'index' relationships refer.
        /// </summary>
        public string IndexPartPath
        {
            get { return _indexPartPath; }
        }

        /// <summary>
        /// Gets the designated name of the trial part, without any path.
        /// </summary>
        public static string ShortTrialPartName
        {
            get { return TrialPartName; }
        }

        /// <summary>
        /// Gets the path to the part to which a software distribution relationship refers.
        /// </summary>
        public string SoftwareDistributionPackagePartPath
        {
            get { return _softwareDistributionPackagePartPath; }
        }

        /// <summary>
        /// Gets the path to the part to which trial 'index' relationships refer.
        /// </summary>
        public string TrialPartPath
        {
            get { return _trialPartPath; }
        }

        /// <summary>
        /// Creates an identifier for a relationship to a deployment script part.
        /// </summary>
        /// <param name="wsusId">The catalog id associated with the deployment script.</param>
        /// <returns>The relationship identifier.</returns>
        public string MakeDeploymentScriptRelationshipIdentifier(Guid wsusId)
        {
            // The "D" format writes the Guid as 32 hex digits with hyphens and no braces. The
            // leading underscore keeps the id from starting with a digit, e.g.
            // "_<guid>_deployScriptObf_2_1".
            return String.Format(CultureInfo.InvariantCulture, "_{0:D}_deployScriptObf{1}", wsusId,
               _versionSpecificRelationshipId);
        }

        /// <summary>
        /// Creates an identifier for an 'index' relationship to an index part.
        /// </summary>
        /// <param name="indexIdentifier">The index used to identify the relevant relationship.</param>
        /// <returns>The relationship identifier.</returns>
        public string MakeIndexRelationshipIdentifier(int indexIdentifier)
        {
            // Negative numbers are rejected here so that a minus sign never appears in the id.
            Argument.Nonnegative(indexIdentifier, "indexIdentifier");

            // The number and the version suffix are concatenated with no separator, e.g. index 3
            // at version 2.1 gives "index3_2_1". Because of this, index 12 at version 0.0 and
            // index 1 with a suffix beginning "2" cannot collide, since a non-empty suffix always
            // starts with "_".
            return String.Format(CultureInfo.InvariantCulture, "index{0}{1}", indexIdentifier,
               _versionSpecificRelationshipId);
        }

        /// <summary>
        /// Creates an identifier for a 'trial' relationship to an index part.
        /// </summary>
        /// <param name="trialIdentifier">The index used to identify the relevant relationship.</param>
        /// <returns>The relationship identifier.</returns>
        public string MakeTrialRelationshipIdentifier(int trialIdentifier)
        {
            // Negative numbers are rejected here so that a minus sign never appears in the id.
            Argument.Nonnegative(trialIdentifier, "trialIdentifier");

            // For example, trial 0 at version 2.1 gives "trial0_2_1", and trial 0 at version 0.0
            // gives "trial0".
            return String.Format(CultureInfo.InvariantCulture, "trial{0}{1}", trialIdentifier,
               _versionSpecificRelationshipId);
        }

        /// <summary>
        /// Creates an identifier for an explicit 'trial' relationship that provides the key to a fully functional trial part.
        /// </summary>
        /// <returns>The relationship identifier.</returns>
        public static string MakeTrialRelationshipIdentifier()
        {
            // This id carries no number and no version suffix, so it is the same for every
            // namespace version. It is also distinct from the numbered "trialN" ids, which always
            // include a digit.
            return "trial";
        }

        /// <summary>
        /// Creates an identifier for a relationship that identifies the server that created the package that
        /// owns this relationship.
        /// </summary>
        /// <param name="wsusId">The wsus id of the server that created the package that owns this relationship.</param>
        /// <returns>The relationship identifier.</returns>
        public string MakeWsusIdRelationshipIdentifier(Guid wsusId)
        {
            // This uses the same Guid format as the deployment script id but omits
            // "_deployScriptObf", so for one Guid the two ids differ, e.g. "_<guid>_2_1".
            return String.Format(CultureInfo.InvariantCulture, "_{0:D}{1}", wsusId, _versionSpecificRelationshipId);
        }
    }
}
