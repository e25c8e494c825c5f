// Stand-in for the scheduler's image helper (DevExpress.XtraScheduler, outside code that no registry serves), written
// from 014's callers: a GDI+ image decoded from encoded bytes (PNG and the other formats GDI+ reads).
using System.Drawing;
using System.IO;

namespace DevExpress.XtraScheduler.Native {
	public static class SchedulerImageHelper {
		/// <summary>The image the bytes encode; null for no bytes.</summary>
		public static Image CreateImageFromBytes(byte[] data) {
			if(data == null || data.Length == 0) return null;
			using(MemoryStream stream = new MemoryStream(data))
				return new Bitmap(Image.FromStream(stream));
		}
	}
}
