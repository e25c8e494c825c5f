using System.Runtime.Serialization;

namespace Dalrotia.SoftwareUpdater.Core.Utils
{
	/// <summary>
	/// Desktop OS & Server OS
	/// </summary>
	[DataContract]
	public enum OsType
	{
		/// <summary>
		/// Server OS
		/// </summary>
		[EnumMember(Value = "Server")]
		Server,

		/// <summary>
		/// Desktop OS
		/// </summary>
		[EnumMember(Value = "Desktop")]
		Desktop
	};
}
