/*
 * Reads and writes chat messages, media transfer lists, and activity questions and options in the
 * app's local SQLite store through the shared async connection conn, blocking on each task's
 * Result so every method returns synchronously. Chat methods change the status, key or file state
 * of Chat2Person rows, and the media queries select image, video and audio messages whose
 * FileStatus differs from DeafultOrDownloaded. Question and option methods merge an incoming list
 * into their table, inserting unknown ids and updating known ones, then return the whole table.
 * DeleteDB resets the connection pool, nulls sqliteDb and conn and removes the database file, so
 * any later call through conn needs it assigned again first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Project9Entities.OperationalEntities;
using Project9Android.Util;
using Project9Entities.Entities;

namespace Project9Android.LocalDB
{
    public partial class SQLiteDB
    {
        /// <summary>
        /// Writes back a message's media fields after a transfer. Status and FileStatus go into the
        /// SQL as numbers, and the five bound values fill the four ? in the set list and then the
        /// one in the where clause, so the argument order must stay as it is.
        /// </summary>
        internal void UpdateChatMediaFile(Chat2Person model)
        {
            try
            {
                string sql = "Update Chat2Person set Status=" + model.Status.ToString() + ",F8=?,Content=?,F3=?,FileStatus=" + model.FileStatus.ToString() + ",ThumbnailUrl=?" +
                             " where Id=?";
                int result = conn.ExecuteAsync(sql, model.F8, model.Content, model.F3, model.ThumbnailUrl, model.Id.ToString()).Result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Moves a row to a new key: the row is found by clientId, the id it was stored under, and
        /// gets model.Id together with model's FileStatus and Status.
        /// </summary>
        internal void UpdateChatMessageId(Chat2Person model, string clientId)
        {
            try
            {
                string sql = "Update Chat2Person set Id='" + model.Id + "',FileStatus=" + model.FileStatus.ToString() + ",Status=" + model.Status.ToString() +
                             " where Id=?";
                int result = conn.ExecuteAsync(sql, clientId).Result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sets the given status on each listed message that does not already have it. A null or
        /// empty list returns before any query. Example: ids a, b, c with status 2 where b already
        /// has status 2 loads and updates only a and c.
        /// </summary>
        internal void UpdateChatMessageStatusById(List<Guid> messageIds, int status)
        {
            try
            {
                Console.WriteLine("START - UpdateChatMessageStatusById :" + DateTime.Now.ToString());
                if (messageIds == null || messageIds.Count <= 0)
                    return;
                // Builds a quoted list such as 'a','b' for the IN clause.
                string ids = string.Join(",",messageIds.Select(m => ("'" + m + "'")));
                List<Chat2Person> chatMsgs = conn.QueryAsync<Chat2Person>("Select * from Chat2Person where Id IN(" + ids + ") and Status NOT IN(" + status + ")").Result;
                if (chatMsgs != null && chatMsgs.Count > 0)
                {
                    // The lambda returns true for every item, so All visits the whole list and
                    // sets status on each loaded row.
                    bool result = chatMsgs.All(m =>
                    {
                        m.Status = status;
                        return true;
                    });
                    // Writes the modified rows back in one call.
                    int r = conn.UpdateAllAsync(chatMsgs).Result;
                }
                Console.WriteLine("END - UpdateChatMessageStatusById :" + DateTime.Now.ToString ());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        internal void UpdateChatMsgFileStatus(Chat2Person model)
        {
            try
            {
                // Compares the creator's id text with the stored user id to tell the sender's own
                // message from a received one.
                if (model.CreatedByPersonId.ToString() == Utility.GetUserPreference("UserUniqueId"))
                {//from self that failed to upload,then simply remove it.then user can do same action again.
                    RemoveChatMessage(model.Id.ToString());
                }
                else
                {//for receiver,he can get same message again via socket
                    // Clears F6 and F7 and sets FileStatus to DeafultOrDownloaded, which drops the
                    // row from GetAllMediaMessages, since both overloads exclude that status.
                    int fileStatus = (int)ChatFileStatusEnum.DeafultOrDownloaded;
                    string sql = "Update Chat2Person set F6='" + string.Empty + "',F7='" + string.Empty + "', FileStatus=" + fileStatus +
                             " where Id=?";
                    List<Chat2Person> result = conn.QueryAsync<Chat2Person>(sql, model.Id.ToString()).Result;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the message with the given id, or null when no row matches. A messageId that is
        /// not a Guid string makes the constructor throw, and the exception is rethrown to the
        /// caller.
        /// </summary>
        internal Chat2Person GetChatMessage(string messageId)
        {
            try
            {
                Guid msgId = new Guid(messageId);
                Chat2Person chatMsgs = conn.Table<Chat2Person>().Where(m => m.Id == msgId).FirstOrDefaultAsync().Result;
                return chatMsgs;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Pages through media messages in every conversation that still have a pending file
        /// status. Example: skipCount 100 and takeCount 100 return the 101st to 200th matching
        /// rows.
        /// </summary>
        internal List<Chat2Person> GetAllMediaMessages(int skipCount = 0, int takeCount=100)
        {
            try
            {
                // The filter compares ContentTypeId against these three integer values and
                // FileStatus against the downloaded value.
                int imageType = (int)ViewType.Image;
                int videoType = (int)ViewType.Video;
                int audioType = (int)ViewType.Audio;
                int fileStatus = (int)ChatFileStatusEnum.DeafultOrDownloaded;
                List<Chat2Person> chatMsgs = conn.Table<Chat2Person>().Where(m =>
                                                                              m.FileStatus != fileStatus 
                                                                              && (m.ContentTypeId == imageType || m.ContentTypeId == videoType || m.ContentTypeId == audioType))
				                                                              .Skip(skipCount).Take(takeCount).ToListAsync().Result;          
                return chatMsgs;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// With an empty personId this returns the same paged list as the other overload. With a
        /// personId it returns media rows exchanged between that person and the current user in
        /// either direction, and skipCount and takeCount are not applied, so every matching row
        /// comes back. Exceptions are rethrown.
        /// </summary>
        internal List<Chat2Person> GetAllMediaMessages(string personId = "", int skipCount = 0,int takeCount=100)
        {
            List<Chat2Person> chatMsgs = null;
            try
            {
                int imageType = (int)ViewType.Image; 
                int videoType = (int)ViewType.Video; 
                int audioType = (int)ViewType.Audio;
                int fileStatus = (int)ChatFileStatusEnum.DeafultOrDownloaded;

                if (!string.IsNullOrEmpty(personId))
                {
                    Guid pid = new Guid(personId);
                    // The current user's id is read from the UserUniqueId preference and must
                    // parse as a Guid.
                    Guid uid = new Guid(((string)Utility.GetUserPreference("UserUniqueId")));

                    // A row matches when pid sent it to uid or uid sent it to pid.
                    chatMsgs = conn.Table<Chat2Person>().Where(m => 
                                m.FileStatus != fileStatus 
                                && ((m.CreatedByPersonId == pid && m.P2PPersonId == uid) || (m.CreatedByPersonId == uid && m.P2PPersonId == pid))
                                &&(m.ContentTypeId == imageType || m.ContentTypeId == videoType || m.ContentTypeId == audioType)).ToListAsync().Result;
                }
                else
                {
                    chatMsgs = conn.Table<Chat2Person>().Where(m =>m.FileStatus != fileStatus && 
                                (m.ContentTypeId == imageType || m.ContentTypeId == videoType || m.ContentTypeId == audioType))
                               .Skip(skipCount).Take(takeCount).ToListAsync().Result;               
                }

                return chatMsgs;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// ResetPool runs before the file is deleted, and sqliteDb and conn are cleared so no held
        /// connection refers to the removed file. Failures are only written to the console.
        /// </summary>
        internal void DeleteDB()
        {
            try
            {
                SQLite.SQLiteAsyncConnection.ResetPool();
                sqliteDb = null;
                conn = null;
                string folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                // The path leads from the Personal folder up one level into Library, where
                // Project9DB.db is expected.
                var dbPath = System.IO.Path.Combine(folder, "..", "Library", "Project9DB.db");
                if (System.IO.File.Exists(dbPath))
                {
                    System.IO.File.Delete(dbPath);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("SQLITE ERROR in DeleteDB" + ex.Message);
            }
        }

        /// <summary>
        /// Returns every Activity2PersonClientModel row. On error the list created at the start is
        /// returned, so callers get an empty list rather than null.
        /// </summary>
        internal List<Activity2PersonClientModel> GetActivity2PersonsData()
        {
            List<Activity2PersonClientModel> data = new List<Activity2PersonClientModel>();
            try
            {
                data = conn.Table<Activity2PersonClientModel>().ToListAsync().Result;
                return data;
            }
            catch (Exception ex)
            {
                Console.WriteLine("SQLITE ERROR in GetActivity2PersonsData" + ex.Message);
            }
            return data;
        }

        /// <summary>
        /// A null or empty activityId returns every question regardless of RecordState. Otherwise
        /// all rows are loaded and filtered in memory by ActivityId and a case-insensitive
        /// RecordState equal to Active. On error the result is null, for example when activityId is
        /// not a Guid string and at least one row is filtered.
        /// </summary>
        internal List<Question> GetQuestions(string activityId=null)
        {
            List<Question> result = null;
            try
            {
                if (string.IsNullOrEmpty(activityId))
                {
                    result = conn.Table<Question>().ToListAsync().Result;
                }
                else
                {
                    List<Question> questions = conn.Table<Question>().ToListAsync().Result;
                    result = questions.Where(m => m.ActivityId.Equals(new Guid(activityId)) && m.RecordState.ToUpper().Equals(RecordState.Active.ToString().ToUpper())).ToList();
                }
                return result;
            }
            catch (Exception ex)
            {
                Console.WriteLine("SQLITE ERROR in GetQuestions" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Mirrors GetQuestions for options: an empty id returns all rows, otherwise only active
        /// rows of that activity come back, and errors yield null.
        /// </summary>
        internal List<OptionModel> GetOptions(string activityId=null)
        {
            List<OptionModel> result = null;
            try
            {
                if (string.IsNullOrEmpty(activityId))
                {
                    result = conn.Table<OptionModel>().ToListAsync().Result;
                }
                else
                {
					List<OptionModel> options = conn.Table<OptionModel>().ToListAsync().Result;
					result = options.Where(m => m.ActivityId.Equals(new Guid(activityId)) && m.RecordState.ToUpper().Equals(RecordState.Active.ToString().ToUpper())).ToList();
                }
                return result;
            }
            catch (Exception ex)
            {
                Console.WriteLine("SQLITE ERROR in GetOptions" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Merges incoming questions into the table and returns the full table. A null or empty
        /// list returns the stored rows unchanged. Questions marked Delete are taken out of the
        /// list and removed along with their options, and the rest are inserted or updated by id.
        /// On error the failure is logged and whatever result held at that point is returned.
        /// </summary>
        internal List<Question> UpdateAndInsertQuestions(List<Question> questions)
        {
            List<Question> result = null;
            try
            {
                if (questions == null || questions.Count <= 0)
                {
                    return conn.Table<Question>().ToListAsync().Result;
                }

                // RecordState is compared to Delete without regard to case.
                List<Question> deleteQuestions = questions.Where(m => m.RecordState.ToLower() == RecordState.Delete.ToString().ToLower()).ToList();
                if (deleteQuestions != null && deleteQuestions.Count > 0)
                {
                    questions = questions.Where(m => m.RecordState.ToLower() != RecordState.Delete.ToString().ToLower()).ToList();
                    DeleteQuestions(deleteQuestions);
                }

                // Looks up which of the remaining ids already exist in the table.
                string ids = string.Join(",", questions.Select(m => "'" + m.Id.ToString() + "'").ToList());
                result = conn.QueryAsync<Question>("Select * from Question where Id IN(" + ids + ")").Result;

                if (result == null || result.Count <= 0)
                {  //no data available, insert all
                    int r = conn.InsertAllAsync(questions).Result;
                }
                else
                {//found some data, then update those data
                    string existingIds = string.Join(",", result.Select(m => "'" + m.Id.ToString() + "'").ToList());
                    // Rows are split by whether their id text appears in the joined string of
                    // found ids. Example: with 'a1','b2' found, incoming b2 is updated and c3 is
                    // inserted.
                    List<Question> notExistIn = questions.Where(m => !existingIds.Contains(m.Id.ToString())).ToList();
                    List<Question> existingIn = questions.Where(m => existingIds.Contains(m.Id.ToString())).ToList();
                    if (notExistIn != null && notExistIn.Count > 0)
                    {//first insert if those are not exists
                        int i = conn.InsertAllAsync(notExistIn).Result;
                    }
                    if (existingIn != null && existingIn.Count > 0)
                    {//update those that are already exists
                        int u = conn.UpdateAllAsync(existingIn).Result;
                    }
                }
                // Rereads the whole table so the caller gets every stored question, not only the
                // ones passed in.
                result = conn.Table<Question>().ToListAsync().Result;
            }
            catch (Exception ex)
            {
                BlackBox.LogError("SQLiteDB", "DeleteAndInsertQuestions", ex);
                Console.WriteLine("SQLITE ERROR in DeleteAndInsertQuestions" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Merges options the same way questions are merged. Options have no Delete step, so an
        /// option marked Delete is inserted or updated like any other.
        /// </summary>
        internal List<OptionModel> UpdateAndInsertOptions(List<OptionModel> options)
        {
            List<OptionModel> result = null;
            try
            {
                if (options == null || options.Count <= 0)
                {
                    return conn.Table<OptionModel>().ToListAsync().Result;
                }

                // Finds which incoming option ids are already stored.
                string ids = string.Join(",", options.Select(m => "'" + m.Id.ToString() + "'").ToList());
                result = conn.QueryAsync<OptionModel>("Select * from OptionModel where Id IN(" + ids + ")").Result;
                if (result == null || result.Count <= 0)
                {  //no data available, insert all
                    int r = conn.InsertAllAsync(options).Result;
                }
                else
                {//found some data, then update those data
                    string existingIds = string.Join(",", result.Select(m => "'" + m.Id.ToString() + "'").ToList());
					List<OptionModel> notExistIn = options.Where(m => !existingIds.Contains(m.Id.ToString())).ToList();
					List<OptionModel> existingIn = options.Where(m => existingIds.Contains(m.Id.ToString())).ToList();
                    if (notExistIn != null && notExistIn.Count > 0)
                    {//first insert if those are not exists
                        int i = conn.InsertAllAsync(notExistIn).Result;
                    }
                    if (existingIn != null && existingIn.Count > 0)
                    {//update those that are already exists
                        int u = conn.UpdateAllAsync(existingIn).Result;
                    }
                }
                // The whole option table is returned after the merge.
                result = conn.Table<OptionModel>().ToListAsync().Result;
            }
            catch (Exception ex)
            {
				BlackBox.LogError("SQLiteDB", "DeleteAndInsertOptions", ex);
                Console.WriteLine("SQLITE ERROR in DeleteAndInsertOptions" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Removes the options that reference the questions before removing the questions
        /// themselves, so no option row is left with a removed QuestionId. Errors are logged and
        /// not thrown, and if the first delete fails the second one does not run.
        /// </summary>
        internal void DeleteQuestions(List<Question> questions)
        {
            try
            {
                if (questions != null && questions.Count > 0)
                {
                    string ids = string.Join(",", questions.Select(m => "'" + m.Id.ToString() + "'").ToList());
                    int o = conn.ExecuteAsync("delete from OptionModel where QuestionId IN(" + ids + ")").Result;
                    int r = conn.ExecuteAsync("delete from Question where Id IN(" + ids + ")").Result;
                }
            }
            catch (Exception ex)
            {
                BlackBox.LogError("SQLiteDB", "DeleteQuestions", ex);
                Console.WriteLine("SQLITE ERROR in DeleteQuestions" + ex.Message);
            }
        }
    }
}
