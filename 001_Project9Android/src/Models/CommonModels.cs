/*
 * Plain data holders for the Android screens that show chat, groups, surveys, schedules, galleries
 * and menus, plus one static helper that attaches survey rows to post entities. None of the
 * classes has logic, and every property is an auto-property, so reference members such as the
 * lists start as null and callers must assign them before adding items. Survey rows live outside
 * the post entity in a weak table keyed by the post instance. They are found again for the same
 * object and dropped when that object is collected.
 */
namespace Project9Android.Models
{
    using Android.Graphics;
    using System;
    using System.Collections.Generic;

    using Project9Entities.Entities;

    using Project9Entities.Helpers;

    using Project9Entities.OperationalEntities;

    /// <summary>
    /// Pairs a timestamp with chat entries, where ChatModel holds a list and Chat2PersonModel a
    /// single entry, and both start null.
    /// </summary>
    public class ChatCustomModel
    {
        public DateTime DateTime { get; set; }

        public List<Chat2Person> ChatModel { get; set; }
        public Chat2Person Chat2PersonModel { get; set; }
    }

    /// <summary>
    /// Chat_ThreadId  / ChatWith Person  = > Chat Thread Table
    /// </summary>
    public class ChatThread
    {
        public Guid Id { get; set; }
        public string ChatWithPersonName { get; set; }
        public Guid ChatWithPersonId { get; set; }
        public string ChatThreadLastMessage { get; set; }
        /// <summary>
        /// Content type, status and file status are plain ints rather than enums, so any integer is
        /// accepted here.
        /// </summary>
        public int ChatThreadContentType { get; set; }
        public int ChatThreadMessageCount { get; set; }
        public int ChatThreadStatus { get; set; }
        public int ChatThreadFileStatus { get; set; }
        public Guid ChatThreadLastPersonId { get; set; }
        public string ChatThreadLastPersonName { get; set; }

        public DateTime LastMessageDateTime { get; set; }

        public bool IsGroupMessage { get; set; }
    }

    /// <summary>
    /// ChildGroups and ParentGroups hold ClientGroupsModel items rather than this class, so a tree
    /// built from them changes type below the first level.
    /// </summary>
    public class CustomClientGroupsModel
    {
        public List<Project9Entities.Entities.Groups> list { get; set; }
        public string Description { get; set; }

        public List<People> Role2People { get; set; }

        public bool IsitMain { get; set; }

        public string ItemType { get; set; }

        public string ChiladName { get; set; }

        public string F1 { get; set; }

        public string F9 { get; set; }

        public Guid Id { get; set; }

        public Guid ParentId { get; set; }

        public List<ClientGroupsModel> ChildGroups { get; set; }

        /// <summary>
        /// GroupMembersCount and HierarchyMembersCount are separate values, and nothing here keeps
        /// them consistent with Role2People or with each other.
        /// </summary>
        public long GroupMembersCount { get; set; }

        public long HierarchyMembersCount { get; set; }

        public string ImageUrl { get; set; }

        public string Name { get; set; }

        public List<ClientGroupsModel> ParentGroups { get; set; }

        public string F2 { get; set; }
    }

    public class SurveyModel
    {
        public string SurveyQuestionTitle { get; set; }

        public string SurveyType { get; set; }

        public string RelevantQuestion { get; set; }

        public string RelevantOption { get; set; }

        public bool IsEditMode { get; set; }

        /// <summary>
        /// Each question carries its options in InnerOptions, and both levels have their own
        /// IsEditMode and RecordState, which are set independently.
        /// </summary>
        public List<ChoiceModel> InnerOptions { get; set; }

        public string RecordState { get; set; }

        public Guid Id { get; set; }
    }

    public class ChoiceModel
    {
        public Guid Id { get; set; }
        public int Option { get; set; }
        public string OptionContent { get; set; }
        public bool IsEditMode { get; set; }

        public bool IsSelected { get; set; }

        public bool IsMultiChoice { get; set; }

        public string RecordState { get; set; }
    }

    public class CustomScheduleModel
    {
        public string EventName { get; set; }

