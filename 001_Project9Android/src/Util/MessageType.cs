/*
 * Message kinds by direction and media, numbered 0 to 3 by position.
 */
namespace Project9Android.Util
{
    public enum MessageType
    {
        Incoming,Outgoing,MediaOutgoing,MediaIncoming
    }
}
