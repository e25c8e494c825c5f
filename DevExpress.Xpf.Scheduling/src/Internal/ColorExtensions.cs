/*
 * Converts WPF colors to and from packed integers: a 32-bit ARGB value with alpha in the high byte
 * on little-endian machines, and an OLE-style RGB value with red in the low byte that has no
 * alpha.
 */
using System;
using System.Windows.Media;

namespace DevExpress.Xpf.Scheduling.Internal {
	static class ColorExtensions {
		const int Win32RedShift = 0;
		const int Win32GreenShift = 8;
		const int Win32BlueShift = 16;
		public static Color Empty {
			get { return Color.FromArgb(0, 0, 0, 0); }
		}
		public static int ToArgb(this Color color) {
			return BitConverter.ToInt32(new byte[] { color.B, color.G, color.R, color.A }, 0);
		}
		public static int ToOle(this Color color) {
			// Red fills bits 0–7, green bits 8–15 and blue bits 16–23; alpha is dropped, and
			// FromOle restores it as 255.
			return color.R | color.G << Win32GreenShift | color.B << Win32BlueShift;
		}
		public static Color FromArgb(int argb) {
			byte[] bytes = BitConverter.GetBytes(argb);
			return Color.FromArgb(bytes[3], bytes[2], bytes[1], bytes[0]);
		}
		public static Color FromOle(int ole) {
			return Color.FromArgb(0xFF, (byte)(ole & 0xFF), (byte)((ole >> Win32GreenShift) & 0xFF), (byte)((ole >> Win32BlueShift) & 0xFF));
		}
	}
}
