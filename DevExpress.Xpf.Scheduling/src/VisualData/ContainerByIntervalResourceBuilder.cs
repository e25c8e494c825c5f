/*
 * Rebuilds a list of visual containers so that it matches, position by position, a new list of
 * interval-and-resource pairs, keeping matching containers, creating new ones where they differ
 * and trimming the excess at the end. The public overloads all funnel into BuildIncrementallyCore.
 * The two- and three-list overloads pass add/insert/remove callbacks that repeat every structural
 * change on the parallel lists, so all lists stay index-aligned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Scheduling.Internal;
namespace DevExpress.Xpf.Scheduling.VisualData {
	static class ContainerByIntervalResourceBuilder {
		#region BuildIncrementally
		internal static void BuildIncrementally<T>(List<DateTimeRangeResource> newIntervalResources, IList<T> containers, Func<DateTimeRangeResource, T> create) where T : IIntervalResource {
			BuildIncrementallyCore(newIntervalResources, containers, create, null, null, null, null, false);
		}
		/// <summary>
		/// replaceAllowed lets a container whose resource still matches be swapped in place instead
		/// of having a new one inserted before it; update runs on each container that is kept.
		/// </summary>
		internal static void BuildIncrementally<T>(List<DateTimeRangeResource> newIntervalResources, IList<T> containers, Func<DateTimeRangeResource, T> create, Action<T> update, bool replaceAllowed = false) where T : IIntervalResource {
			BuildIncrementallyCore(newIntervalResources, containers, create, null, null, null, update, replaceAllowed);
		}
		/// <summary>
		/// The parallel lists are never updated or replaced in place, so these overloads pass no
		/// update and keep replaceAllowed false, which keeps them aligned with containers1.
		/// </summary>
		internal static void BuildIncrementally<T1, T2>(List<DateTimeRangeResource> newIntervalResources, IList<T1> containers1, Func<DateTimeRangeResource, T1> create1, IList<T2> containers2, Func<DateTimeRangeResource, T2> create2) where T1 : IIntervalResource where T2 : IIntervalResource {
			Action<DateTimeRangeResource> add = x => containers2.Add(create2(x));
			Action<DateTimeRangeResource, int> insert = (x, i) => containers2.Insert(i, create2(x));
			Action<int> remove = i => containers2.RemoveAt(i);
			BuildIncrementallyCore(newIntervalResources, containers1, create1, add, insert, remove, null, false);
		}
		internal static void BuildIncrementally<T1, T2, T3>(List<DateTimeRangeResource> newIntervalResources, IList<T1> containers1, Func<DateTimeRangeResource, T1> create1, IList<T2> containers2, Func<DateTimeRangeResource, T2> create2, IList<T3> containers3, Func<DateTimeRangeResource, T3> create3) where T1 : IIntervalResource where T2 : IIntervalResource where T3 : IIntervalResource {
			Action<DateTimeRangeResource> add = x => { containers2.Add(create2(x)); containers3.Add(create3(x)); };
			Action<DateTimeRangeResource, int> insert = (x, i) => { containers2.Insert(i, create2(x)); containers3.Insert(i, create3(x)); };
			Action<int> remove = i => { containers2.RemoveAt(i); containers3.RemoveAt(i); };
			BuildIncrementallyCore(newIntervalResources, containers1, create1, add, insert, remove, null, false);
		}
		/// <summary>
		/// Example: containers [A,B,C] with new items [A,C]: at i=0 A matches and is kept; at i=1 C
		/// differs from B, so a new C is inserted, giving [A,C,B,C]; the trailing loop then removes
		/// indexes 2 and 3, leaving [A,C].
		/// </summary>
		static void BuildIncrementallyCore<T>(List<DateTimeRangeResource> newIntervalResources, IList<T> containers, Func<DateTimeRangeResource, T> createContainerHandler, Action<DateTimeRangeResource> add, Action<DateTimeRangeResource, int> insert, Action<int> remove, Action<T> update, bool replaceAllowed = false) where T : IIntervalResource {
			int newCount = newIntervalResources.Count;
			for (int i = 0; i < newCount; i++) {
				DateTimeRangeResource rr = newIntervalResources[i];
				if (containers.Count <= i) {
					containers.Add(createContainerHandler(rr));
					if (add != null)
						add(rr);
				} else {
					T visual = containers[i];
					// A container is reused only when both its interval and its resource equal the
					// new item's.
					if (rr.Equals(visual.Interval, visual.Resource)) {
						if (update != null)
							update(visual);
					} else if (rr.Resource.Equals(visual.Resource) && replaceAllowed)
						containers[i] = createContainerHandler(rr);
					else {
						// The old container at i shifts to i+1, where it is compared with the next
						// new item.
						containers.Insert(i, createContainerHandler(rr));
						if (insert != null)
							insert(rr, i);
					}
				}
			}
			int oldCount = containers.Count;
			for (int i = newCount; i < oldCount; i++) {
				// Removing at newCount each time drops every container past the new count, from
				// the front of that tail.
				containers.RemoveAt(newCount);
				if (remove != null)
					remove(newCount);
			}
		}
		#endregion
	}
}
