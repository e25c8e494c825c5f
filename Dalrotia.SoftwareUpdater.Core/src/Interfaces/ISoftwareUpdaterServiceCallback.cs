using System.ServiceModel;
using Dalrotia.SoftwareUpdater.Core.Base;

namespace Dalrotia.SoftwareUpdater.Core.Interfaces
{
	/// <summary>
	/// The callback for the SoftwareUpdater service to call into the UI Clients
	/// </summary>
	[ServiceContract(Namespace = Configuration.ServiceName)]
	public interface ISoftwareUpdaterServiceCallback
	{
		/// <summary>
		/// Called when [callback job progress service2 client].
		/// </summary>
		/// <param name="jobProgress">The job progress.</param>
		[OperationContract]
		void OnCallbackJobProgressService2Client(ClientJobProgress jobProgress);

		/// <summary>
		/// Called when [callback job progress to layer].
		/// </summary>
		/// <param name="serializedJobProgress">The serialized job progress.</param>
		[OperationContract]
		void OnCallbackJobProgressToLayer(string serializedJobProgress);

		/// <summary>
		/// Called when [product change notification to layer].
		/// </summary>
		/// <param name="serializedStringProductEventArg">The serialized string product event argument.</param>
		[OperationContract]
		void OnProductChangeNotificationToLayer(string serializedStringProductEventArg);

		/// <summary>
		/// Called when [general message notification to layer].
		/// </summary>
		/// <param name="serializedStringGeneralMessageEventArg">The serialized string general message event argument.</param>
		[OperationContract]
		void OnGeneralMessageNotificationToLayer(string serializedStringGeneralMessageEventArg);
	}
}
