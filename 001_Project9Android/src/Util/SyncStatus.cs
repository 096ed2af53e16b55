/*
 * Sync states: PENDING 0, the default, and COMPLETE 1.
 */
namespace Project9Android.Util
{
    public enum SyncStatus
    {
        PENDING,
        COMPLETE
    }
}
