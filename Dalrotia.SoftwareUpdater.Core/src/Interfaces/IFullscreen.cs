using System.ServiceModel;

namespace Dalrotia.SoftwareUpdater.Core.Interfaces
{
	/// <summary>
	/// Contract of the toast notifications bridge, which runs in the user's session: tells the
	/// service whether the active user runs a full screen application.
	/// </summary>
	[ServiceContract(Namespace = Configuration.ServiceName)]
	public interface IFullscreen
	{
		[OperationContract]
		bool IsActiveUserRunsFullScreen();
	}
}
