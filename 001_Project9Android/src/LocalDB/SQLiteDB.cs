/*
 * Keeps one SQLite async connection to a local database file and offers blocking helpers for it.
 * The helpers insert and read geographic states and cities, store and page chat messages, and
 * update activity rows. Each call waits on its async task with .Result, so callers get results
 * synchronously. Locations are written as two numbers joined by a semicolon and split back into a
 * two-element double array when read. Bulk chat inserts first look up which ids are already stored
 * and return only the messages that were newly written. Callers reach all of this through
 * Instance, which creates the object and the connection on first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Project9Entities.Entities;
using Project9Entities.OperationalEntities;
using Project9Android.Util;

namespace Project9Android.LocalDB
{
    public partial class SQLiteDB
    {
        /// <summary>
        /// The one object that Instance hands out; it stays null until the first read of Instance.
        /// </summary>
        private static SQLiteDB sqliteDb;
        /// <summary>
        /// Shared by every method below and created inside Instance, so methods called through
        /// Instance always find it set.
        /// </summary>
        private static SQLite.SQLiteAsyncConnection conn;
        // the database that SQLiteHelper copies from the assets
        private static string databasePath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "Project9DB.db");

        /// <summary>
        /// The first access creates both the object and the connection; each later access returns
        /// the same object without touching the connection.
        /// </summary>
        internal static SQLiteDB Instance
        {
            get
            {
                if (sqliteDb == null)
                {
                    sqliteDb = new SQLiteDB();
                    // The connection is created once and reused for the life of the process.
                    if (conn == null)
                    {
                        // In sqlite-net, passing false for the second argument stores DateTime
                        // columns as text rather than ticks.
                        conn = new SQLite.SQLiteAsyncConnection(databasePath, false);
                    }
                }

                return sqliteDb;
            }
        }

        /// <summary>
        /// A null list returns with nothing written. Rows are inserted one at a time in list order,
        /// and there is no transaction, so a failure partway leaves the earlier rows stored.
        /// </summary>
        internal void InsertStates(List<GeoState> states)
        {
            string query = string.Empty;

            try
            {
                if (states == null)
                {
                    return;
                }

                foreach (var state in states)
                {
                    // A missing location becomes {0, 0}, so indexing [0] and [1] below cannot fail
                    // and the stored text is "0;0".
                    if (state.Location == null)
                    {
                        state.Location = new double[2];
                    }

                    query = "Insert Into GeoState(CountryCode,StateName,StateCode,Location,F5) Values(?,?,?,?,?)";
                    // For example, {12.5, 77.1} becomes "12.5;77.1". The same text is bound to
                    // both Location and F5, and F5 is the column that the read methods parse.
                    var location = state.Location[0] + ";" + state.Location[1];

                    // The insert runs through QueryAsync and the returned list is ignored. .Result
                    // blocks until this row is written before the loop moves on.
                    var r = conn.QueryAsync<GeoState>(query, state.CountryCode, state.StateName, state.StateCode, location, location).Result;
                }
            }
            catch (Exception ex)
            {
                // Any failure stops the loop and reaches the caller.
                throw ex;
            }

        }

        /// <summary>
        /// Uses the same pattern as InsertStates: a null list returns, a missing location becomes
        /// {0, 0}, and rows are written one by one in list order with no transaction.
        /// </summary>
        internal void InsertCities(List<GeoCity> cities)
        {
            string query = string.Empty;
            try
            {
                if (cities == null)
                {
                    return;
                }

                foreach (var city in cities)
                {
                    if (city.Location == null)
                    {
                        city.Location = new double[2];
                    }

                    query = "Insert Into GeoCity(CountryCode,CityName,StateCode,Location,F5) Values(?,?,?,?,?)";
                    // The text is joined as in InsertStates, so {3.0, 4.0} is stored as "3;4" in
                    // both Location and F5.
                    var location = city.Location[0] + ";" + city.Location[1];

                    var r = conn.QueryAsync<GeoCity>(query, city.CountryCode, city.CityName, city.StateCode, location, location).Result;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns an empty list when no rows match. Returns null when anything throws, because the
        /// error is only logged, so callers need to handle both results.
        /// </summary>
        internal List<GeoState> GetAllStatesOfCountry(string countryCode)
        {
            List<GeoState> models = null;
            string query = string.Empty;
            try
            {
                // Location is not selected. The coordinates are rebuilt only from F5.
                query = "select CountryCode,StateName,StateCode,F5 from GeoState where CountryCode=?";
                var args = new string[] { countryCode };
                var results = conn.QueryAsync<GeoState>(query, args).Result;

                // Each row is copied into a fresh GeoState. F5 "12.5;77.1" yields Location {12.5,
                // 77.1}, and an empty or null F5 yields a null Location.
                models = results.Select(x => new GeoState
                {
                    CountryCode = x.CountryCode,
                    StateName = x.StateName,
                    StateCode = x.StateCode,
                    Location = string.IsNullOrEmpty(x.F5) ? null : new double[]{
                        Convert.ToDouble(x.F5.Split(';')[0]),
                        Convert.ToDouble(x.F5.Split(';')[1])}
                }).ToList();

            }
            catch (Exception ex)
            {
                // The exception is swallowed here, and models stays null.
                Console.WriteLine("Error in GetAllStatesOfCountry message = " + ex.Message);
            }

            return models;
        }

        /// <summary>
        /// Rows must match both codes. The args array order must follow the placeholders: state
        /// first, then country.
        /// </summary>
        internal List<GeoCity> GetAllCitiesOfState(string stateCode, string countryCode)
        {
            List<GeoCity> models = null;
            string query = string.Empty;
            try
            {
                query = "select CountryCode,CityName,StateCode,F5 from GeoCity where StateCode=? and CountryCode=?";
                var args = new string[] { stateCode, countryCode };
                var results = conn.QueryAsync<GeoCity>(query, args).Result;

                // Only CountryCode, CityName and Location are copied into the returned objects.
                // Location is parsed from F5 in the same way as for states.
                models = results.Select(x => new GeoCity
                {
                    CountryCode = x.CountryCode,
                    CityName = x.CityName,
                    Location = string.IsNullOrEmpty(x.F5) ? null : new double[]{
                        Convert.ToDouble(x.F5.Split(';')[0]),
                        Convert.ToDouble(x.F5.Split(';')[1])}
                }).ToList();

            }
            catch (Exception ex)
            {
                // Errors are logged and null is returned instead of throwing.
                Console.WriteLine("Error in GetAllCitiesOfState message = " + ex.Message);
            }

            return models;
        }

        /// <summary>
        /// UpdateAllAsync updates each message row by its primary key. A null or empty list does
        /// nothing.
        /// </summary>
        internal void UpdateReadChatStatus(List<Chat2Person> chatModel)
        {
            string query = string.Empty;

            try
            {
                if (chatModel == null)
                {
                    return;
                }

                if (chatModel != null && chatModel.Count > 0)
                {
                    var result = conn.UpdateAllAsync(chatModel).Result;
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and passed to ExceptionHandler rather than rethrown, so
                // callers never see an exception from this method.
                Console.WriteLine("SQLITE ERROR in InsertChat2Person" + ex.Message);
                ExceptionHandler.Instance.HandleException(ex, null);
            }
        }

        /// <summary>
        /// type selects which column is changed. It is upper-cased first, so "vote" matches VOTE,
        /// and it defaults to HIDE. Some branches target the Activity2PersonClientModel table and
        /// others target Activity2Person1.
        /// </summary>
        internal void UpdateActivity2Person(Activity2PersonClientModel activity,string type= "HIDE")
        {
            string query = string.Empty;
            var args = new List<object>();
            try
            {
                if(!string.IsNullOrEmpty(type))
                {
                    type = type.ToUpper();
                }                

                // Literal values are written into the text of the statement. The placeholder
                // values in args are added in the order their ? markers appear.
                if (type == LandingPageContentTypes.HIDE.ToString())
                {
                    query = "Update Activity2PersonClientModel set F9='" + type + "' where Id=?";
                }
                else if (type == LandingPageContentTypes.FAVOURITES.ToString() || type == LandingPageContentTypes.REMOVEFAVOURITE.ToString())
                {
                    // FAVOURITES and REMOVEFAVOURITE both just copy activity.F9 into F9.
                    query = "Update Activity2PersonClientModel set F9=? where Id=?";
                    args.Add(activity.F9);
                }
                else if (type == LandingPageContentTypes.NONE.ToString() || type == LandingPageContentTypes.OFFERED.ToString())
                {
                    // NONE, OFFERED, FULLFIL and CLOSE each store the upper-cased type name in F2
                    // of Activity2Person1.
                    query = "Update Activity2Person1 set F2='" + type + "' where Id=?";
                }
                else if (type == LandingPageContentTypes.FULLFIL.ToString())
                {
                    query = "Update Activity2Person1 set F2='" + type + "' where Id=?";
                }
                else if (type == LandingPageContentTypes.CLOSE.ToString())
                {
                    query = "Update Activity2Person1 set F2='" + type + "' where Id=?";
                }
                else if (type == LandingPageContentTypes.UPDATETITLE.ToString())
                {
                }
                else if (type == LandingPageContentTypes.UPDATEDOB.ToString())
                {
                    // UPDATEDOB binds activity.F1 as the first placeholder.
                    query = "Update Activity2Person1 set F1=? where Id=?";
                    args.Add(activity.F1);
                }
                else if (type == LandingPageContentTypes.LIKE.ToString() || type == Analytic2ActionType.UnLike.ToString().ToUpper())
                {
                    query = "Update Activity2PersonClientModel set LikesCount='" + activity.LikesCount + "', F4=? where Id=?";
                    args.Add(activity.F4);
                }
                else if (type == LandingPageContentTypes.COMMENT.ToString())
                {
                    query = "Update Activity2PersonClientModel set CommentsCount='" + activity.CommentsCount + "' where Id=?";
                }
                else if (type ==LandingPageContentTypes.SHARE.ToString())
                {
                    query = "Update Activity2PersonClientModel set SharesCount='" + activity.SharesCount + "' where Id=?";
                }
                else if (type == LandingPageContentTypes.VOTE.ToString())
                {
                    // VOTE binds activity.F5 as the first placeholder.
                    query = "Update Activity2PersonClientModel set F5=? where Id=?";
                    args.Add(activity.F5);
                }
                else if (type == LandingPageContentTypes.ENGAGED.ToString())
                {
                    query = "Update Activity2PersonClientModel set ActualEngagedCount='" + activity.ActualEngagedCount + "' where Id=?";
                }
                else if (type == LandingPageContentTypes.REACHED.ToString())
                {
                    query = "Update Activity2PersonClientModel set ActualReachCount='" + activity.ActualReachCount + "' where Id=?";
                }
                
                // The id is added last because it always binds the final ?, the one in "where
                // Id=?". For example, VOTE binds args as [F5, Id].
                args.Add(activity.Id.ToString());
                var results = conn.QueryAsync<Activity2PersonClientModel>(query,args.ToArray()).Result;

            }
            catch (Exception ex)
            {
                Console.WriteLine("SQLITE ERROR in UpdateActivity2Person" + ex.Message);
                // The error is logged and then rethrown to the caller.
                throw ex;
            }
        }

        /// <summary>
        /// Works as an upsert. UpdateAsync returns the number of rows changed, and 0 means no row
        /// has this primary key yet, so the message is inserted instead.
        /// </summary>
        internal void InsertChat2Person(Chat2Person chatModel)
        {
            string query = string.Empty;

            try
            {
                var result = conn.UpdateAsync(chatModel).Result;

                if (result <= 0)
                {
                    result = conn.InsertAsync(chatModel).Result;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("SQLITE ERROR in InsertChat2Person " + ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Returns null for a null input. Otherwise it returns only the messages that were not
        /// already stored.
        /// </summary>
        internal List<Chat2Person> InsertAllChat2Person(List<Chat2Person> chatModel)
        {
            string query = string.Empty;
            List<Chat2Person> insertedMessages=null;

            try
            {
                if (chatModel == null)
                {
                    return insertedMessages;
                }
                
                // Builds a quoted, comma-separated id list such as 'a','b' for the IN clause.
                var existingIds = string.Join(",", chatModel.Select(m => "'" + m.Id + "'"));

                //Get all existing chat ids from sqlite
                var existingResult = conn.QueryAsync<Chat2Person>("select * from Chat2Person where id IN(" + existingIds + ")").Result;

                // The same variable is reused to hold the ids that are already stored.
                existingIds = string.Join(",", existingResult.Select(m => "'" + m.Id + "'"));

                // With nothing stored yet, every message has its CreatedDateTime converted to
                // local time, all of them are inserted, and the whole input list is returned.
                if (existingResult == null || existingResult.Count <= 0)
                {

                    // All is used here as a loop. The lambda always returns true, so every element
                    // is visited.
                    chatModel.All(state => { state.CreatedDateTime = state.CreatedDateTime.ToLocalTime(); return true; });

                    //insert all new chat in sqlite
                    var result = conn.InsertAllAsync(chatModel).Result;

                    //set the inserted messages in return object
                    insertedMessages = chatModel;
                }
                else
                {
                    // A message counts as new when its id text does not appear in the joined text
                    // of stored ids. The check uses string Contains on that text.
                    var insertedChats = chatModel.Where(m => !existingIds.Contains(m.Id.ToString())).ToList();
                    if (insertedChats != null && insertedChats.Count > 0)
                    {
                        // The local-time conversion runs over the whole chatModel list, not only
                        // over insertedChats.
                        chatModel.All(state => { state.CreatedDateTime = state.CreatedDateTime.ToLocalTime(); return true; });

                        //insert all only new chat in sqlite
                        var result1 = conn.InsertAllAsync(insertedChats).Result;
                       
                    }                   

                    //set the only new inserted messages in return object
                    insertedMessages = insertedChats;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("SQLITE ERROR in InsertChat2Person" + ex.Message);
                throw ex;
            }

            return insertedMessages;
        }

        /// <summary>
        /// personId matches either the sender or the recipient. Paging is done in memory after
        /// every matching row has been loaded.
        /// </summary>
        internal List<Chat2Person> GetChatMessages(string personId,string groupId,int skipCount=0,int totalCount=10)
        {
            List<Chat2Person> models = new List<Chat2Person>();
            string query = string.Empty;
            try
            {
                System.Console.Out.WriteLine("START : GetChatMessages :" + DateTime.Now.ToString());

                // groupId is used as a flag. Only the exact text "True" selects group messages,
                // and anything else selects direct messages.
                if (!string.IsNullOrEmpty(groupId) && groupId == "True")
                {
                    query = "select * from Chat2Person where (CreatedByPersonId=? or ToPersonId=?) and IsGroupMessage='1' ORDER BY CreatedDateTime DESC";
                }
                else
                {
                    query = "select * from Chat2Person where (CreatedByPersonId=? or ToPersonId=?) and IsGroupMessage='0' ORDER BY CreatedDateTime DESC";
                }

                // personId is bound twice, once for each ? in the OR.
                var results = conn.QueryAsync<Chat2Person>(query, personId, personId).Result;

                // The rows are sorted newest first. skipCount 10 with totalCount 10 returns the
                // 11th to 20th newest messages.
                models = results.Skip(skipCount).Take(totalCount).ToList();

                System.Console.Out.WriteLine("END : GetChatMessages :" + DateTime.Now.ToString());

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return models;
        }

        /// <summary>
        /// When both arguments are empty, the whole table is returned unfiltered and unordered.
        /// Otherwise personId must parse as a Guid, or the resulting exception is rethrown.
        /// </summary>
        internal List<Chat2Person> GetAllChatMessages(string personId, string groupId)
        {
            List<Chat2Person> models = new List<Chat2Person>();
            string query = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(personId) && string.IsNullOrEmpty(groupId))
                {
                    models = conn.Table<Chat2Person>().ToListAsync().Result;
                }
                else
                {
                    var personGuid = new Guid(personId);

                    // As in GetChatMessages, only "True" selects group messages. Both branches
                    // order the results newest first.
                    if (!string.IsNullOrEmpty(groupId) && groupId == "True")
                    {
                        models = conn.Table<Chat2Person>().Where(c => (c.CreatedByPersonId == personGuid || c.ToPersonId == personGuid) && c.IsGroupMessage == true).OrderByDescending(m => m.CreatedDateTime).ToListAsync().Result;
                    }
                    else
                    {
                        models = conn.Table<Chat2Person>().Where(c => (c.CreatedByPersonId == personGuid || c.ToPersonId == personGuid) && c.IsGroupMessage == false).OrderByDescending(m => m.CreatedDateTime).ToListAsync().Result;
                    }
                }            
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return models;
        }

        /// <summary>
        /// Returns null for a null or empty id, and also when no row has the id. A malformed id
        /// makes the Guid constructor throw, and that exception is rethrown.
        /// </summary>
        internal Activity2PersonClientModel GetActivity2PersonClientByActivityID(string id)
        {
            Activity2PersonClientModel activity = null;
            string query = string.Empty;
            try
            {                
                if (string.IsNullOrEmpty(id))
                {
                    return activity;
                }
                else
                {
                    // The id is parsed once outside the query so that the Where expression
                    // compares Guid values.
                    var activityId = new Guid(id);

                    activity = conn.Table<Activity2PersonClientModel>().Where(x => x.Id == activityId).FirstOrDefaultAsync().Result;                   
                    
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return activity;
        }
    }

    
}
