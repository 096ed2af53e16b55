/*
 * Activity kind codes with explicit, unsorted and gapped values, so a kind is identified by its
 * number, never by its position in the list.
 */
using SQLite;

namespace Project9Android.Util
{
    public enum ActivityType
    {
        NODataFound = 0,
        StructureUpdated = 1,
        /// <summary>
        /// TEST is 100, the highest value, though it is listed between 0 and 2; moving a member
        /// never changes its number here.
        /// </summary>
        TEST =100,
        ProfileUpdated = 2,
        InboxMessage = 3,
        HomeMenuItem = 4,
        BadgeEarned = 8,
        UserGivenReviewRating = 9,
        UserGotReviewRating = 10,
        BlogRead =11,
        SnagCheckList = 12,
        ItemSuggested = 13,
        CheckListCompleted = 14,
        CheckListFeedBackGiven = 15,
        OwnMessage = 16,
        OthersMessage = 17,
        ScheduleCreated=18,
        ScheduleUpdated=19,
        ScheduleCompleted=20,
        Reward=21,
        ScheduleAssigned=22,
        /// <summary>
        /// All is the plain value 23; the enum is not a flag set, so it combines nothing.
        /// </summary>
        All = 23,
        Born=24,
        WebLogin = 29,
        Messaging = 32,
        AppLogout=34,
        AppLogin = 35,
        Chating=37,
        ScheduleModified=38,
        BlogPost=39,
        AnnouncementPublished=62, 
        UpcomingSchedule=67,
        AppreciationGiven=63,
        AppreciationRecieved=64,
        BenefitPost=70,
        SurveyCreated=71,
        KnowledgeGameCreated=72,
        MessageRead=73,
        SurveyVoting = 78,
        KnowledgeGameVoting=  79,
        ScheduleAcceptancy = 80,
        QuestionRead = 82,
        FAQ=93,
        ImageGallery=95,
        Video=96,
        Question=97,
        WAll = 98,
        Feedback =99
    }
}
