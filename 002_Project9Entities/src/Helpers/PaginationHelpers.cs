namespace Project9Entities.Helpers
{
    using System.Collections.Generic;
    using Project9Entities.Entities;
    using Project9Entities.OperationalEntities;

    /// <summary> One page of a post's engagement rows. </summary>
    public class Analytic2ActivityPagination
    {
        public List<Analytic2Activity> analytics { get; set; }
    }

    /// <summary> One page of the member directory, with the sync cursor. </summary>
    public class ChatMemberPagination
    {
        public List<PeopleClientModel> Members { get; set; }
        public string LastSyncDateTime { get; set; }
        public long TotalResultsCount { get; set; }
        public string CurrentPageDetails { get; set; }
    }

    /// <summary> One page of the group hierarchy, with the sync cursor. </summary>
    public class GroupPaginationHelperModel
    {
        public List<Groups> Groups { get; set; }
        public string LastSyncDateTime { get; set; }
        public long TotalResultsCount { get; set; }
        public string CurrentPageDetails { get; set; }
    }

    /// <summary> The chats changed since the sync cursor. </summary>
    public class ChatSyncHelperModel
    {
        public List<Chat2Person> chatData { get; set; }
        public string LastSyncDateTime { get; set; }
    }

    /// <summary> A person's reward points. </summary>
    public class RewardsHelper
    {
        public List<Reward2Person> Rewards { get; set; }
    }
}
