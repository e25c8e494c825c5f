using System;
using System.Collections.Generic;
using System.Linq;
using MELRERO.Core;

namespace MELRERO.Deployment.Packaging
{
    /// <summary>
    /// What a <see cref="DeploymentPackager"/> is initialized with: the catalog, the patches to package and where their files are.
    /// </summary>
    public sealed class DeploymentPackagerInitParameters
    {
        private IReadOnlyList<string> _customPatchFiles = Array.Empty<string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="DeploymentPackagerInitParameters"/> class.
        /// </summary>
        /// <param name="packagerId">The identity of this packaging run.</param>
        /// <param name="catalogPath">The path of the patch catalog.</param>
        /// <param name="patches">The patches to package.</param>
        public DeploymentPackagerInitParameters(Guid packagerId, string catalogPath, IEnumerable<PatchSpecifier> patches)
        {
            Argument.NotNullOrEmpty(catalogPath, nameof(catalogPath));
            Argument.NotNull(patches, nameof(patches));

            PackagerId = packagerId;
            CatalogPath = catalogPath;
            Patches = patches.ToArray();
        }

        /// <summary>Gets the identity of this packaging run.</summary>
        public Guid PackagerId { get; }

        /// <summary>Gets the path of the patch catalog.</summary>
        public string CatalogPath { get; }

        /// <summary>Gets the patches to package.</summary>
        public IReadOnlyList<PatchSpecifier> Patches { get; }

        /// <summary>Gets or sets the files of custom patches that the catalog does not hold.</summary>
        public IReadOnlyList<string> CustomPatchFiles
        {
            get => _customPatchFiles;
            set => _customPatchFiles = value ?? Array.Empty<string>();
        }

        /// <summary>Gets or sets the directory holding the vendors' patch files.</summary>
        public string VendorPatchesPath { get; set; }

        /// <summary>Gets or sets the directory holding the packager's support files.</summary>
        public string SupportFilesPath { get; set; }

        /// <summary>Gets or sets a value indicating whether the packager checks the list of support files.</summary>
        public bool VerifyListOfSupportFiles { get; set; }
    }
}
