using System.Collections.Generic;
using SYVIRIO.Controllers.SmartFilter;

namespace SYVIRIO.DataMigrationTool.SmartFilter
{
	/// <summary>
	/// A smart filter as builds before the database kept it: its name, the kinds of update it
	/// applies to, how its rules combine, whether it was private or shared, and its rules.
	/// </summary>
	public sealed class SmartFilterGroup
	{
		public string Name { get; set; }

		public GroupTypes FilterGroupTypes { get; set; }

		public MatchStyle MatchType { get; set; }

		public FilterScope Scope { get; set; }

		public List<SmartFilterRule> Rules { get; set; } = new List<SmartFilterRule>();
	}
}
