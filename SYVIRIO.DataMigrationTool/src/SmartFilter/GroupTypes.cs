/*
 * Group kinds as bit flags with one bit each; the All members are unions, for example AllPackage
 * is 1|4 = 5 and All is 15.
 */
using System;

namespace SYVIRIO.DataMigrationTool.SmartFilter
{
	[Flags]
	public enum GroupTypes
	{
		None = 0,
		Package = 1,
		WsusPublication = 2,
		PackageComposite = 4,
		WsusComposite = 8,
		AllPackage = Package | PackageComposite,
		AllWsus = WsusPublication | WsusComposite,
		AllComposite = PackageComposite | WsusComposite,
		All = Package | WsusPublication | PackageComposite | WsusComposite
	}
}
