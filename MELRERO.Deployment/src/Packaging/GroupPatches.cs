/*
 * Pairs a target patch with the prerequisite patches that are deployed together with it.
 */
using System.Collections.Generic;
using System.Linq;
using MELRERO.Core;

namespace MELRERO.Deployment.Packaging;

public sealed class GroupPatches
{
	private readonly PackagerPatch _targetPatch;
	private readonly PackagerPatch[] _prerequisitePatchesToDeploy;

	public PackagerPatch TargetPatch => _targetPatch;

	public IReadOnlyList<PackagerPatch> PrerequisitePatchesToDeploy => _prerequisitePatchesToDeploy;

    public GroupPatches(PackagerPatch targetPatch, IReadOnlyList<PackagerPatch> prerequisitePatchesToDeploy)
    {
        Argument.NotNull(targetPatch, nameof (targetPatch));
        Argument.NotNull(prerequisitePatchesToDeploy, nameof (prerequisitePatchesToDeploy));
        this._targetPatch = targetPatch;
        // ToArray copies the list, so later changes to the caller's list do not reach this object.
        // An empty list is accepted.
        this._prerequisitePatchesToDeploy = prerequisitePatchesToDeploy.ToArray();
    }
}
