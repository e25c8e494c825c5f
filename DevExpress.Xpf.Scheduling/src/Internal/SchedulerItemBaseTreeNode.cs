/*
 * An AVL-balanced interval tree indexes scheduler items by time range. Each node holds all items
 * with one exact range, is ordered by start and then duration, and caches its subtree's MinStart,
 * MaxEnd and height. Inserts and removals recurse and rebalance on the way back up, and queries
 * prune subtrees that cannot overlap. TreeControllerBase wraps the tree, applies filters, expands
 * recurrence patterns through PatternController, and picks the leftmost or rightmost item per
 * resource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
namespace DevExpress.Xpf.Scheduling.Internal {
	class SchedulerItemBaseTreeNode<T> where T : SchedulerItemBase {
		readonly List<T> items;
		public SchedulerItemBaseTreeNode(DateTimeRange interval, T item) {
			items = new List<T>(1);
			Interval = interval;
			MinStart = interval.Start;
			MaxEnd = interval.End;
			items.Add(item);
		}
		public IEnumerable<T> Items { get { return items; } }
		public bool IsEmpty { get { return items.Count == 0; } }
		int height = 1;
		public int Height { get { return height; } }
		public DateTime Start { get { return Interval.Start; } }
		public DateTime End { get { return Interval.End; } }
		public DateTime MinStart { get; private set; }
		public DateTime MaxEnd { get; private set; }
		public DateTimeRange Interval { get; private set; }
		public SchedulerItemBaseTreeNode<T> Left { get; set; }
		public SchedulerItemBaseTreeNode<T> Right { get; set; }
		public void Add(T item) {
			items.Add(item);
		}
		public void Remove(T item) {
			items.Remove(item);
		}
		/// <summary>
		/// Reads the cached values of both children, so children must be recalculated first;
		/// Balance and the rotations call it bottom-up.
		/// </summary>
		public void CalcNodeParams() {
			CalcMinStart();
			CalcMaxEnd();
			CalcHeight();
		}
		void CalcMinStart() {
			// Only Left is checked: every node in the right subtree starts at or after this node's
			// Start, so the minimum start lies here or to the left.
			MinStart = Start;
			if(Left != null && Left.MinStart < MinStart)
				MinStart = Left.MinStart;
		}
		void CalcMaxEnd() {
			// The tree does not order ends, so both children count. Example: a node from 10:00 to
			// 11:00 whose left child has MaxEnd 15:00 gets MaxEnd 15:00.
			MaxEnd = End;
			if(Left != null && Left.MaxEnd > MaxEnd)
				MaxEnd = Left.MaxEnd;
			if(Right != null && Right.MaxEnd > MaxEnd)
				MaxEnd = Right.MaxEnd;
		}
		void CalcHeight() {
			int leftHeight = Left.GetHeight();
			int rightHeight = Right.GetHeight();
			height = (leftHeight > rightHeight ? leftHeight : rightHeight) + 1;
		}
	}
	static class SchedulerItemBaseTreeNodeExtensions {
		public static int GetHeight<T>(this SchedulerItemBaseTreeNode<T> node) where T : SchedulerItemBase {
			return node == null ? 0 : node.Height;
		}
		public static int GetBalanceFactor<T>(this SchedulerItemBaseTreeNode<T> node) where T : SchedulerItemBase {
			// Positive means the right side is taller; Balance treats 2 or -2 as out of balance.
			return node == null ? 0 : node.Right.GetHeight() - node.Left.GetHeight();
		}
	}
	class SchedulerItemBaseTree<T> where T : SchedulerItemBase {
		public SchedulerItemBaseTreeNode<T> Root { get; private set; }
		SchedulerItemBaseTreeNode<T> CreateNode(DateTimeRange interval, T item) {
			return new SchedulerItemBaseTreeNode<T>(interval, item);
		}
		public void Add(DateTimeRange interval, T item) {
			Root = InsertCore(Root, interval, item);
		}
		public void Remove(DateTimeRange interval, T item) {
			Root = RemoveCore(Root, interval, item);
		}
		public void Clear() {
			Root = null;
		}
		public List<SchedulerItemBaseTreeNode<T>> GetNodes(DateTimeRange interval) {
			List<SchedulerItemBaseTreeNode<T>> res = new List<SchedulerItemBaseTreeNode<T>>();
			GetOverlappingNodes(Root, interval, res);
			return res;
		}
		public List<SchedulerItemBaseTreeNode<T>> GetNodesReversed(DateTimeRange interval) {
			List<SchedulerItemBaseTreeNode<T>> res = new List<SchedulerItemBaseTreeNode<T>>();
			GetOverlappingNodes_Reversed(Root, interval, res);
			return res;
		}
		SchedulerItemBaseTreeNode<T> InsertCore(SchedulerItemBaseTreeNode<T> node, DateTimeRange interval, T item) {
			if(node == null)
				return CreateNode(interval, item);
			// The order key is Start, then Duration: with equal starts, a shorter range goes left.
			// Example: inserting 9:00 to 10:00 at a node from 9:00 to 11:00 goes left; 9:00 to
			// 12:00 goes right.
			if(interval.Start < node.Start || (interval.Start == node.Start && interval.Duration < node.Interval.Duration))
				node.Left = InsertCore(node.Left, interval, item);
			else {
				// An identical range shares the existing node, so the shape is unchanged and no
				// rebalancing is needed.
				if(node.Interval.Equals(interval)) {
					node.Add(item);
					return node;
				}
				node.Right = InsertCore(node.Right, interval, item);
			}
			return Balance(node);
		}
		SchedulerItemBaseTreeNode<T> RemoveCore(SchedulerItemBaseTreeNode<T> node, DateTimeRange interval, T item) {
			if(node == null)
				return null;
			if(interval.Start < node.Start || (interval.Start == node.Start && interval.Duration < node.Interval.Duration))
				node.Left = RemoveCore(node.Left, interval, item);
			else if(!node.Interval.Equals(interval))
				node.Right = RemoveCore(node.Right, interval, item);
			else {
				// Removing an item the node doesn't hold leaves its list unchanged; the node
				// survives while any item remains.
				node.Remove(item);
				if(!node.IsEmpty)
					return node;
				// With no right child, the left subtree, already balanced, takes the node's place.
				if(node.Right == null)
					return node.Left;
				// Otherwise the leftmost node of the right subtree replaces this node. It is
				// unlinked from the right subtree, which is rebalanced on the way, and then it
				// takes both children.
				SchedulerItemBaseTreeNode<T> rightMin = GetRightMinNode(node.Right);
				rightMin.Right = RemoveRightMinNode(node.Right);
				rightMin.Left = node.Left;
				return Balance(rightMin);
			}
			// Rebalancing on the way back up also refreshes MinStart, MaxEnd and height along the
			// changed path.
			return Balance(node);
		}
		SchedulerItemBaseTreeNode<T> Balance(SchedulerItemBaseTreeNode<T> node) {
			node.CalcNodeParams();
			// When the taller child leans the other way, it is rotated first, making a double
			// rotation. Example: factor 2 with a right child at -1 rotates the right child right,
			// then this node left.
			if(node.GetBalanceFactor() == 2) {
				if(node.Right.GetBalanceFactor() < 0)
					node.Right = RotateRight(node.Right);
				return RotateLeft(node);
			}
			if(node.GetBalanceFactor() == -2) {
				if(node.Left.GetBalanceFactor() > 0)
					node.Left = RotateLeft(node.Left);
				return RotateRight(node);
			}
			return node;
		}
		SchedulerItemBaseTreeNode<T> RotateRight(SchedulerItemBaseTreeNode<T> node) {
			// The left child becomes the subtree root; the old root is recalculated before the new
			// one because it is now its child.
			SchedulerItemBaseTreeNode<T> newNode = node.Left;
			node.Left = newNode.Right;
			newNode.Right = node;
			node.CalcNodeParams();
			newNode.CalcNodeParams();
			return newNode;
		}
		SchedulerItemBaseTreeNode<T> RotateLeft(SchedulerItemBaseTreeNode<T> node) {
			SchedulerItemBaseTreeNode<T> newNode = node.Right;
			node.Right = newNode.Left;
			newNode.Left = node;
			node.CalcNodeParams();
			newNode.CalcNodeParams();
			return newNode;
		}
		SchedulerItemBaseTreeNode<T> GetRightMinNode(SchedulerItemBaseTreeNode<T> node) {
			if(node.Left == null) return node;
			return GetRightMinNode(node.Left);
		}
		SchedulerItemBaseTreeNode<T> RemoveRightMinNode(SchedulerItemBaseTreeNode<T> node) {
			if(node.Left == null)
				return node.Right;
			node.Left = RemoveRightMinNode(node.Left); return Balance(node);
		}
		void GetOverlappingNodes(SchedulerItemBaseTreeNode<T> node, DateTimeRange interval, List<SchedulerItemBaseTreeNode<T>> res) {
			// A subtree is skipped when the query starts after everything in it ends, or ends
			// before anything in it starts; boundary cases are visited and left to IntersectsWith.
			// Visiting left, node, right gives ascending Start order.
			if(node == null || interval.Start > node.MaxEnd || interval.End < node.MinStart)
				return;
			GetOverlappingNodes(node.Left, interval, res);
			if(node.Interval.IntersectsWith(interval, false))
				res.Add(node);
			// Nodes in the right subtree start at or after node.Start, so a query ending earlier
			// cannot reach them.
			if(interval.End >= node.Start)
				GetOverlappingNodes(node.Right, interval, res);
		}
		void GetOverlappingNodes_Reversed(SchedulerItemBaseTreeNode<T> node, DateTimeRange interval, List<SchedulerItemBaseTreeNode<T>> res) {
			if(node == null || interval.Start > node.MaxEnd || interval.End < node.MinStart)
				return;
			// The mirror order, right, node, left, yields descending Start order for
			// GetRightmostItems.
			if(node.Start < interval.End)
				GetOverlappingNodes_Reversed(node.Right, interval, res);
			if(node.Interval.IntersectsWith(interval, false))
				res.Add(node);
			GetOverlappingNodes_Reversed(node.Left, interval, res);
		}
	}
	class TreeControllerBase<T> where T : SchedulerItemBase {
		readonly SchedulerItemBaseTree<T> tree;
		readonly PatternController<T> patternController;
		readonly Func<T, bool> filter;
		public TreeControllerBase(PatternController<T> patternController, Func<T, bool> filter)
			: this(patternController, new SchedulerItemBaseTree<T>(), filter) {
		}
		internal TreeControllerBase(PatternController<T> patternController, SchedulerItemBaseTree<T> items, Func<T, bool> filter) {
			this.tree = items;
			this.patternController = patternController;
			this.filter = filter;
		}
		/// <summary>
		/// With expandPatterns false, pattern items are returned as they are; otherwise each
		/// pattern is replaced by its occurrences within the interval.
		/// </summary>
		public List<T> GetItems(DateTimeRange interval, bool expandPatterns = true, bool sort = true, Func<T, bool> skipItem = null, bool showOnlyResource = false) {
			Func<T, bool> pred = GetPredicate(skipItem, filter, showOnlyResource);
			List<SchedulerItemBaseTreeNode<T>> nodes = tree.GetNodes(interval);
			List<T> items = new List<T>(nodes.Capacity);
			if(!expandPatterns) {
				items.AddRange(nodes.SelectMany(x => x.Items.Where(pred)));
			} else {
				foreach(SchedulerItemBaseTreeNode<T> node in nodes) {
					foreach(T item in node.Items) {
						// Regular occurrences are added whenever the pattern itself passes the
						// predicate, while changed and deleted occurrences are each tested on
						// their own; the pattern item itself is never added.
						if(item.IsPattern) {
							IEnumerable<T> list = patternController.GetItems(item.RecurrenceInfoId, interval);
							if(pred(item))
								items.AddRange(list.Where(x => x.IsRegularOccurrence));
							items.AddRange(list.Where(x => x.IsChangedOccurrence || x.IsDeletedOccurrence).Where(pred));
						} else if(pred(item))
							items.Add(item);
					}
				}
			}
			if(sort) items.Sort(DateTimeRangeHelper.Sort);
			return items;
		}
		/// <summary>
		/// Returns one of four lambdas, so the per-item call does not test the flags; filter is
		/// always applied, after skipItem and the resource check.
		/// </summary>
		Func<T, bool> GetPredicate(Func<T, bool> skipItem, Func<T, bool> filter, bool showOnlyResource) {
			if(skipItem == null) {
				if(showOnlyResource) return (x) => !x.HasEmptyResource() && filter(x);
				return (x) => filter(x);
			}
			if(showOnlyResource) return (x) => !skipItem(x) && !x.HasEmptyResource() && filter(x);
			return (x) => !skipItem(x) && filter(x);
		}
		public void Add(DateTimeRange interval, T item) {
			tree.Add(interval, item);
		}
		public void Remove(DateTimeRange interval, T item) {
			tree.Remove(interval, item);
		}
		public void Clear() {
			tree.Clear();
		}
		/// <summary>
		/// Nodes come in ascending start order. A non-pattern item counts only if it starts at or
		/// after interval.Start, a pattern contributes its first occurrence, and the earliest Start
		/// per resource key wins.
		/// </summary>
		public Dictionary<object, T> GetLeftmostItems(DateTimeRange interval, List<object> resourceIds, bool onlyResource, bool grouped, List<object> visibleResources) {
			Dictionary<object, T> dict = new Dictionary<object, T>();
			foreach(SchedulerItemBaseTreeNode<T> node in tree.GetNodes(interval)) {
				foreach(T apt in node.Items) {
					T item = default(T);
					if(apt.IsPattern)
						item = patternController.FindFirstOccurrenceOrException(apt.RecurrenceInfoId, interval);
					else if(apt.Start >= interval.Start) item = apt;
					if(item != null) {
						PutItemToDictionary(item, resourceIds, (newApt, prevApt) => newApt.Start < prevApt.Start,
							dict, onlyResource, grouped, visibleResources);
					}
				}
			}
			// The filter runs after selection, so a winner that fails it removes that key instead
			// of falling back to the next earliest item.
			dict = dict.Where(x => filter(x.Value)).ToDictionary(x => x.Key, x => x.Value);
			return dict;
		}
		/// <summary>
		/// Unlike the leftmost search, a non-pattern item counts wherever it starts, and the latest
		/// End per key wins.
		/// </summary>
		public Dictionary<object, T> GetRightmostItems(DateTimeRange interval, List<object> resourceIds, bool onlyResource, bool grouped, List<object> visibleResources) {
			Dictionary<object, T> dict = new Dictionary<object, T>();
			foreach(SchedulerItemBaseTreeNode<T> node in tree.GetNodesReversed(interval)) {
				foreach(T apt in node.Items) {
					T item = default(T);
					if(apt.IsPattern)
						item = patternController.FindLastOccurrenceOrException(apt.RecurrenceInfoId, interval);
					else item = apt;
					if(item != null) {
						PutItemToDictionary(item, resourceIds, (newApt, prevApt) => newApt.End > prevApt.End,
							dict, onlyResource, grouped, visibleResources);
					}
				}
			}
			dict = dict.Where(x => filter(x.Value)).ToDictionary(x => x.Key, x => x.Value);
			return dict;
		}
		void PutItemToDictionary(T item, IList<object> resourceIds, Func<T, T, bool> compareItemsIfItemExistsPredicate, Dictionary<object, T> res,
			bool onlyResource, bool grouped, List<object> visibleResources) {
			foreach(object resId in resourceIds) {
				if(!NeedAdd(item, onlyResource, resId, grouped, resourceIds, visibleResources)) continue;
				T apt;
				// The comparer is strict, so ties keep the item seen first. Example: of two items
				// both starting at 9:00 for the same key, the one visited first stays.
				if(!res.TryGetValue(resId, out apt) || compareItemsIfItemExistsPredicate(item, apt)) {
					res[resId] = item;
				}
			}
		}
		static bool NeedAdd(T item, bool onlyResource, object resourceId, bool group, IList<object> resourceIds, List<object> visibleResources) {
			// When grouped with visible resources, the item is checked against this key alone.
			// Otherwise it is checked against visibleResources, which does not depend on the key,
			// so one match stores it under every key in resourceIds.
			if(group && visibleResources.Any())
				return item.HasAtLeastOneResource(new[] { resourceId }, !onlyResource);
			return item.HasAtLeastOneResource(visibleResources, !onlyResource);
		}
	}
}
