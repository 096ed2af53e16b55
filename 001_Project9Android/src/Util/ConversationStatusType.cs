/*
 * Conversation states 0 to 4; Pending, value 0, is the default.
 */
namespace Project9Android.Util
{
    public enum ConversationStatusType
    {
        Pending = 0,
        Closed = 1,
        WaitingOnMember =2,
        WaitingOnLeader =3,
        MarkedItHasAnswer =4
    }
}
