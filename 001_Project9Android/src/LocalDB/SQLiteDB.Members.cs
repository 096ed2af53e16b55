/*
 * Provides blocking data-access methods over the async SQLite connection `conn` for group,
 * activity, test and people records, waiting on each async call through `.Result`. Several writers
 * first query which ids already exist and then choose between insert, update, or
 * delete-and-insert. Error handling varies by method: the group, activity and test-insert methods
 * report to ExceptionHandler and carry on, the test update only prints to the console, and the
 * people methods rethrow to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Project9Entities.Entities;
using Project9Entities.OperationalEntities;
using Project9Android.Util;
using SQLite;

namespace Project9Android.LocalDB
{
    public partial class SQLiteDB
    {
        internal List<Groups> GetGroupsDataByIds(List<Guid> ids)
        {
            // Starts as an empty list, so a failed query returns an empty list rather than null.
            List<Groups> groups = new List<Groups>();
            try
            {
                // Keeps only rows whose Id appears in `ids`; `.Result` blocks the calling thread
                // until the query finishes.
                groups = conn.Table<Groups>().Where(mn => ids.Contains(mn.Id)).ToListAsync().Result;
            }
            catch (Exception ex)
            {
                Console.WriteLine("SQLITE ERROR in GetGroupsDataByIds" + ex.Message);
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, null);
            }
            return groups;
        }

       /// <summary>
       /// Copies analytics counts onto stored activities whose id matches an ActivityId. Analytics
       /// for activities not stored locally are ignored. Returns true in every case, including null
       /// input and caught exceptions.
       /// </summary>
       internal bool UpdateActivitiesWithAnalyticsData(List<AggAnalytic2Activity> analyticas)
        {
            try {
                if (analyticas != null && analyticas.Count > 0)
                {
                                // Each ActivityId is wrapped in single quotes with embedded quotes
                                // doubled, so ids a and b give 'a','b' for the IN list.
                                string ids = string.Join(",", analyticas.Select((m) => { return "'" + ("" + m.ActivityId).Replace("'", "''") + "'"; }));
                                List<Activity2PersonClientModel> existingActivities =
                                    conn.QueryAsync<Activity2PersonClientModel>("select * from Activity2PersonClientModel where id IN(" + ids + ")").Result;
                                 if (existingActivities != null && existingActivities.Count > 0)
                                {
                                    // `All` is used only to iterate; every lambda returns true, so
                                    // each analytic is compared with each fetched activity.
                                    analyticas.All((AggAnalytic2Activity m) =>
                                    {
                                        existingActivities.All((Activity2PersonClientModel n) =>
                                        {
                                            // Compares the Guid's string form with ActivityId
                                            // case-insensitively, so upper- and lower-case
                                            // spellings of the same Guid match.
                                            if (string.Equals(n.Id.ToString(), "" + m.ActivityId, StringComparison.OrdinalIgnoreCase))
                                            {
                                                n.LikesCount = m.LikesCount;
                                                n.CommentsCount = m.CommentsCount;
                                                n.SharesCount = m.SharesCount;
                                                n.ActualReachCount = m.ActualReachedCount;
                                                n.PotentialReachCount = m.PotentialReachedCount;
                                                n.ActualEngagedCount = m.ActualEngagedCount;
                                                n.VotesCount = m.VotesCount;
                                            }
                                            return true;
                                        });
                                        return true;
                                    });                                    
                                    // Writes back every fetched activity in one batch, whether or
                                    // not its counts changed.
                                    int rows = conn.UpdateAllAsync(existingActivities).Result;
                                }
                }
            }
            catch (Exception ex)
            {                                
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, null);
            }
                return true;
        }

        #region  Testing Code
        /// <summary>
        /// Despite the name, nothing is deleted or inserted: every TestingClass row gets the given
        /// Age and Gender and is updated. Failures are only printed.
        /// </summary>
        internal void DeleteOrInsertTestData(int age = 0, string gender = "Male")
        {
            try
            {
                Console.WriteLine("Started Updating :: " + DateTime.Now.ToString("f"));
                List<TestingClass> data = conn.Table<TestingClass>().ToListAsync().Result;
                data.All((TestingClass a) =>
                {
                    a.Age = age;
                    a.Gender = gender;
                    return true; });
                int rows = conn.UpdateAllAsync(data).Result;
                Console.WriteLine("Ended Updating :: " + DateTime.Now.ToString("f"));
            }
            catch (Exception ex)
            {
                Console.WriteLine("SQLITE ERROR in DeleteOrInsertTestData" + ex.Message);
            }
        }

        internal void InsertTestData(List<TestingClass> data)
        {
            try
            {
                // Inserts the whole list as given, with no check for rows that already exist.
                int rows = conn.InsertAllAsync(data).Result;
            }
            catch (Exception ex)
            {
                Console.WriteLine("SQLITE ERROR in InsertTestData" + ex.Message);
                Project9Android.Util.ExceptionHandler.Instance.HandleException(ex, null);
            }
        }
        #endregion

        #region PeopleData
        // this is the latest 200
        internal List<PeopleClientModel> GetMembersData(int count = 200, int skipCount = 0)
        {
            List<PeopleClientModel> members = new List<PeopleClientModel>();
            try
            {
                // Sorts newest first by CreatedDateTime, then pages. With count 200 and skipCount
                // 200, this returns the 201st to 400th newest rows.
                members = conn.Table<PeopleClientModel>().OrderByDescending(mn => mn.CreatedDateTime).Skip(skipCount).Take(count).ToListAsync().Result;
            }
            catch (Exception ex)
            {
                // Rethrows, so callers see query failures instead of an empty list.
                throw ex;
            }
            return members;
        }


        // this can be bulk insert and update ok
        internal bool InsertOrUpdateMembersData(List<PeopleClientModel> members)
        {
            // Splits incoming members into new and existing ones by the ids already in the table,
            // then inserts the new ones and updates the existing ones.
            List<PeopleClientModel> existingMembers = null;
            try
            {
                if (members != null && members.Count> 0)
                {
                    // Builds a quoted, comma-separated id list such as 'id1','id2' for the IN
                    // clause.
                    string ids = string.Join(",", members.Select((m) => { return "'" + m.Id + "'"; }));
                    existingMembers = conn.QueryAsync<PeopleClientModel>("select * from PeopleClientModel where id IN(" + ids + ")").Result;
                    // When none of the ids exist, the whole input is inserted in one batch.
                    if (existingMembers == null || existingMembers.Count<=0)
                    {
                        int rows = conn.InsertAllAsync(members).Result;
                    }
                    else
                    {
                        // `ids1` is a single string of the existing ids, for example 'x','y'. The
                        // next two filters test each member's id against it as a substring.
                        string ids1 = string.Join(",", existingMembers.Select((m) => { return "'" + m.Id.ToString() + "'"; }).ToList());
                        List <PeopleClientModel> insertTheseMembers = members.Where((m) => { return ids1.Contains(m.Id.ToString()) == false; }).ToList();
                        List<PeopleClientModel> updateTheseMembers = members.Where((m) => { return ids1.Contains(m.Id.ToString()) == true; }).ToList();
                        if (insertTheseMembers != null && insertTheseMembers.Count > 0)
                        {
                            int rows = conn.InsertAllAsync(insertTheseMembers).Result;
                        }
                        if (updateTheseMembers != null && updateTheseMembers.Count > 0)
                        {
                            int rows = conn.UpdateAllAsync(updateTheseMembers).Result;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs to BlackBox and the console before rethrowing, so the failure is recorded
                // even if the caller handles it.
                BlackBox.LogError("SQLiteDB", "InsertOrUpdateMembersData", ex);
                Console.WriteLine("SQLITE ERROR in InsertOrUpdateMembersData" + ex.Message);
                throw ex;
            }
            // Also returns true when the input is null or empty, because nothing is written in
            // that case.
            return true;
        }

        internal bool InsertMembersData(List<PeopleClientModel> members)
        {
            try
            {
                if (members != null && members.Count > 0)
                {
                    // Plain batch insert with no existence check, unlike
                    // InsertOrUpdateMembersData.
                    int rows = conn.InsertAllAsync(members).Result;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }

        internal PeopleClientModel GetMemberDataById(Guid memberId)
        {
            PeopleClientModel people;
            try
            {
                 // FirstOrDefaultAsync gives null when no row has this id, so callers must handle
                 // a null member.
                 people = conn.Table<PeopleClientModel>().Where(m => m.Id == memberId).FirstOrDefaultAsync().Result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return people;
        }


        internal List<PeopleClientModel> GetFriendsList()
        {
            List<PeopleClientModel> members = new List<PeopleClientModel>();
            try
            {
                // Friends are the rows whose F5 column holds the exact string "true".
                members = conn.Table<PeopleClientModel>().Where(m => m.F5 != null && m.F5 == "true").ToListAsync().Result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return members;
        }

      

        /// <summary>
        /// Replaces stored copies of the given people: rows with matching ids are deleted and every
        /// input row is then inserted. The result is the input list exactly, with all columns
        /// overwritten.
        /// </summary>
        internal bool UpdateFriendsList(List<PeopleClientModel> data)
        {
            try
            {
                List<PeopleClientModel> existingMembers = null;
                if (data != null && data.Count > 0)
                {
                    string ids = string.Join(",", data.Select((m) => { return "'" + m.Id + "'"; }));
                    existingMembers = conn.QueryAsync<PeopleClientModel>("select * from PeopleClientModel where Id IN(" + ids + ")").Result;
                    // The delete is issued only when at least one id already exists. The insert
                    // runs either way.
                    if (existingMembers != null && existingMembers.Count > 0)
                    {
                        int rows = conn.ExecuteAsync("Delete from PeopleClientModel where Id IN(" + ids + ")").Result;
                    }
                    int rows1 = conn.InsertAllAsync(data).Result;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }

        internal List<PeopleClientModel> GetPeopleBasedOnGroupId(string id, int skipCount = 0, int takeCount = 200)
        {
            try
            {
                // Matches people whose MemberGroupIds string contains `id` as a substring,
                // skipping null or empty values. Results are paged newest first, like
                // GetMembersData.
                return conn.Table<PeopleClientModel>().Where(mx => mx.MemberGroupIds != null && mx.MemberGroupIds != "" && mx.MemberGroupIds.Contains(id)).OrderByDescending(mx => mx.CreatedDateTime).Skip(skipCount).Take(takeCount).ToListAsync().Result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
    }
}
