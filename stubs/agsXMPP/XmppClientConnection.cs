// Stand-in for agsXMPP's XmppClientConnection: the chat server can't be had, and the chat session only holds a
// connection (XmppSession.Client); nothing is sent through it.
namespace agsXMPP
{
    public class XmppClientConnection
    {
    }
}
