namespace MELRERO.Common.Models.Chat
{
    /// <summary>
    /// The network a chat contact comes from, read from the domain of its Jid.
    /// </summary>
    public enum ContactType
    {
        Xmpp,
        Facebook,
        Aim,
        Yahoo,
        Google,
        MobileReplay
    }
}
