/*
 * A tree group has a settable Id and ParentId that link it to its parent, and holds child nodes.
 * It raises events when either id changes or the node list changes.
 */
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Core;
using System.Collections.Generic;
using System.Collections.Specialized;
namespace DevExpress.Xpf.Scheduling.Internal {
	public interface ITreeGroup : ITreeNode {
		object Id { get; set; }
		object ParentId { get; set; }
		IList<ITreeNode> Nodes { get; }
		event ValueChangedEventHandler<object> IdChanged;
		event ValueChangedEventHandler<object> ParentIdChanged;
		event NotifyCollectionChangedEventHandler NodesCollectionChanged;
	}
}
