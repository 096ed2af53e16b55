/*
 * Conversation kinds: Query is 0 and default, Feedback is 1.
 */
namespace Project9Android.Util
{
    public enum ConverseType
    {
        Query=0,
        Feedback=1
    }
}
