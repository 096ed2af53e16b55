using System;
using System.Collections.Generic;
using System.Linq;
using Project9Android.Util;
using Project9Entities.Entities;
using Project9Entities.OperationalEntities;

namespace Project9Android.LocalDB
{
    public partial class SQLiteDB
    {
        /// <summary>
        /// Activity types that the wall shows only when created after its cutoff date, on top of
        /// the role's templates; none so far.
        /// </summary>
        private readonly List<string> exceptActivityTypeList = new List<string>();

        internal void RemoveChatMessage(string id)
        {
            conn.ExecuteAsync("Delete from Chat2Person where Id=?", id).Wait();
        }

        /// <summary>
        /// Replaces the locally sent message (tempMessageId) by the server's copy and keeps the send
        /// status (a MessageStatus) in F1. Without a server copy only the status changes.
        /// </summary>
        internal void UpdateMessage(string tempMessageId, Message message, int status)
        {
            try
            {
                Message stored = string.IsNullOrEmpty(tempMessageId) ? null : GetConversationMessage(tempMessageId);
                if (message == null)
                    message = stored;
                else if (stored != null && stored.Id != message.Id)
                    conn.DeleteAsync(stored).Wait();
                if (message == null)
                    return;
                message.F1 = status.ToString();
                conn.InsertOrReplaceAsync(message).Wait();
            }
            catch (Exception ex)
            {
                BlackBox.LogError("SQLiteDB", "UpdateMessage", ex);
            }
        }

        /// <summary>
        /// Members whose name or mobile number contains text, by name, at most limit rows.
        /// </summary>
        internal List<PeopleClientModel> GetMemberSearchResults(string text, int limit)
        {
            string pattern = "%" + text + "%";
            return conn.QueryAsync<PeopleClientModel>("Select * from PeopleClientModel where Name like ? or MobileNumber like ? order by Name limit ?", pattern, pattern, limit).Result;
        }

        /// <summary>
        /// The stored members with the most reward points, at most limit rows.
        /// </summary>
        internal List<PeopleClientModel> GetLeaderBoardData(int limit)
        {
            return conn.QueryAsync<PeopleClientModel>("Select * from PeopleClientModel where TotalRewardPoints > 0 order by TotalRewardPoints desc limit ?", limit).Result;
        }

        internal void InsertOrUpdateRewardsData(List<Reward2Person> rewards)
        {
            if (rewards == null)
                return;
            foreach (var reward in rewards)
                conn.InsertOrReplaceAsync(reward).Wait();
        }

        /// <summary>
        /// The stored rewards, newest first: takeCount rows after skipCount.
        /// </summary>
        internal List<Reward2Person> GetRewardsData(int takeCount, int skipCount)
        {
            return conn.Table<Reward2Person>().OrderByDescending(m => m.CreatedDateTime).Skip(skipCount).Take(takeCount).ToListAsync().Result;
        }

        internal void InsertAnalytic2Model(List<Analytic2Activity> analytics)
        {
            foreach (var analytic in analytics)
                conn.InsertOrReplaceAsync(analytic).Wait();
        }

        /// <summary>
        /// The stored options that show one of the given award images.
        /// </summary>
        internal List<OptionModel> GetListOfAwards(IEnumerable<string> imageUrls)
        {
            var urls = imageUrls.ToList();
            return conn.Table<OptionModel>().Where(m => urls.Contains(m.ImageUrl)).ToListAsync().Result;
        }
    }
}
