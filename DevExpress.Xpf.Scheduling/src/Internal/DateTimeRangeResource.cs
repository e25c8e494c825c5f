/*
 * Pairs a time range with a resource and compares by value, so two instances holding an equal
 * interval and resource count as equal.
 */
using System;
using DevExpress.Mvvm;
namespace DevExpress.Xpf.Scheduling.Internal {
	class DateTimeRangeResource {
		DateTimeRange interval;
		ResourceItem resource;
		bool hashCodeIsSet;
		int hashCode;
		public static bool operator == (DateTimeRangeResource x, DateTimeRangeResource y) {
			// Two nulls are equal, a null and a non-null are not, and otherwise the value Equals
			// decides.
			return ReferenceEquals(x, null) ? ReferenceEquals(y, null) : !ReferenceEquals(y, null) && x.Equals(y);
		}
		public static bool operator != (DateTimeRangeResource x, DateTimeRangeResource y) {
			return ReferenceEquals(x, null) ? !ReferenceEquals(y, null) : ReferenceEquals(y, null) || !x.Equals(y);
		}
		public DateTimeRangeResource(DateTimeRange interval, ResourceItem resource) {
			this.interval = interval;
			// A null resource is stored as ResourceItemEmpty.Resource, so the Equals and
			// GetHashCode calls below always have a resource object to call on.
			this.resource = resource ?? ResourceItemEmpty.Resource;
		}
		public DateTimeRange Interval { get { return interval; } }
		public ResourceItem Resource { get { return resource; } }
		public override int GetHashCode() {
			// The hash is computed on first use and cached. Both fields are set only in the
			// constructor, so the cached value stays valid.
			if(hashCodeIsSet)
				return hashCode;
			hashCode = interval.GetHashCode() ^ resource.GetHashCode();
			hashCodeIsSet = true;
			return hashCode;
		}
		public bool Equals(DateTimeRange interval, ResourceItem resource) {
			return this.interval == interval && this.resource.Equals(resource);
		}
		public bool Equals(DateTimeRangeResource other) {
			return Equals(other.interval, other.resource);
		}
		public override bool Equals(object obj) {
			return obj != null && obj is DateTimeRangeResource && Equals((DateTimeRangeResource)obj);
		}
		public override string ToString() {
			return String.Format("{0}, {1}", Interval, Resource.Caption);
		}
	}
}
