using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using SYVIRIO.Controllers.Wmi;

namespace SYVIRIO.DataMigrationTool.SmartFilter
{
	/// <summary>
	/// Reads the smart filters of builds before the database: the file SmartFilters.xml in the
	/// user's storage folder holds them as a list of <see cref="SmartFilterGroup"/>.
	/// </summary>
	internal static class SmartFilterLoader
	{
		internal const string FileName = "SmartFilters.xml";

		/// <summary>
		/// Returns the shared filters when <paramref name="shared"/> is set, else the private ones,
		/// of the given group types. A missing file holds none.
		/// </summary>
		internal static List<SmartFilterGroup> Load(GroupTypes groupTypes, bool shared, string storagePath, ISccmConnection sccmConnection)
		{
			var path = Path.Combine(storagePath, FileName);
			if (!File.Exists(path))
			{
				return new List<SmartFilterGroup>();
			}

			List<SmartFilterGroup> filters;
			using (var reader = XmlReader.Create(path, new XmlReaderSettings { XmlResolver = null }))
			{
				filters = (List<SmartFilterGroup>)new XmlSerializer(typeof(List<SmartFilterGroup>)).Deserialize(reader);
			}

			var scope = shared ? FilterScope.Shared : FilterScope.Private;
			return filters.Where(filter => filter.Scope == scope && groupTypes.HasFlag(filter.FilterGroupTypes)).ToList();
		}
	}
}
