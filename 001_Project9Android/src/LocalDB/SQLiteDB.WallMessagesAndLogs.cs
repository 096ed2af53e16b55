/*
 * Stores and reads app data in the local SQLite database through the partial class's shared
 * connection `conn`. It handles activity records with their questions and options, conversation
 * messages, articles, analytics rows and error logs. Most calls block on the async API by reading
 * `.Result`, so their work is finished when the method returns. The batch methods look up which
 * incoming Ids already exist, insert the new rows and update the existing ones. Most methods catch
 * exceptions, log them to the console (often also through BlackBox.LogError) and return false,
 * null or an empty result; the others rethrow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Project9Entities.Entities;
using Project9Entities.Helpers;
using Project9Entities.OperationalEntities;
using SQLite;
using Project9Android.Util;
using Project9Web.Entities;

namespace Project9Android.LocalDB
{
    public partial class SQLiteDB 
    {
        #region OptionModel
        /// <summary>
        /// Deletes the given options in one statement by Id; a null or empty list runs no SQL, and
        /// errors are logged, not thrown.
        /// </summary>
        internal void DeleteOptions(List<OptionModel> options)
        {
            try
            {
                if (options != null && options.Count > 0)
                {
                    // Each Id is quoted and the quoted Ids are joined with commas, so Ids a and b
                    // become 'a','b' and the statement reads delete from OptionModel where Id
                    // IN('a','b').
                    string ids = string.Join(",", options
                           .Select(m => ("'" + m.Id + "'")).ToList());
                    var outPutModel = conn.ExecuteAsync("delete from OptionModel where Id IN(" + ids + ")").Result;
                }
            }
            catch (Exception ex)
            {
                BlackBox.LogError("SQLiteDB", "DeleteOptions", ex);
                Console.WriteLine("SQLITE ERROR in DeleteOptions" + ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Upserts a batch of activities. Existing rows keep their stored engagement counters, and
        /// all other fields come from the incoming objects. The result is true in every path,
        /// including when an exception is caught, so callers cannot tell success from failure by
        /// the return value.
        /// </summary>
        internal bool DeleteAndInsertActivity2PersonClient(List<Activity2PersonClientModel> activity2PersonData)
        {
            List<Activity2PersonClientModel> resultModel = null;
            try
            {
                if (activity2PersonData == null || activity2PersonData.Count <= 0)
                {
                    return true;
                }

                // Builds a quoted, comma-separated Id list, for example 'x','y', for the IN clause
                // that finds which incoming activities are already stored.
                string ids = string.Join(",", activity2PersonData
                    .Select(m => ("'" + m.Id + "'")).ToList());

                resultModel = conn.QueryAsync<Activity2PersonClientModel>
                    ("Select * from Activity2PersonClientModel where Id IN(" + ids + ")").Result;

                // If none of the Ids are stored yet, the whole batch is inserted at once and the
                // split below is skipped.
                if (resultModel == null || resultModel.Count <= 0)
                {
                    var outPutModel = conn.InsertAllAsync(activity2PersonData).Result;
                }
                else
                {
                    // This string holds the stored Ids in the same quoted form. The two filters
                    // below decide membership by searching it for each incoming Id's text.
                    string resultModelIds = string.Join(",", resultModel
                    .Select(m => ("'" + m.Id + "'")).ToList());

                    // An incoming activity is new when its Id text does not appear in the
                    // stored-Id string.
                    List<Activity2PersonClientModel> newActivities = activity2PersonData
                        .Where(m => !resultModelIds.Contains(m.Id.ToString())).ToList();

                    List<Activity2PersonClientModel> oldActivities = activity2PersonData
                        .Where(m => resultModelIds.Contains(m.Id.ToString())).ToList();

                    if (newActivities != null && newActivities.Count > 0)
                    {
                        var outPutModel = conn.InsertAllAsync(newActivities).Result;
                    }
                    if (oldActivities != null && oldActivities.Count > 0)
                    {
                        // All is used only to walk the lists. Each lambda returns true, so every
                        // stored row and every matching incoming object is visited.
                        resultModel.All(arg =>
                        {
                            oldActivities
                            .Where(m => m.Id == arg.Id)
                            .All(n =>
                            {
                                // The counters are copied from the stored row onto the incoming
                                // object before the update. For example, if the stored LikesCount
                                // is 12 and the incoming one is 0, the row is written back with
                                // 12.
                                n.LikesCount = arg.LikesCount;
                                n.SharesCount = arg.SharesCount;
                                n.CommentsCount = arg.CommentsCount;
                                n.VotesCount = arg.VotesCount;
                                n.ActualReachCount = arg.ActualReachCount;
                                n.ActualEngagedCount = arg.ActualEngagedCount;
                                n.PotentialReachCount = arg.PotentialReachCount;
                                return true;
                            });
                            return true;
                        });
                        // UpdateAllAsync writes the incoming objects, with their stored counters
                        // restored, over the existing rows by primary key.
                        var outPutModel = conn.UpdateAllAsync(oldActivities).Result;
                    }
                }
            }
            catch (Exception ex)
            {
                BlackBox.LogError("SQLiteDB", "DeleteAndInsertActivity2PersonClient", ex);
                Console.WriteLine("SQLITE ERROR in DeleteAndInsertActivity2PersonClient" + ex.Message);
                return true;
            }
            return true;
        }


        /// <summary>
        /// Inserts the activity, then its questions, then its options from one helper. Each part is
        /// skipped when it is null. If an insert throws, the later inserts do not run, the earlier
        /// ones stay, and the error is only printed.
        /// </summary>
        internal void InsertActivity2PersonClient(ClientResponseHelper helper)
        {
            try
            {
                Activity2PersonClientModel activity = helper.Activity;
                if (activity != null)
                {
                    var outPutModel = conn.InsertAsync(activity).Result;
                }
                List<Question> questions = helper.Questions;
                if (questions != null)
                {
                    var outPutModel = conn.InsertAllAsync(questions).Result;
                }
                List<OptionModel> options = helper.Options;
                if (options != null)
                {
                    var outPutModel = conn.InsertAllAsync(options).Result;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("SQLITE ERROR in InsertActivity2PersonClient : ActivityHelper" + ex.Message);
            }
        }

        /// <summary>
        /// Writes the whole activity row by primary key. The result is true when the update call
        /// completes and false when it throws.
        /// </summary>
        public bool UpdateActivity2PersonModelWithAudioLocalPath(Activity2PersonClientModel activity)
        {
            try
            {
                var outPutModel = conn.UpdateAsync(activity).Result;
            }
            catch (Exception ex)
            {
                Console.WriteLine("SQLITE ERROR in UpdateActivity2PersonModelWithAudioLocalPath" + ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Writes the whole activity row by primary key, the same way as the audio-path update,
        /// returning false only when the call throws.
        /// </summary>
        public bool UpdateActivity2PersonModelBlogHide(Activity2PersonClientModel activity)
        {
            try
            {
                var outPutModel = conn.UpdateAsync(activity).Result;
            }
            catch (Exception ex)
            {
                Console.WriteLine("SQLITE ERROR in UpdateActivity2PersonModelBlogHide" + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clears the chat, activity and response tables in that order.
        /// </summary>
        internal void DeleteSQLiteTable()
        {
            try
            {
                // Unlike the other methods, these three tasks are not read with .Result, so the
                // method does not wait for the deletes to finish.
                conn.ExecuteAsync("delete from Chat2Person");
                conn.ExecuteAsync("delete from Activity2PersonClientModel");
                conn.ExecuteAsync("delete from Response2ActivityClientModel");
            }
            catch (Exception ex)
            {
                Console.WriteLine("SQLITE ERROR in DeleteSQLiteTable" + ex.Message);
            }
        }

        #region Activity2Person
      
        /// <summary>
        /// Inserts a single activity. This overload passes any database exception back to the
        /// caller instead of logging it.
        /// </summary>
        internal void InsertActivity2PersonClient(Activity2PersonClientModel modelObj)
        {
            try
            {
                var outPutModel = conn.InsertAsync(modelObj).Result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Persists the changed status by writing the entire model row, matched on its primary key.
        /// </summary>
        internal void UpdateInboxMessageStatus(Activity2PersonClientModel model)
        {
            try
            {
                var outPutModel = conn.UpdateAsync(model).Result;
            }
            catch (Exception ex)
            {
                Console.WriteLine("SQLITE ERROR in UpdateInboxMessageStatus" + ex.Message);
            }
        }
        /// <summary>
        /// The DELETE runs through QueryAsync with Id bound as a parameter, and the returned list
        /// is discarded. The questions fetched for the same Id are then passed to DeleteQuestions.
        /// If the delete throws, the question cleanup is skipped.
        /// </summary>
        internal void DeleteActivity2PersonModel(Activity2PersonClientModel activity)
        {
            try
            {
                string query = "Delete from Activity2PersonClientModel where Id=?";
                string[] arguments = { activity.Id.ToString() };
                var activityModel = conn.QueryAsync<Activity2PersonClientModel>
                   (query, arguments).Result;
                DeleteQuestions(GetQuestions(activity.Id.ToString()));
             
            }
            catch (Exception ex)
            {
                Console.WriteLine("ERROR :: Create Or Delete Activity2Person" + ex.Message);
            }
        }
        /// <summary>
        /// Same as the model-based delete, but it takes the Id as a string. The string is bound
        /// directly to the statement and to the question lookup.
        /// </summary>
        internal void DeleteActivity2PersonModelByID(string activityID)
        {
            try
            {
                string query = "Delete from Activity2PersonClientModel where Id=?";
                string[] arguments = { activityID };
                var activityModel = conn.QueryAsync<Activity2PersonClientModel>
                   (query, arguments).Result;
                        
                DeleteQuestions(GetQuestions((activityID).ToString()));

            }
            catch (Exception ex)
            {
                Console.WriteLine("ERROR :: Create Or Delete Activity2Person based on ID" + ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// With a null or empty Id, every stored message is returned. Otherwise the Id is parsed as
        /// a Guid and only that activity's messages are returned. A badly formed Id throws a
        /// FormatException, which is caught, and an empty list is returned.
        /// </summary>
        internal List<Message> GetAllConversationMessages(string activityId = null )
        {
            List<Message> conversationMessages = new List<Message>();
            try
            {
                if (string.IsNullOrEmpty(activityId))
                {
                    conversationMessages = conn.Table<Message>().ToListAsync().Result.ToList();
                }
                else
                {
                    var resultModel = new Guid(activityId);
                    conversationMessages = conn.Table<Message>().Where(m => m.ActivityId == resultModel).ToListAsync().Result;
                }
                return conversationMessages;

            }
            catch (Exception ex)
            {
                Console.WriteLine("SQLITE ERROR in GetAllConversationMessages" + ex.Message);
            }
            return conversationMessages;
        }


        /// <summary>
        /// Parses the Id as a Guid and returns the first message with that Id, or null if there is
        /// none. A null or badly formed Id throws to the caller.
        /// </summary>
        internal Message GetConversationMessage(string messageId)
        {
            try
            {
                var messageGuid = new Guid(messageId);
                return conn.Table<Message>().Where(m => m.Id == messageGuid).FirstOrDefaultAsync().Result;
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        internal void InsertConversation(Message model)
        {
            try
            {
                var outPutModel = conn.InsertAsync(model).Result;
            }
            catch (Exception ex)
            {
                Console.WriteLine("ERROR :: InsertConversation" + ex.Message);
            }
        }

        internal void UpdateConversation(Activity2PersonClientModel model)
        {
           
        }

        /// <summary>
        /// Saves one log entry; failures are printed only, since logging them through BlackBox
        /// would write back into this same table.
        /// </summary>
        internal void InsertLog(BlackBoxModel obj)
        {
            try
            {
                var result = conn.InsertAsync(obj).Result;
            }
            catch (Exception ex)
            {
                Console.WriteLine("ERROR IN :: InsertLog() " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the logs whose SyncStatus text differs from the enum name COMPLETE. The result
        /// is null if the query throws.
        /// </summary>
        internal List<BlackBoxModel> GetAllLogs()
        {
            List<BlackBoxModel> logs = null;
            try
            {
                var syncStatus = SyncStatus.COMPLETE.ToString();
                logs = conn.Table<BlackBoxModel>().Where(m => m.SyncStatus != syncStatus).ToListAsync().Result;
                return logs;
            }
            catch (Exception ex)
            {
                Console.WriteLine("SQLITE ERROR in GetAllLogs() " + ex.Message);
            }
            return logs;
        }

        /// <summary>
        /// Removes every log row through QueryAsync, returning true on success and false when the
        /// statement throws.
        /// </summary>
        internal bool ClearAllLogs()
        {
            try
            {
                var result = conn.QueryAsync<BlackBoxModel>("Delete from BlackBoxModel").Result;
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("SQLITE ERROR in ClearAllLogs() " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Sets every log row to COMPLETE in one statement. This also covers rows inserted after an
        /// earlier GetAllLogs read, so those rows drop out of the next GetAllLogs result as well.
        /// </summary>
        internal void UpdateLogsStatus()
        {
            try
            {
                string syncStatus = SyncStatus.COMPLETE.ToString();
                var logs = conn.QueryAsync<BlackBoxModel>("Update BlackBoxModel set SyncStatus= '" + syncStatus + "'").Result;
               
            }
            catch (Exception ex)
            {
                Console.WriteLine("SQLITE ERROR in UpdateLogsStatus() " + ex.Message);
                BlackBox.LogError("SQLITE DB", "UpdateLogsStatus", ex);
            }
        }

        internal void ClearLogsFromDate(DateTime dateTime)
        {
            
        }

        /// <summary>
        /// The arguments array must follow the placeholder order, status first and Id second. The
        /// update runs through QueryAsync, and the result is false only when it throws.
        /// </summary>
        internal bool UpdateConversationStatus(string activityId, string status)
        {
            string query = "Update Activity2PersonClientModel set Status=? where Id=?";
            string[] arguments = { status, activityId };
            try
            {
                var resultModel = conn.QueryAsync<Activity2PersonClientModel>
                   (query, arguments).Result;
            }
            catch (Exception ex)
            {
                BlackBox.LogError("SQLITE DB", "UpdateConversationStatus", ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Inserts the incoming messages whose Ids are not stored yet. A null or empty list returns
        /// true at once, and any caught exception returns false.
        /// </summary>
        internal bool DeleteAndInsertMessages(List<Message> messages)
        {
            List<Message> resultModel = null;
            try
            {
                if (messages == null || messages.Count <= 0)
                {
                    return true;
                }
                // Quotes and joins the message Ids, for example 'm1','m2', to look up which ones
                // are already in the Message table.
                string ids = string.Join(",", messages
                    .Select(m => ("'" + m.Id + "'")).ToList());
                resultModel = conn.QueryAsync<Message>
                    ("Select * from Message where Id IN(" + ids + ")").Result;
                if (resultModel == null || resultModel.Count <= 0)
                {
                    var outPutModel = conn.InsertAllAsync(messages).Result;
                }
                else
                {
                    string resultModelIds = string.Join(",", resultModel
                    .Select(m => ("'" + m.Id + "'")).ToList());

                    // The new and existing lists are split by searching the stored-Id string for
                    // each message Id's text.
                    List<Message> newMessages = messages.Where(m => !resultModelIds.Contains(m.Id.ToString())).ToList();
                    List<Message> oldMessages = messages.Where(m => resultModelIds.Contains(m.Id.ToString())).ToList();
                    if (newMessages != null && newMessages.Count > 0)
                    {
                        var outPutModel = conn.InsertAllAsync(newMessages).Result;
                    }
                    if (oldMessages != null && oldMessages.Count > 0)
                    {
                        var outPutModel = oldMessages.Count;
                    }
                }
            }
            catch (Exception ex)
            {
                BlackBox.LogError("SQLiteDB", "DeleteAndInsertMessages", ex);
                Console.WriteLine("SQLITE ERROR in DeleteAndInsertMessages" + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes the activity row first and then the message, each matched by primary key and
        /// each skipped when null. The result is false if either delete throws.
        /// </summary>
        internal bool DeleteMessages(Message message, Activity2PersonClientModel activityModel)
        {
           try
            {
                if(activityModel != null)
                {
                    var outPutModel = conn.DeleteAsync(activityModel).Result;
                }
                if (message != null)
                {
                    var outPutModel = conn.DeleteAsync(message).Result;
                }
            }
             catch (Exception ex)
            {
                BlackBox.LogError("SQLiteDB", "DeleteMessages", ex);
                Console.WriteLine("SQLITE ERROR in DeleteMessages" + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Upserts a batch of articles. Unlike the activity upsert, existing rows are overwritten
        /// entirely with the incoming values. An empty or null list returns true, and a caught
        /// exception returns false.
        /// </summary>
        internal bool DeleteAndInsertArticles(List<Article> articles)
        {
            List<Article> resultModel = null;

            try
            {
                if (articles == null || articles.Count <= 0)
                {
                    return true;
                }
                // Builds the quoted Id list, for example 'a1','a2', for the lookup of articles
                // that are already stored.
                string ids = string.Join(",", articles
                    .Select(m => ("'" + m.Id + "'")).ToList());
                resultModel = conn.QueryAsync<Article>
                    ("Select * from Article where Id IN(" + ids + ")").Result;
                // When none of the Ids exist, the whole list is inserted and the new/existing
                // split is skipped.
                if (resultModel == null || resultModel.Count <= 0)
                {
                    var outPutModel = conn.InsertAllAsync(articles).Result;
                }
                else
                {
                    string resultModelIds = string.Join(",", resultModel
                    .Select(m => ("'" + m.Id + "'")).ToList());

                    List<Article> newArticles = articles
                        .Where(m => !resultModelIds.Contains(m.Id.ToString())).ToList();

                    List<Article> oldArticles = articles
                        .Where(m => resultModelIds.Contains(m.Id.ToString())).ToList();

                    if (newArticles != null && newArticles.Count > 0)
                    {
                        var outPutModel = conn.InsertAllAsync(newArticles).Result;
                    }
                    if (oldArticles != null && oldArticles.Count > 0)
                    {
                        var outPutModel = conn.UpdateAllAsync(oldArticles).Result;
                    }
                }
            }
            catch (Exception ex)
            {
                BlackBox.LogError("SQLiteDB", "DeleteAndInsertArticles", ex);
                Console.WriteLine("SQLITE ERROR in DeleteAndInsertArticles" + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the given options back by primary key. A null or empty option list returns true
        /// without touching the database.
        /// </summary>
        internal bool QuestionsStatus(List<string> values, List<OptionModel> options, bool isError = false)
        {
            try
            {
                if (options == null || options.Count <= 0)
                {
                    return true;
                }
                var outPutModel = conn.UpdateAllAsync(options).Result;
            }
            catch (Exception ex)
            {
                BlackBox.LogError("SQLiteDB", "QuestionsStatus", ex);
                Console.WriteLine("SQLITE ERROR in QuestionsStatus" + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the whole Analytic2Activity table; the result is null when the read throws.
        /// </summary>
        internal List<Analytic2Activity> GetAnalytics()
        {
            List<Analytic2Activity> analytics = null;

            try
            {
                analytics = conn.Table<Analytic2Activity>().ToListAsync().Result;

            }
            catch (Exception ex)
            {
                BlackBox.LogError("SQLiteDB", "GetAnalytics", ex);
                Console.WriteLine("SQLITE ERROR in GetAnalytics" + ex.Message);
            }
            return analytics;
        }

        /// <summary>
        /// The action type is matched case-insensitively by lowering both sides, so Poll and poll
        /// select the same rows. The rows are sorted newest first by CreatedDateTime, and the
        /// result is null if the query throws.
        /// </summary>
        internal List<Activity2PersonClientModel> GetActivitiesDataByActionType(string actionType)
        {
            List<Activity2PersonClientModel> loadData = null;
            try
            {
                loadData = conn.Table<Activity2PersonClientModel>()
                    .Where(m => m.ActionType.ToLower() == actionType.ToLower())
                    .OrderByDescending(m => m.CreatedDateTime).ToListAsync().Result;

            }
            catch (Exception ex)
            {
                BlackBox.LogError("SQLiteDB", "GetActivitiesDataByActionType", ex);
                Console.WriteLine("SQLITE ERROR in GetActivitiesDataByActionType" + ex.Message);
            }
            return loadData;
        }

        /// <summary>
        /// Returns every stored article, or null when the read fails.
        /// </summary>
        internal List<Article> GetAllArticlesData()
        {
            List<Article> articles = null;
            try
            {
                articles = conn.Table<Article>().ToListAsync().Result;
            }
            catch (Exception ex)
            {
                BlackBox.LogError("SQLiteDB", "GetAllArticlesData", ex);
                Console.WriteLine("SQLITE ERROR in GetAllArticlesData" + ex.Message);
            }
            return articles;
        }

        /// <summary>
        /// Inserts one article, returning true if the insert completes and false if it throws, for
        /// example on a duplicate primary key.
        /// </summary>
        internal bool InsertArticle(Article article)
        {
            try
            {
                var result = conn.InsertAsync(article).Result;
            }
            catch (Exception ex)
            {
                BlackBox.LogError("SQLiteDB", "InsertArticle", ex);
                Console.WriteLine("SQLITE ERROR in InsertArticle" + ex.Message);
                return false;
            }
            return true;
        }
    }

}
