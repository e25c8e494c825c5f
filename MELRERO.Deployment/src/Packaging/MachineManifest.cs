/*
 * Collects, for one machine identified by name and id, the files to deploy and the installables to
 * run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MELRERO.Core;

namespace MELRERO.Deployment.Packaging;

[Serializable]
public sealed class MachineManifest
{
	private readonly int _machineId;

	private readonly string _machineName;

	private readonly List<FileManifest> _myFiles = new();

	/// <summary>
	/// A HashSet ignores repeated additions. InstallableFile does not override equality, so
	/// duplicates are matched by reference.
	/// </summary>
	private readonly HashSet<InstallableFile> _myPatches = new();

	/// <summary>
	/// Each call returns a new array copy, so callers cannot change the stored list.
	/// </summary>
	public IReadOnlyList<FileManifest> DeploymentFiles => _myFiles.ToArray();

	public int MachineId => _machineId;

	public string MachineName => _machineName;

	public IEnumerable<InstallableFile> ThingsToInstall => _myPatches;

	public MachineManifest(string machineName, int machineId)
	{
		Argument.NotNullOrEmpty(machineName, "machineName");
		_machineName = machineName;
		_machineId = machineId;
	}

	public void AddFile(FileManifest item)
	{
		_myFiles.Add(item);
	}

	public void AddInstallable(InstallableFile item)
	{
		_myPatches.Add(item);
	}

	public void AddUserFile(string pathName)
	{
		// A user file is added as a PackagerBuilt entry whose name is the file-name part of the
		// path.
		AddFile(new FileManifest(FileType.PackagerBuilt, pathName, Path.GetFileName(pathName)));
	}
}
