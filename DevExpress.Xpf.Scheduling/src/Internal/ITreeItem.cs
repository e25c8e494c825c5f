/*
 * Tree leaf tied to its group by a settable GroupId, with change event.
 */
using DevExpress.Xpf.Core;
namespace DevExpress.Xpf.Scheduling.Internal {
	public interface ITreeItem : ITreeNode {
		object GroupId { get; set; }
		event ValueChangedEventHandler<object> GroupIdChanged;
	}
}
