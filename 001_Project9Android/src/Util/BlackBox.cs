/*
 * Records errors and free-text comments as rows in the local SQLite log through
 * SQLiteDB.Instance.InsertLog. Each row is stamped with local time, a log type, the caller's
 * screen and method names, and a pending sync status. Both methods catch storage failures and
 * write them to the console instead of throwing, so logging never interrupts the caller.
 */
using System;
using Project9Entities.Entities;
using Project9Android.LocalDB;

namespace Project9Android.Util
{
    public class BlackBox
    {
        public static bool LogError(string screenName, string methodName, Exception e)
        {

            try
            {
                // Joins the message, inner exception and stack trace with newline separators; a
                // null InnerException adds nothing between the separators.
                string innerMessage = e.Message + " \n " + e.InnerException + " \n " + e.StackTrace;

                BlackBoxModel errorModel = new BlackBoxModel()
                {
                    CreatedDateTime = DateTime.Now,
                    LogType = LogType.ERROR.ToString(),
                    ScreenName = screenName,
                    MethodName = methodName,
                    SyncStatus = SyncStatus.PENDING.ToString(),
                    Message = innerMessage
                };


                SQLiteDB.Instance.InsertLog(errorModel);

            }
            catch (Exception conError)
            {
                Console.WriteLine("Error occured in  Errorlogger() " + conError.ToString());
            }

            // Returns true even when the insert threw, unlike Comment, which returns false on
            // failure.
            return true;
        }


        public static bool Comment(string screenName, string methodName, string message)
        {
            try
            {
                BlackBoxModel commentModel = new BlackBoxModel()
                {
                    CreatedDateTime = DateTime.Now,
                    LogType = LogType.COMMENT.ToString(),
                    ScreenName = screenName,
                    MethodName = methodName,
                    SyncStatus = SyncStatus.PENDING.ToString(),
                    Message = message

                };


                SQLiteDB.Instance.InsertLog(commentModel);

            }
            catch (Exception conError)
            {
                Console.WriteLine("Error occured in  Comment() " + conError.ToString());
                return false;
            }
            return true;
        }

    }
}
