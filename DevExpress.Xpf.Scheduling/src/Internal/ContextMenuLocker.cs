/*
 * Decides whether a context menu may open: Lock blocks every type, and Unlock lifts the block and
 * clears the AllowedContextMenuTypes filter.
 */
using System.Collections.Generic;
using System.Linq;
namespace DevExpress.Xpf.Scheduling.Internal {
	class ContextMenuLocker {
		bool showContextMenu = true;
		internal IEnumerable<ContextMenuType> AllowedContextMenuTypes { get; set; }
		public void Unlock() {
			showContextMenu = true;
			AllowedContextMenuTypes = null;
		}
		public void Lock() {
			showContextMenu = false;
		}
		public bool CheckLockMenu(ContextMenuType value) {
			// A null filter allows every type.
			return !showContextMenu || AllowedContextMenuTypes != null && !AllowedContextMenuTypes.Contains(value);
		}
	}
}
