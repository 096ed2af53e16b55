/*
 * Reads and writes the app's local SQLite tables for the paged wall activity feed, saved
 * favourite, important, audio and video items in MyImportants, and Groups. Every call blocks on
 * the async connection through .Result, so each method runs synchronously on the caller's thread.
 * Group membership comes from the PERSONDATA preference, a JSON ISCUser whose AdminGroupIds and
 * MemberGroupIds hold group ids. Failures are handled differently per method: some log and return
 * null, some return an empty list, and the group writers rethrow.
 */
using Project9Entities.Entities;
using Project9Entities.OperationalEntities;
using Project9Android.Util;
using static Project9Entities.CommonEnums;
using System;
using System.Collections.Generic;
using System.Linq;
using Project9Android.Models;
using Project9Entities.Masters;
using Android.Util;
using Project9Entities;
using Newtonsoft.Json;

namespace Project9Android.LocalDB {
    public partial class SQLiteDB {
        /// <summary>
        /// Returns one page of activities, newest first; for example skipCount 50 and takeCount 50
        /// gives the 51st to 100th rows. Returns null if the query throws.
        /// </summary>
        internal List<Activity2PersonClientModel> GetLoadMoreData (int skipCount = 0, int takeCount = 50) {
            List<Project9Entities.OperationalEntities.Activity2PersonClientModel> activityList = null;
            try {
                var activityTypeList = Utility.GetWallTemplatesBasedOnRole("");
                var date = new DateTime(2017, 1, 9, 18, 50, 10);
                // A row is kept if its ActionType is in exceptActivityTypeList and it was created
                // after the fixed cutoff, or if its type is in the role-based template list, which
                // has no date limit.
                activityList = conn.Table<Activity2PersonClientModel>().Where(m=>(exceptActivityTypeList.Contains(m.ActionType) && m.CreatedDateTime>date)||activityTypeList.Contains(m.ActionType)).OrderByDescending(f => f.CreatedDateTime).Skip(skipCount).Take(takeCount).ToListAsync().Result;
            } catch (Exception ex) {
                BlackBox.LogError("SQLiteDB", "GetLoadMoreData", ex);
                System.Console.WriteLine ("SQLITE ERROR in GetLoadMoreData" + ex.Message);
            }
            return activityList;
        }
        /// <summary>
        /// Picks an action from Type, compared in lower case, so stored casing does not matter.
        /// Returns true unless an exception is caught, in which case it logs and returns false.
        /// </summary>
        internal bool InsertOrUpdateOrDeleteFavOrImp (Models.MyImportants myImportants) {
            var nResult = true;
            try {
                if (myImportants.Type.ToLower () == LandingPageContentTypes.FAVOURITES.ToString().ToLower() || myImportants.Type.ToLower () == LandingPageContentTypes.IMPORTANT.ToString().ToLower() || myImportants.Type.ToLower() == ChatContentType.VIDEO.ToString().ToLower()) {
                    // Favourite, important and video items are stored only as a MyImportants row.
                    var int1 = conn.InsertAsync (myImportants).Result;
                }
                else if (myImportants.Type.ToLower () == ChatContentType.AUDIO.ToString().ToLower()) {
                    var int1 = conn.InsertAsync (myImportants).Result;
                    // Audio also gets a Chat2Person row keyed by the activity id, with the URL in
                    // F6, the duration in F4 and the wall activity type in F9.
                    var int2 = conn.InsertAsync (new Chat2Person () { Id = myImportants.ActivityId, ContentTypeId = (int)ChatContentType.AUDIO, F6 = myImportants.Url, F4 = myImportants.Duration, F9 = ActivityType.WAll.ToString () }).Result;
                }
                    else if (myImportants.Type.ToLower() == LandingPageContentTypes.REMOVEAUDIOFILE.ToString().ToLower()) {
                // Blanks the activity's F3 before its saved rows are removed.
                UpdateAudioUrlPath(myImportants.ActivityId.ToString());
                var result = conn.QueryAsync<MyImportants>("Delete from MyImportants where ActivityId=?", myImportants.ActivityId.ToString()).Result;
              
            }
                else {
                    // Any other type counts as a removal and deletes every MyImportants row for
                    // the activity.
                    var result = conn.QueryAsync<MyImportants>("Delete from MyImportants where ActivityId=?", myImportants.ActivityId.ToString ()).Result;
                }
            } catch (Exception ex) {
                BlackBox.LogError("SQLiteDB", "InsertOrUpdateOrDeleteFavOrImp", ex);
                return false;
            }
            return nResult;
        }
        /// <summary>
        /// Returns only rows of the four stored kinds; returns null if the query fails.
        /// </summary>
        internal List<MyImportants> GetFavouritesAndImp () {
            List<MyImportants> myImportants = null;
            try {
                // The lower-case type names are held in locals, so the query compares each row
                // against fixed strings.
                var favType = LandingPageContentTypes.FAVOURITES.ToString().ToLower();
                var impType = LandingPageContentTypes.IMPORTANT.ToString().ToLower();
                var audioType = ChatContentType.AUDIO.ToString().ToLower();
                var videoType = ChatContentType.VIDEO.ToString().ToLower();
                myImportants = conn.Table<MyImportants>().Where(m => m.Type.ToLower() == favType || m.Type.ToLower() == impType || m.Type.ToLower() == audioType || m.Type.ToLower() == videoType).ToListAsync().Result;
            } catch (Exception ex) {
                BlackBox.LogError("SQLiteDB", "GetFavourites", ex);
            }
            return myImportants;
        }
        /// <summary>
        /// Returns the first saved row for the activity, or null when there is none or the query
        /// fails.
        /// </summary>
        internal MyImportants GetFavouriteAndImp (Guid activityId) {
            MyImportants myImportants = null;
            try {
                myImportants = conn.Table<MyImportants> ().Where (m => m.ActivityId==activityId).FirstOrDefaultAsync ().Result;
            } catch (Exception ex) {
                BlackBox.LogError ("SQLiteDB", "GetFavourites", ex);
            }
            return myImportants;
        }
        internal void UpdateAudioUrlPath(string activityId)
        {
            try
            {
                // Sets F3 to an empty string on the Activity2PersonClientModel row whose Id
                // matches.
                var result = conn.QueryAsync<Activity2PersonClientModel>("Update Activity2PersonClientModel set F3='" + string.Empty + "' where Id=?", activityId).Result;

            }
            catch (Exception ex)
            {
                BlackBox.LogError("SQLiteDB", "UpdateAudioUrlPath", ex);
            }
        }
        /// <summary>
        /// Merges the given groups into the Groups table. Ids already stored are updated and the
        /// rest inserted. Null or empty input returns true at once. Errors are logged and rethrown.
        /// </summary>
        internal bool InsertOrUpdateGroups(List<Groups> data)
        {
            List<Groups> groups = null;
            try
            {
                if (data == null || data.Count <= 0)
                {
                    return true;
                }
                //Userprefered Loggedin group id
                if (!string.IsNullOrEmpty(Utility.GetUserPreference("PERSONDATA")))
                {
                    var personData = JsonConvert.DeserializeObject<ISCUser>(Utility.GetUserPreference("PERSONDATA"));
                    if (personData != null)
                    {
                        // Admin and member id strings are joined with no separator, and matching
                        // below uses substring search, so an id from either list counts.
                        var groupIds = personData.AdminGroupIds + personData.MemberGroupIds;
                        if(string.IsNullOrEmpty(groupIds))
                        {
                            groupIds = string.Empty;
                        }
                        // All is used only to visit each match: the lambda always returns true, so
                        // every group the user belongs to gets F1 set to "True".
                        data.Where(m => groupIds.Contains(m.Id.ToString())).All(n => { n.F1 = "True"; return true; });
                    }
                }
                // Builds a quoted list for IN; ids a and b give 'a','b'.
                var id = string.Join(",", (from m in data select "'" + m.Id + "'"));
                groups = conn.QueryAsync<Groups>("select * from Groups where id IN(" + id + ")").Result;
                if (groups == null || groups.Count <= 0)
                {
                    var result = conn.InsertAllAsync(data).Result;
                }
                else
                {
                    var ids = string.Join(",", (from m in groups select "'" + m.Id + "'").ToList());
                    // Splitting uses substring search on the joined string of stored ids: a group
                    // whose id text appears there is updated, otherwise inserted.
                    var inserts = (from m in data where !ids.Contains(m.Id.ToString()) select m).ToList();
                    var updates = (from m in data where ids.Contains(m.Id.ToString()) select m).ToList();
                    if (inserts != null && inserts.Count > 0)
                    {
                        var result = conn.InsertAllAsync(inserts).Result;
                    }
                    if (updates != null && updates.Count > 0)
                    {
                        var result = conn.UpdateAllAsync(updates).Result;
                    }
                }
            }
            catch (Exception ex)
            {
                BlackBox.LogError("SQLiteDB", "InsertOrUpdateGroups", ex);
                Console.WriteLine("SQLITE ERROR in InsertOrUpdateGroups" + ex.Message);
                throw ex;
            }
            return true;
        }
        /// <summary>
        /// Bulk-inserts with no check for existing rows and logs how many seconds the insert took;
        /// any error is rethrown.
        /// </summary>
        internal bool InsertGroups(List<Groups> data)
        {
            try
            {
                var startTime = DateTime.Now;
                if (data == null || data.Count <= 0)
                {
                    return true;
                }
                BlackBox.Comment("SQLiteDB", "InsertGroups", "Started Inserting Into SQL");
                var id = conn.InsertAllAsync(data);
                var result = id.Result;
                BlackBox.Comment("SQLiteDB", "InsertGroups", "Completed Inserting Into SQL Total Seconds :: " + (DateTime.Now - startTime).TotalSeconds);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }

        /// <summary>
        /// With an empty parentId, returns the groups the user belongs to; otherwise returns the
        /// direct children of parentId. Either result is sorted by Name, and an error leaves an
        /// empty list.
        /// </summary>
        internal List<Groups> GetGroupsData(Guid parentId)
        {
            List<Groups> groups = new List<Groups>();
            try
            {
                var memIds = new List<Guid>();
                if (parentId == Guid.Empty)
                {
                    var memberids = string.Empty;
                    if (!string.IsNullOrEmpty(Utility.GetUserPreference("PERSONDATA")))
                    {
                        var personData = JsonConvert.DeserializeObject<ISCUser>(Utility.GetUserPreference("PERSONDATA"));
                        if (personData != null)
                        {
                            // Ids are separated by "{#}"; admin "A{#}B" and member "C" give
                            // "A{#}B{#}C", three Guids. An empty admin string adds no separator.
                            memberids = (string.IsNullOrEmpty(personData.AdminGroupIds) ? "" : personData.AdminGroupIds + "{#}") + personData.MemberGroupIds;
                            if (string.IsNullOrEmpty(memberids))
                            {
                                memberids = "";
                            }
                            else
                            {
                                // A piece that is not a valid Guid throws, which the catch turns
                                // into an empty result.
                                memIds = (from x in memberids.Split(new string[] { "{#}" }, StringSplitOptions.RemoveEmptyEntries) select new Guid(x)).ToList();
                            }
                        }
                    }
                    groups = conn.Table<Groups>().Where(mn => memIds.Contains(mn.Id)).ToListAsync().Result;
                }
                else
                {
                    groups = conn.Table<Groups>().Where(mn => mn.ParentId == parentId).ToListAsync().Result;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("SQLITE ERROR in GetGroupsData" + ex.Message);
            }
            return groups.OrderBy(m => m.Name).ToList();
        }

        /// <summary>
        /// Returns the groups whose LevelId is one of the first three level ids stored in the
        /// LevelsData preference, in stored order, sorted by creation time. With no stored levels
        /// the list is empty.
        /// </summary>
        internal List<Groups> GetNetworkGroupsData()
        {
            var groups = new List<Groups>();
            try
            {
                var data = new List<Levels>();
                if (!string.IsNullOrEmpty(Utility.GetUserPreference("LevelsData")))
                {
                    data = JsonConvert.DeserializeObject<List<Levels>>(Utility.GetUserPreference("LevelsData"));
                }
                var parentIds = data.Select(x => x.Id).Take(3).ToList();
                groups = conn.Table<Groups>().Where(mn => parentIds.Contains(mn.LevelId)).ToListAsync().Result;
            }
            catch (Exception ex)
            {
                Console.WriteLine("SQLITE ERROR in GetNetworkGroupsData" + ex.Message);
            }
            return groups.OrderBy(m => m.CreatedDateTime).ToList();
        }
        internal List<Groups> GetGroupsSearchResults(string text)
        {
            var groups = new List<Groups>();
            try
            {
                // Returns at most 200 groups whose Name contains the text, with no ordering, so
                // which 200 come back depends on table order.
                groups = conn.Table<Groups>().Where(m => m.Name.Contains(text) ).Take(200).ToListAsync().Result;
            }
            catch (Exception ex)
            {
                Console.WriteLine("SQLITE ERROR in GetGroupsSearchResults" + ex.Message);

                // Besides the console message, the error goes to the shared exception handler, and
                // an empty list is returned.
                ExceptionHandler.Instance.HandleException(ex, null);
            }
            return groups;
        }
    }
}
