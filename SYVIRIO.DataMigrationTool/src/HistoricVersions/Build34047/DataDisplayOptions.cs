/*
 * Display option flags; None is zero and Enhanced1 is the only defined bit.
 */
using System;

namespace SYVIRIO.DataMigrationTool.HistoricVersions.Build34047
{
	[Flags]
	public enum DataDisplayOptions
	{
		None = (0),
		Enhanced1 = (1)
	}
}
