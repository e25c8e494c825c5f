/*
 * Which end of an appointment is resized: start or end.
 */
namespace DevExpress.Xpf.Scheduling {
	public enum ResizeHandle {
		Start,
		End
	}
}
