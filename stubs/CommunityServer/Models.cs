// Replacement of the app's back-end server: the records it keeps, in the JSON shapes the app reads.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Project9Entities.Entities;

namespace CommunityServer
{
    public class Base
    {
        public Guid Id { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public Guid CreatedByPersonId { get; set; }
        public string CreatedByPersonName { get; set; }
        public DateTime? UpdatedDateTime { get; set; }
        public string RecordState { get; set; } = "Active";
        public string F1 { get; set; }
        public string F2 { get; set; }
        public string F3 { get; set; }
        public string F4 { get; set; }
        public string F5 { get; set; }
        public string F6 { get; set; }
        public string F7 { get; set; }
        public string F8 { get; set; }
        public string F9 { get; set; }
        [JsonIgnore] public long Seq;
    }

    public class Target { public string GroupId { get; set; } public bool IsHierarchy { get; set; } public string GroupName { get; set; } }

    /// <summary>A wall item: Activity2PersonClientModel on the wire.</summary>
    public class Activity : Base
    {
        public Guid OrganizationId { get; set; }
        public string ActionType { get; set; }
        public Guid RelevantDataId { get; set; }
        public string RelevantDataTitle { get; set; }
        public string RelevantDataDescription { get; set; }
        public Guid TargetPersonId { get; set; }
        public string TargetPersonName { get; set; }
        public string GroupInfo { get; set; }
        public string Level { get; set; }
        public DateTime AnalyticUpdatedDateTime { get; set; }
        public Guid AnalyticUpdatedByPersonId { get; set; }
        public string AnalyticUpdatedByPersonName { get; set; }
        public string Remarks { get; set; }
        public string Type { get; set; }
        public string URL { get; set; }
        public string ImageURL { get; set; }
        public DateTime? FromDateTime { get; set; }
        public DateTime? ToDateTime { get; set; }
        public long LikesCount { get; set; }
        public long CommentsCount { get; set; }
        public long SharesCount { get; set; }
        public long VotesCount { get; set; }
        public long PotentialReachCount { get; set; }
        public long ActualReachCount { get; set; }
        public long ActualEngagedCount { get; set; }
        public long RewardPoints { get; set; }
        public string F10 { get; set; }
        public string Status { get; set; }
        public bool CanShare { get; set; } = true;
        public bool IsAnonymous { get; set; }
        [JsonIgnore] public List<Target> Targets = new List<Target>();
        [JsonIgnore] public long AggSeq;
    }

    public class Question : Base
    {
        public Guid ActivityId { get; set; }
        public string Title { get; set; }
        public string AnswerType { get; set; }
        public int NumberOfOptions { get; set; }
    }

    public class OptionModel : Base
    {
        public Guid ActivityId { get; set; }
        public Guid QuestionId { get; set; }
        public string Name { get; set; }
        public bool isAnswer { get; set; }
        public long TotalVotesCount { get; set; }
        public string ImageUrl { get; set; }
    }

    /// <summary>A conversation or inbox message.</summary>
    public class Message : Base
    {
        public Guid ActivityId { get; set; }
        public int ContentTypeId { get; set; } = 1;
        public string DetailedData { get; set; }
        public string ThumbnailUrl { get; set; }
        public string Url { get; set; }
        public int FileStatus { get; set; }
    }

    public class Analytic
    {
        public Guid Id { get; set; }
        public Guid ActivityId { get; set; }
        public string AnalyticType { get; set; }
        public Guid PersonId { get; set; }
        public string PersonName { get; set; }
        public Guid CreatedByPersonId { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public string Data1 { get; set; }
    }

    public class Article : Base
    {
        public long ArticleId { get; set; }
        public Guid ActivityId { get; set; }
        public string DetailedData { get; set; }
        public long TotalViewCount { get; set; }
        public string Category { get; set; }
    }

