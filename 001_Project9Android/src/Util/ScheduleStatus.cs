/*
 * Schedule states by position, Active 0 through InProgress 4; Active is default.
 */
namespace Project9Android.Util {
    public enum ScheduleStatus {
        Active,InActive,Closed,Completed,InProgress
    }
}
