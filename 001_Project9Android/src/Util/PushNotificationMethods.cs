/*
 * Push notification methods numbered 1 to 5; no member is 0.
 */
namespace Project9Android.Util
{
    public enum PushNotificationMethods
    {
       Receive = 1,
       AcknowledgeChatReached,
       AcknowledgeChatRead,
       ActivityFound,
       InboxMessageSent
    }
}
