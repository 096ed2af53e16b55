/*
 * Record states by position: Active 0, Delete 1, Update 2, Complete 3.
 */
namespace Project9Android.Util
{
    public enum RecordState
    {
        Active,Delete,Update,Complete
    }
}
