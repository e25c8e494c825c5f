/*
 * Declares a WCF service contract whose single operation shows a toast message and returns a bool.
 */
using System.ServiceModel;
using Dalrotia.SoftwareUpdater.Core.Base;

namespace Dalrotia.SoftwareUpdater.Core.Interfaces
{
	[ServiceContract(Namespace = Configuration.ServiceName)]
	public interface IToastNotifications
	{
		[OperationContract]
		bool ShowToastNotification(string message);
	}
}
