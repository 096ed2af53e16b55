/*
 * Holds application-wide values in one static class. Most members are string constants used as
 * keys and labels, alongside a few numeric codes and literal user-facing sentences. A handful of
 * mutable static members carry runtime state, such as the current chat partner, a notification
 * counter and whether chat screens are active. Every member is static or const, so all code in the
 * process reads and writes the same values.
 */
namespace Project9Android.Util
{
    public class Constants
    {
        /// <summary>
        /// Process-wide value that starts as null and holds whatever any caller last assigned.
        /// </summary>
        public static string CURRENTCHATOPPONENT { get; set; }

        /// <summary>
        /// Starts at zero; as a static auto-property, an increment such as NOTIFICATION_COUNTER++
        /// is a separate read and write rather than one atomic step.
        /// </summary>
        public static int NOTIFICATION_COUNTER { get; set; }

        /// <summary>
        /// Starts as null, so code must assign a list before adding to it or reading its Count.
        /// </summary>
        public static System.Collections.Generic.List<string> CHATUSERS { get; set; }

        /// <summary>
        /// Settable static value that starts as null and is shared by every reader in the process.
        /// </summary>
        public static string SENDERID { get; set; }

        /// <summary>
        /// Declared as a static field rather than a const, like the three sync keys below it. It
        /// can therefore be reassigned at run time and is read from the field each time, instead of
        /// being compiled into callers.
        /// </summary>
        public static string PEOPLEREQUESTEDCOUNT = "PEOPLE_REQUESTED_COUNT";


        public static string MembersLastSyncServerDateTime = "MembersLastSyncServerDateTime";

        public static string WallLastTriesDateTime = "WallLastTriesDateTime";

        public static string GroupsLastSyncServerDateTime = "GroupsLastSyncServerDateTime";

        /// <summary>
        /// Mutable flag that starts false; any code can set it, and the value lasts only as long as
        /// the process.
        /// </summary>
        public static bool IsFirstLogin = false;

        /// <summary>
        /// Unlike most entries, the value is a short lowercase phrase rather than a copy of the
        /// member name.
        /// </summary>
        public const string TURNONWIFI = "go to settings";

        public const string VIBRATION = "VIBRATION";
        public const string OK = "ok";
        public const string CANCEL = "cancel";
        public const string RETRY = "retry";

		/// <summary>
		/// Const values are copied into each compiled caller, so a changed string reaches other
		/// assemblies only after they are rebuilt.
		/// </summary>
		public const string UnReadChatMessagesCount = "UnReadChatMessagesCount"; 
        /// <summary>
        /// Backing field for ISCHATACTIVITYRUNNING; the next two fields back IsChatThreadsActive
        /// and ISUSERDASHBOARDCHATTHREADACTIVE, and all three start false.
        /// </summary>
        private static bool chatRunning = false;
        private static bool chatThreadRunning = false;
        private static bool dashboardChatActivie = false;
        public const string RelevantDataTitle = "RelevantDataTitle";
        public const string CreatedDateTime = "CreatedDateTime";
        public const string DBNAME = "Project9DB.db";
        public const string NOTIFICATIONMSG = "NOTIFICATIONMSG";
        public const string PERSONDATA = "PERSONDATA";
        public const string INBOXNOTIFICATIONMSG = "INBOXNOTIFICATIONMSG";
        /// <summary>
        /// Five-character delimiter; splitting text on it needs the string-separator overload of
        /// Split, since no single char matches it.
        /// </summary>
        public const string SEPARATOR = "::~::";
        public const string FROMOTHERSOURCE = "FROMOTHERSOURCE";
        public const string CONNECTEDUSER = "";
        public const string CURRENTUSERSTATUS = "CURRENTUSERSTATUS";
        /// <summary>
        /// The value is a longer camel-case phrase rather than the member name, as is
        /// PUSHMSGREADCONFIRMATION below; searching the code for the literal will not find this
        /// name.
        /// </summary>
        public const string PUSHMSGDELIVEREDCONFIRMATION = "pushMessageDeliveredConfirmationToSender";
        public const string MessageStatus = "MessageStatus";
        public const string PUSHMSGREADCONFIRMATION = "pushMessageReadConfirmationToSender";
        /// <summary>
        /// The literal does not echo the member name, so compare through FROMPERSONID rather than a
        /// typed-out string.
        /// </summary>
        public const string FROMPERSONID = "fromcreatedbyclick";
        public const string FROMFRIENDS = "FROMFRIENDS";
        public const string FriendsRewards = "FriendsRewards";
        public const string TotalRewardPoints = "TotalRewardPoints";
        public const string RequestForDetailsChange = "RequestForDetailsChange";
        public const string SENDERNAME = "SENDERNAME";
        /// <summary>
        /// Holds a whole English sentence rather than a key, like several other message constants
        /// in this class.
        /// </summary>
        public const string CONNECTIONFAILUREMESSAGE = "No internet connection. Please check network";
        public const string ISITFROMPUSHREQUEST = "ISITFROMPUSHREQUEST";
        public const string NotifyMessage = "NotifyMessage";
        public const string GUIDID = "GUIDID";
        public const string GroupId = "GroupId";
        /// <summary>
        /// The value inserts an underscore that the member name lacks.
        /// </summary>
        public const string CURRCHATMSG = "CURR_CHAT_MSG";
        /// <summary>
        /// Integer count kept as a const, so its value is compiled into every caller.
        /// </summary>
        public const int ChatLoadMoreCount = 10;

