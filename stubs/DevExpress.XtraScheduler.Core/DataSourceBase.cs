// Stand-in for the data-access contracts of DevExpress.Utils/XtraScheduler (outside code that no registry serves),
// written from 014's DataSource: the marker of a scheduler data source and the designer's list of the data kinds it takes.
using System;

namespace DevExpress.XtraScheduler {
	/// <summary>Marks an object that hands a scheduler its appointments, resources, labels, statuses and time regions.</summary>
	public interface IDataSourceBase { }
}
namespace DevExpress.Utils.Design.DataAccess {
	/// <summary>The kinds of data (comma-separated) that a designer may offer as the source of the marked class.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class DataAccessMetadataAttribute : Attribute {
		public DataAccessMetadataAttribute(string supportedDataSourceTypes) { SupportedDataSourceTypes = supportedDataSourceTypes; }
		public string SupportedDataSourceTypes { get; }
	}
}
