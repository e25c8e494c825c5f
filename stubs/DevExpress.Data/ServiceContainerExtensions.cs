// Stand-in for DevExpress.Data's service container helper (DevExpress.Utils; outside code that no registry serves),
// written from 014's print helper, which swaps a report's page build strategy.
using System;
using System.ComponentModel.Design;

namespace DevExpress.Utils {
	public static class ServiceContainerExtensions {
		/// <summary>Puts the instance in place of any service of that type.</summary>
		public static void ReplaceService(this IServiceContainer container, Type serviceType, object serviceInstance) {
			container.RemoveService(serviceType);
			container.AddService(serviceType, serviceInstance);
		}
	}
}