        //GCM
        //intent sent by application to gcm to ask for sender id and registration id
        public const string INTENTTOGCMREGISTRATION = "com.google.android.c2dm.intent.REGISTER";
        //intent sent by application to gcm to unregister an application
        public const string INTENTTOGCMUNREGISTRATION = "com.google.android.c2dm.intent.UNREGISTER";

        //intent received by the BroadcastReceiver class for registration callback
        public const string INTENTFROMGCMREGISTRATIONCALLBACK = "com.google.android.c2dm.intent.REGISTRATION";
        //intent received by the BroadcastReceiver class for a retry by library

        public const string INTENTFROMGCMLIBRARYRETRY = "com.google.android.gcm.intent.RETRY";
        //intent received by the BroadcastReceiver class for a message
        public const string INTENTFROMGCMMESSAGE = "com.google.android.c2dm.intent.RECEIVE";
        //extra in the registration callback intent
        public const string EXTRASENDER = "sender";

        //extra in the registration callback intent
        public const string EXTRAAPPLICATIONPENDINGINTENT = "app";

        //extra in the registration callback intent
        public const string EXTRAUNREGISTERED = "unregistered";

        //extra in the registration callback intent
        public const string EXTRAERROR = "error";

        //extra in the registration callback intent
        public const string EXTRAREGISTRATIONID = "registration_id";

        //extra in the registration callback intent
        public const string EXTRASPECIALMESSAGE = "message_type";

        //extra value in the registration callback intent
        public const string VALUEDELETEDMESSAGES = "deleted_messages";

        //extra in the registration callback intent
        public const string EXTRATOTALDELETED = "total_deleted";

        //user permissions required to receive messages from gcm intents
        public const string PERMISSIONGCMINTENTS = "com.google.android.c2dm.permission.SEND";

        //default class name of intent service that will be started by gcm library
        public const string DEFAULTINTENTSERVICECLASSNAME = ".GCMIntentService";
        //values of the extra EXTRA_ERROR in the registration callback intent
        public const string ERRORSERVICENOTAVAILABLE = "SERVICE_NOT_AVAILABLE";
        /// <summary>
        /// Exact upper-case strings, so any comparison with ordinary string equality is
        /// case-sensitive.
        /// </summary>
        public const string ERRORACCOUNTMISSING = "ACCOUNT_MISSING";
        public const string ERRORAUTHENTICATIONFAILED = "AUTHENTICATION_FAILED";
        public const string ERRORINVALIDPARAMETERS = "INVALID_PARAMETERS";
        public const string ERRORINVALIDSENDER = "INVALID_SENDER";
        public const string ERRORPHONEREGISTRATIONERROR = "PHONE_REGISTRATION_ERROR";

