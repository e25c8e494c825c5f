/*
 * Lists, for one machine, the single patches and the patch groups to deploy.
 */
using System.Collections.Generic;
using System.Linq;
using MELRERO.Core;

namespace MELRERO.Deployment.Packaging;

public sealed class PackageManifest
{
	private readonly int _machineId;

	private readonly string _machineName;

	private readonly PackagerPatch[] _patchesToDeploy;

    private readonly GroupPatches[] _groupPatchesToDeploy;

	public int MachineId => _machineId;

	public string MachineName => _machineName;

	public IReadOnlyList<PackagerPatch> PatchesToDeploy => _patchesToDeploy;

    public IReadOnlyList<GroupPatches> GroupPatchesToDeploy => _groupPatchesToDeploy;

    /// <summary>
    /// Passes an empty group list, which leaves GroupPatchesToDeploy null.
    /// </summary>
    public PackageManifest(string machineName, int machineId, IReadOnlyList<PackagerPatch> patches)
        : this(machineName, machineId, patches, System.Array.Empty<GroupPatches>())
    {
    }

    public PackageManifest(string machineName, int machineId, IReadOnlyList<PackagerPatch> patches, IReadOnlyList<GroupPatches> groupPatchesToDeploy)
    {
        Argument.NotNull(patches, nameof (patches));
        Argument.NotNull(groupPatchesToDeploy, nameof (groupPatchesToDeploy));
        // The machine name is stored without a null or empty check.
        this._machineName = machineName;
        this._machineId = machineId;
        // Empty inputs are not copied, so PatchesToDeploy is null rather than empty when no
        // patches are given. A group list with a count of 0 likewise leaves GroupPatchesToDeploy
        // null.
        if (patches.Count > 0)
            this._patchesToDeploy = patches.ToArray();
        if (groupPatchesToDeploy.Count <= 0)
            return;
        this._groupPatchesToDeploy = groupPatchesToDeploy.ToArray();
    }
}
