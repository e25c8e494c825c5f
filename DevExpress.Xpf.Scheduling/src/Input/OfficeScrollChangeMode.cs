/*
 * Four scroll change modes; Offset is the zero default.
 */
namespace DevExpress.Xpf.Scheduling.Input {
	enum OfficeScrollChangeMode {
		Offset,
		Line,
		Endless,
		HandleOffCenter
	}
}
