// Stand-in for DevExpress's argument checks (DevExpress, outside code that no registry serves), written from 014's
// callers.
using System;

namespace DevExpress {
	public static class Guard {
		public static void ArgumentNotNull(object value, string name) {
			if(value == null) throw new ArgumentNullException(name);
		}
	}
	public static class Exceptions {
		public static void ThrowArgumentException(string name, object value) {
			throw new ArgumentException("The value \"" + value + "\" is not valid for " + name + ".", name);
		}
		public static void ThrowArgumentNullException(string name) {
			throw new ArgumentNullException(name);
		}
	}
}

namespace DevExpress.Utils {
	public static class Guard {
		public static void ArgumentNotNull(object value, string name) { DevExpress.Guard.ArgumentNotNull(value, name); }
	}
}

namespace DevExpress.XtraScheduler.Native {
	public static class Exceptions {
		public static void ThrowArgumentException(string name, object value) { DevExpress.Exceptions.ThrowArgumentException(name, value); }
		public static void ThrowArgumentNullException(string name) { DevExpress.Exceptions.ThrowArgumentNullException(name); }
	}
}