        public string Audit { get; set; }

        public string ScheduleId { get; set; }

        /// <summary>
        /// Schedulemodel has this same type, so one schedule entry can wrap another, and its
        /// default of null ends any such chain.
        /// </summary>
        public CustomScheduleModel Schedulemodel { get; set; }

        public string MonthName { get; set; }

        public string ItemType { get; set; }

        public Activity2PersonClientModel PersonClientModel { get; set; }

        public string Status { get; set; }

        public int Indexpathfortoday { get; set; }

        public DateTime FromDateTime { get; set; }

        public DateTime ToDateTime { get; set; }
    }

    public class CustomSurveyModel
    {
        public Guid Id { get; set; }

        public string QuetionName { get; set; }

        public string AnswerType { get; set; }
        public string QuetionId { get; set; }

        public Project9Entities.Entities.OptionModel OptionDataModel { get; set; }

        public List<Project9Entities.Entities.OptionModel> OptionDataModelList { get; set; }

        public string ItemType { get; set; }

        public Guid OptionId { get; set; }

        public long TotalVotes { get; set; }

        public string OptionTitle { get; set; }
        public long VotersCount { get; set; }

        /// <summary>
        /// IsSelectedAsAnswer is a string while IsCorrectAnswer is a bool, so checks on the first
        /// must match the exact text stored.
        /// </summary>
        public string IsSelectedAsAnswer { get; set; }
        public List<Project9Entities.Entities.OptionModel> SurveyImagesList { get; set; }
        public string Answer { get; set; }
        public bool IsCorrectAnswer { get; set; }
        public string QuestionType { get; set; }
    }

    /// <summary>
    /// The survey rows built for a post belong to the app, not to the entity, so they are kept
    /// beside the post for as long as it lives.
    /// </summary>
    public static class SurveyRowsOfPost
    {
        /// <summary>
        /// ConditionalWeakTable keys by object identity and does not keep the post alive, so each
        /// list lasts as long as its post instance, and two separate but equal-looking posts get
        /// separate lists.
        /// </summary>
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Project9Entities.OperationalEntities.Activity2PersonClientModel, List<CustomSurveyModel>> rows = new();

        extension(Project9Entities.OperationalEntities.Activity2PersonClientModel model)
        {
            // GetValue returns the existing list or creates an empty one on first access, so
            // reading CustomSurveyModel never yields null and repeated reads return the same list
            // to add to.
            public List<CustomSurveyModel> CustomSurveyModel => rows.GetValue(model, m => new List<CustomSurveyModel>());
        }
    }

    public class CustomGalleryModel
    {
        public string GalleryUrl { get; set; }

        public string VideoUrl { get; set; }

        public string SelectedItem { get; set; }

        public int AddImage { get; set; }
    }

    public class MenuItem
    {
        public string Title { get; set; }

        /// <summary>
        /// ImageUrl and ImageUrl1 are ints, not strings, so they hold numbers rather than URL text.
        /// </summary>
        public int ImageUrl { get; set; }

        public int ImageUrl1 { get; set; }

        /// <summary>
        /// The Color properties use Android.Graphics.Color, a struct, so an unset one holds its
        /// default value rather than null.
        /// </summary>
        public Color SlideIndicator { get; set; }

        public Color SelectBackGroundIndicator { get; set; }

        public Color Color { get; set; }

        public TypefaceStyle FontWeight { get; set; }

        public int FontSize { get; set; }

        public Color TextColor { get; set; }

        public bool isLast { get; set; }

        public string BackGroundThemeColor { get; set; }

        public string Description { get; set; }

        public int TotalCount { get; set; }

        public int Tagval { get; set; }
    }

    public class MyImportants
    {
        /// <summary>
        /// ActivityId links the entry to an activity by Guid, while Type, Url and Duration are all
        /// free text.
        /// </summary>
        public Guid ActivityId { get; set; }

        public string Type { get; set; }
        public string Url { get; set; }
        public string Duration { get; set; }
        public string F1 { get; set; }
    }
}
