/*
 * Immutable pair of a key and its modifiers for use as a hash key. Equality compares both values.
 */
using System.Windows.Input;
namespace DevExpress.Xpf.Scheduling.Internal {
	class KeyGestureHash {
		#region fields
		readonly Key key;
		readonly ModifierKeys modifierKeys;
		#endregion
		public KeyGestureHash(Key key)
			: this(key, ModifierKeys.None) {
		}
		public KeyGestureHash(Key key, ModifierKeys modifierKeys) {
			this.key = key;
			this.modifierKeys = modifierKeys;
		}
		#region properties
		public Key Key {
			get { return key; }
		}
		public ModifierKeys ModifierKeys {
			get { return modifierKeys; }
		}
		#endregion
		#region overrides
		public override bool Equals(object obj) {
			KeyGestureHash hash = obj as KeyGestureHash;
			if (hash == null)
				return false;
			return hash.Key == Key && hash.ModifierKeys == ModifierKeys;
		}
		public override int GetHashCode() {
			// Shifts the key 20 bits left and adds the modifiers, e.g. key value 44 with modifiers
			// 2 gives 46137344 + 2 = 46137346.
			return (((int)Key) << 20) + (int)ModifierKeys;
		}
		#endregion
	}
}
