/*
 * Sync targets by position: WALL 0, GROUP 1, CHAT 2.
 */
namespace Project9Android.Util
{
    public enum SyncType
    {
        WALL,GROUP,CHAT
    }
}
