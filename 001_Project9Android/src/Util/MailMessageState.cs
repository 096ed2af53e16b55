/*
 * Mail states by position, Read 0 through ReplyAll 5; Read is default.
 */
namespace Project9Android.Util
{
    public enum MailMessageState
    {
        Read,
        UnRead,
        Pending,
        Reply,
        Forward,
        ReplyAll
    }
}