        /// <summary>
        /// ExceptionHandler passes this as the Android log tag. TokenManager repeats the same text
        /// as a literal preferences file name, so changing this const alone would not move that
        /// file.
        /// </summary>
        public const string APPNAME = "YUVA BELSATOR";

        /// <summary>
        /// User-facing sentence rather than a key.
        /// </summary>
        public const string GPSMessage = "Couldn't retrieve GPS locaton. Trouble in acquiring the location from GPS service..!";

        public const string NotificationPreferences = "NotificationPreferences";

        public const string GalleryShare = "Galleryshare";

        public const string INITIALSCREENS = "INITIALSCREENS";

        public const string NagivateToHomeOrLogin = "NagivateToHomeOrLogin";

        public const string CHECKMULTIPLE = "CHECKMULTIPLE";

        /// <summary>
        /// Six-digit hex colour strings in #RRGGBB form, the format Android's Color.ParseColor
        /// accepts.
        /// </summary>
        public const string DefaultThemeColor = "#ffffff";
        public const string DefaultReadThemeColor = "#D9195A";
        public const string BLOGERURL = "BLOGERURL";
        public const string BLOGERDATAINOFFLINE = "BLOGERDATAINOFFLINE";
        public const string EditActivitiData = "EditActivitiData";
        public const string Chat2PersonData = "Chat2PersonData";
        public const string UnReadChat2PersonData = "UnReadChat2PersonData";
        public const string FilterWallData = "FilterWallData";
        public const string LastRewardsDataSyncTime = "LastRewardsDataSyncTime";
        public const string MembersPaginCount = "MembersPaginCount";
        public const string MembersLastSyncDateTime = "MembersLastSyncDateTime";
        public const string MembersLastTriesDateTime = "MembersLastTriesDateTime";
        public const string LoggerDetails = "LoggerDetails";
        /// <summary>
        /// An absolute web address rather than a key, like the social and site addresses further
        /// down.
        /// </summary>
        public const string YouTubeTutorials = "https://www.youtube.com/watch?v=S_IvkTW-QoE";

        public const string SELECTEDSETTINGMENU = "SELECTED_SETTING_MENU";

        /// <summary>
        /// USERNAME and UserName hold the same string, so wherever they serve as keys, both names
        /// refer to one entry.
        /// </summary>
        public const string USERNAME = "UserName";
        public const string UserName = "UserName";
        public const string Announcement = "Announcement";
        public const string ERROR = "ERROR";
        public const string LANTATOR = "LANTATOR";
        public const string WriteAudioDataToFile = "WriteAudioDataToFile";
        public const string FILE_SENDING_CANCELLED = "FILE SENDING CANCELLED";
        public const string SAVING = "Saving...";
        public const string Recorded = "Recorded";
        public const string YouCouldnTSelectGroup = "You couldn't select group/team without internet connection.";
        public const string PleaseenterVideoAnnouncementTitle = "Please enter video announcement title";
        public const string PleaseenterAnnouncementtitle = "Please enter announcement title";
        public const string PleaseenterTextAnnouncement = "Please enter text announcement";
        public const string YourAnnouncementsentSuccessfully = "Your announcement sent successfully";
        public const string YourAnnouncementupdatedsuccessfully = "Your announcement updated successfully";
        public const string ThisItemHasBeenDeletedYoucan = "This item has been deleted. You can not perform any operation on this";
        public const string InvalidToken = "Invalid Token.";
        public const string Areyousureyouwanttoremove = "Are you sure you want to remove?";
        public const string BadInvalidRequestServerPleaseCheckAlltheparameters = "Bad/Invalid request to server, please check all the parameters.";

        public const string CURRENTPERSONIMAGE = "CURRENTPERSONIMAGE";

        public const string CURRENTUSEREMAIL = "CURRENTUSEREMAIL";


        public const string LoginId = "LoginId";


        public const string LoginPassWord = "LoginPassWord";

        public const string UserImageUrl = "UserImageUrl";
        public const string COMMUNICATIONMODE = "COMMUNICATIONMODE";


        public const string UserUniqueId = "UserUniqueId";


        public const string RegistrationStatus = "RegistrationStatus";

        public const string AccessToken = "AccessToken";


