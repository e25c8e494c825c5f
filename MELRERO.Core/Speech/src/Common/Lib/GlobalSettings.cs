namespace MELRERO.Common.Lib
{
    /// <summary>
    /// What the screens share while the program runs: the signed-in user, and the one SpeechOne client of the
    /// remote microphone call.
    /// </summary>
    public static class GlobalSettings
    {
        public static string UserId { get; set; }
        public static string Password { get; set; }
        public static bool RemoteMicConnected { get; set; }
        public static bool bDictMic { get; set; }
        public static bool bTransMic { get; set; }
        public static GarreRex.SpeechOne speechOneClient { get; set; } = new GarreRex.SpeechOne();
    }
}
