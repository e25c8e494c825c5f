/*
 * Ties a patch specifier to an instance name, a status id and an optional override for the patch
 * file name.
 */
using System;
using MELRERO.Core;

namespace MELRERO.Deployment.Packaging
{
	[Serializable]
	public sealed class PackagerPatch
	{
		private readonly string _instanceName;
		private readonly string _patchFileNameOverride;
		private readonly PatchSpecifier _patchSpecifier;
		private readonly long _statusId;

		public PackagerPatch(string instanceName, PatchSpecifier patchSpecifier, long statusId)
		{
			Argument.NotNull(patchSpecifier, "patchSpecifier");

			_patchSpecifier = patchSpecifier;
			// The instance name is not checked and may be null.
			_instanceName = instanceName;
			_statusId = statusId;
		}

		public PackagerPatch(string instanceName, PatchSpecifier patchSpecifier, long statusId, string patchFileNameOverride)
			: this(instanceName, patchSpecifier, statusId)
		{
			// The four-argument form rejects a null override, so PatchFileNameOverride is null
			// only after the three-argument constructor.
			Argument.NotNull(patchFileNameOverride, "patchFileNameOverride");
			_patchFileNameOverride = patchFileNameOverride;
		}

		public string InstanceName
		{
			get { return _instanceName; }
		}

		public string PatchFileNameOverride
		{
			get { return _patchFileNameOverride; }
		}

		public PatchSpecifier PatchSpecifier
		{
			get { return _patchSpecifier; }
		}

		public long StatusId
		{
			get { return _statusId; }
		}
	}
}