        public const string UserDOB = "UserDOB";


        public const string PersonId = "PersonId";

        public const string BarCodeId = "BarCodeId";

        public const string LoadBarCodeScan = "LoadBarCodeScan";

        public const string MAILERRORMESSAGE = "OOPs error ..! Something went wrong, Send a Mail to Developer ?";

        public const string MAILTYPE = "MAILTYPE";
        public const string SelectedCountryName = "SelectedCountryName";



        public const string STATE = "STATE";




        public const string STATECODE = "STATECODE";


        public const string ScheduleId = "ScheduleId";

        public const string SnagCaptureId = "SnagCaptureId";


        public const string ScheduleData = "ScheduleData";


        public const string AnalyticsData = "AnalyticsData";


        public const string InboxMessageStatus = "InboxMessageStatus";
        public const string CurrentGaller = "CurrentGaller";


        public const string LevelsData = "LevelsData";


        public const string GroupsData = "GroupsData";


        public const string LeadersData = "LeadersData";


        public const string GroupMembers = "GroupMembers";


        public const string GroupsDataDetails = "GroupsDataDetails";


        public const string GroupsCommunicationMode = "GroupsCommunicationMode";

        public const string IsEntireHierarchy = "IsEntireHierarchy";


        public const string LikeUserDetails = "LikeUserDetails";


        /// <summary>
        /// An absolute address kept as a const; as with every const, only rebuilt callers see a
        /// changed value.
        /// </summary>
        public const string TwitterInUrl = "https://twitter.com/example_official";

        public const string FaceBookUrl = "https://www.facebook.com/example.page/";

        public const string WebURL = "http://www.community.example/";


        public const string AdminGroupHierarchyData = "AdminGroupHierarchyData";


        public const string ShowSelectionInGroups = "ShowSelectionInGroups";


        public const string TRADESLIST = "TRADESLIST";

        /// <summary>
        /// The NODATA found
        /// </summary>
        public const string NoDataFound = "NoDataFound";



        public const string CITY = "CITY";

        public const string SelectedCountryCode = "SelectedCountryCode";



        public const string TELECODE = "TELECODE";





        public const string COUNTRY = "COUNTRY";





        public const string DisticDetails = "DisticDetails";


        /// <summary>
        /// A string holding a digit, not an int, so callers must parse it before using it as an
        /// index; GroupsPaginCount below is built the same way.
        /// </summary>
        public const string SelectedMultimediaIndex = "0";



        /// <summary>
        /// STATECODEIDENTITY, CITYCODEIDENTITY and COUNTRYCODEIDENTITY hold three distinct
        /// integers, so a single comparison or switch can tell them apart.
        /// </summary>
        public const int STATECODEIDENTITY = 12;




        public const int COUNTRYCODEIDENTITY = 15;




        public const int CITYCODEIDENTITY = 13;

        /// <summary>
        /// Constant identity for CAMERA
        /// </summary>
        public const int FROMCAMERA = 1;

        /// <summary>
        /// String keys placed between the two image-source codes; FROMCAMERA is 1 and
        /// FROMLOCALIMAGE is 0, so an int left at its default of 0 reads as a local image.
        /// </summary>
        public const string CaptureSnag = "CaptureSnag";

        public const string ReadSnagFromNFC = "ReadSnagFromNFC";





        /// <summary>
        /// Constant identity for Local Image
        /// </summary>
        public const int FROMLOCALIMAGE = 0;


        public const string OTPCODE = "OTPCODE";



        public const string GOTOSETTINGS = "GOTOSETTINGS";

        /// <summary>
        /// The value adds an underscore that the member name lacks.
        /// </summary>
        public const string NEXMOTIME = "NEXMO_TIME";

        public const string SMSSENT = "SMSSENT";

        public const string MOBILENUMBER = "MOBILENUMBER";



        public const string SelectedItemName = "SelectedItemName";


        public const string SelectedMenuItemName = "SelectedMenuItemName";

        public const string SelectedMenuOption = "SelectedMenuOption";


        public const string USERCURRENTADDRESSCHANGED = "USERCURRENTADDRESSCHANGED";


