/*
 * Four directions with distinct single-bit values 1, 2, 4 and 8.
 */
namespace DevExpress.Xpf.Scheduling {
    public enum Direction {
        Left = 0x01,
        Right = 0x02,
        Up = 0x04,
        Down = 0x08,
    }
}
