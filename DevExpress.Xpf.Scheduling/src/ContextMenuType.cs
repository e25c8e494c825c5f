/*
 * Four context menu kinds: appointment, appointment drop, cell and time ruler.
 */
namespace DevExpress.Xpf.Scheduling {
    public enum ContextMenuType {
        AppointmentContextMenu, 
        AppointmentDropContextMenu, 
        CellContextMenu, 
        TimeRulerContextMenu 
    }
}