        public const string PersonDetails = "PersonDetails";


        public const string ProductDetails = "ProductDetails";
        public const string InboxMessageId = "InboxMessageId";

        public const string TradeDetails = "TradeDetails";





        public const string PeopleTradeList = "PeopleTradeList";




        public const string BlogCategories = "BlogCategories";

        public const string PeopleCategory = "PeopleCategory";




        public const string SelectedGalleryIndex = "SelectedGalleryIndex";




        public const string EmailId = "EmailId";

        public const string ISADMIN = "ISADMIN";



        /// <summary>
        /// The sync-time keys that follow for local, server, chat and exception times all have
        /// distinct values, so they never collide when used as keys.
        /// </summary>
        public const string LastSyncDatetime = "LastSyncDatetime";



        public const string LastSyncServerDatetime = "LastSyncServerDatetime";



        public const string LastChatSyncDatetime = "LastChatSyncDatetime";



        public const string LastServerChatSyncDatetime = "LastServerChatSyncDatetime";


        public const string LastExceptionSyncTime = "LastExceptionSyncTime";

        public const string LastChatLocalSyncDatetime = "LastChatLocalSyncDatetime";





        public const string PendingAnalytics = "PendingAnalytics";



        /// <summary>
        /// Holds 60, as does SYNCMAXIMUMTIME below; the unit comes from whatever code compares
        /// against it, so check callers before changing either.
        /// </summary>
        public const int MaxTriedInterval = 60;



        /// <summary>
        /// A string holding a digit rather than an int; parse it before doing arithmetic.
        /// </summary>
        public const string GroupsPaginCount = "0";



        /// <summary>
        /// The value LASTSYNCDATETIME differs from LastSyncDatetime only in case, and ordinary
        /// string keys treat the two as different.
        /// </summary>
        public const string SERVERSYNCDATETIME = "LASTSYNCDATETIME";



        public const string GroupsLastSyncDateTime = "GroupsLastSyncDateTime";



        public const string GroupsLastTriesDateTime = "GroupsLastTriesDateTime";


        /// <summary>
        /// The name and value differ: OldDeviceToken holds the plain DeviceToken string, while
        /// NewDeviceToken below keeps its own name.
        /// </summary>
        public const string OldDeviceToken = "DeviceToken";
        public const string BlogArticles = "BlogArticles";



        public const string NewDeviceToken = "NewDeviceToken";



        public const int SYNCMAXIMUMTIME = 60;


        public const string ImportantList = "ImportantList";


        public const string SurveyData = "SurveyData";

        public const string QueryData = "QueryData";


        public const string ConverseType = "ConverseType";


        public const string EngagedData = "EngagedData";

        public const string VotedData = "VotedData";


        public const string ActionType = "ActionType";



        public const string AskQueryData = "AskQueryData";

        public const string Queries = "Queries";

        public const string QueryStatus = "QueryStatus";

        /// <summary>
        /// UnReadMessageCount and the earlier UnReadChatMessagesCount have different values, so
        /// they are separate keys.
        /// </summary>
        public const string UnReadMessageCount = "UnReadMessageCount";


        /// <summary>
        /// Gets or sets a value indicating whether this instance is chat activity running.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is chat activity running; otherwise, <c>false</c>.
        /// </value>
        public static bool ISCHATACTIVITYRUNNING
        {
            // Plain pass-through to chatRunning; a set from any thread changes the value seen
            // everywhere in the process.
            get
            {
                return chatRunning;
            }
            set
            {
                chatRunning = value;
            }
        }

        /// <summary>
        /// Wraps chatThreadRunning the same way, with no checks; it stays false until set.
        /// </summary>
        public static bool IsChatThreadsActive
        {
            get
            {
                return chatThreadRunning;
            }
            set
            {
                chatThreadRunning = value;
            }
        }

        /// <summary>
        /// Wraps dashboardChatActivie the same way, using the field name as it stands.
        /// </summary>
        public static bool ISUSERDASHBOARDCHATTHREADACTIVE
        {
            get
            {
                return dashboardChatActivie;
            }
            set
            {
                dashboardChatActivie = value;
            }
        }
    }
}
