namespace SYVIRIO.UserControls.Extensions
{
    /// <summary>
    /// Window messages that key handlers compare <c>Message.Msg</c> with.
    /// </summary>
    public static class Constants
    {
        public const int WM_KEYDOWN = 0x100;
        public const int WM_SYSKEYDOWN = 0x104;
    }
}