    public class Chat : Base
    {
        public Guid ToPersonId { get; set; }
        public Guid P2PPersonId { get; set; }
        public bool IsGroupMessage { get; set; }
        public string Content { get; set; }
        public int ContentTypeId { get; set; }
        public string ThumbnailUrl { get; set; }
        public Guid? ActivityId { get; set; }
        public int Status { get; set; }
        public int FileStatus { get; set; }
    }

    public class Reward : Base
    {
        public Guid PersonId { get; set; }
        public Guid RewardId { get; set; }
        public string RewardName { get; set; }
        public long RewardPoint { get; set; }
    }

    public class Level : Base
    {
        public string Name { get; set; }
        public string CustomName { get; set; }
        public string Description { get; set; }
        public Guid? ParentId { get; set; }
        public Guid OrganizationId { get; set; }
    }

    public class Group : Base
    {
        public Guid LevelId { get; set; }
        public Guid? ParentId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
        public bool IsParentGroup { get; set; }
        public long GroupMembersCount { get; set; }
        public long HierarchyMembersCount { get; set; }
        public Guid OrganizationId { get; set; }
        public string ForeParentIds { get; set; }
        public string AdminGroups { get; set; }
        public string CommunicationMode { get; set; }
    }

    /// <summary>Reward master: points for an action (Login, Like, Comment, Vote, Share, Post).</summary>
    public class ActionType : Base
    {
        public string Name { get; set; }
        public string CustomName { get; set; }
        public long RewardPoints { get; set; }
        public Guid? BadgeId { get; set; }
        public int IntervalHours { get; set; }
    }

    public class Badge : Base
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
        public long PointsNeeded { get; set; }
    }

    public class GeoState
    {
        public Guid Id { get; set; }
        public string StateName { get; set; }
        public string CountryCode { get; set; }
        public string StateCode { get; set; }
        public double[] Location { get; set; }
        public DateTime CreatedDateTime { get; set; }
        public string RecordState { get; set; } = "Active";
    }

    public class Person : Base
    {
        public string Name { get; set; }
        public string Salutation { get; set; }
        public string Email { get; set; }
        public string MobileNumber { get; set; }
        public DateTime DOB { get; set; }
        public string Gender { get; set; }
        public string ImageURL { get; set; }
        public string Designation { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string PinCode { get; set; }
        public List<Guid> PeopleCategoryIds { get; set; } = new List<Guid>();
        public List<Guid> AdminGroups { get; set; } = new List<Guid>();
        public List<Guid> MemberGroups { get; set; } = new List<Guid>();
        public bool IsAppInstalled { get; set; }
        [JsonIgnore] public long Points;
    }

    public class Seed
    {
        public Level Organization;
        public List<Level> Levels;
        public List<Group> Groups;
        public List<Newtonsoft.Json.Linq.JObject> PeopleCategory;
        public List<Newtonsoft.Json.Linq.JObject> BlogCategories;
        public List<ActionType> ActionTypes;
        public List<Badge> Badges;
        public List<GeoState> States;
        public List<SeedCity> Cities;
        public Dictionary<string, List<Guid>> Admins;
        public List<Guid> DefaultGroups;
        public List<Person> People;
        public List<SeedPost> Posts;
    }

    public class SeedCity : GeoCity { public string Pin { get; set; } }

    public class SeedPost : Activity
    {
        public double HoursAgo { get; set; }
        public double? StartsInHours { get; set; }
        public List<Guid> Groups { get; set; }
        public string Article { get; set; }
        public List<SeedQuestion> Questions { get; set; }
        public List<string> Comments { get; set; }
        /// <summary>A recording of this many seconds (silence, WAV) stored as the post's URL file.</summary>
        public int? AudioSeconds { get; set; }
        /// <summary>A query's or feedback's messages, oldest first, a minute apart from its creation.</summary>
        public List<Message> Messages { get; set; }
    }

    public class SeedQuestion { public string Title; public string AnswerType; public List<OptionModel> Options; }
}
