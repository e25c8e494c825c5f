/*
 * Passes the resource items to a validation handler. The caller's list is stored as is, not
 * copied.
 */
using System;
using System.Collections.Generic;

namespace DevExpress.Xpf.Scheduling.Reporting {
	public class ResourceItemsValidationEventArgs : EventArgs {
		IList<ResourceItem> resourceItems;
		public IList<ResourceItem> ResourceItems { get { return resourceItems; } }
		public ResourceItemsValidationEventArgs(IList<ResourceItem> resourceItems) {
			this.resourceItems = resourceItems;
		}
	}
}
