/*
 * Static helpers for an Android app that build menu models, cache typefaces, format times,
 * durations and URL slugs, validate typed input, reshape bitmaps and show modal dialogs. Settings
 * and serialized user and group data live in one private SharedPreferences file. The Set/Get
 * preference methods write and read it, and the group helpers deserialize Json.NET data from keys
 * in it. Static fields hold shared state: lazily loaded typefaces, a notification timestamp, and a
 * single progress dialog that ShowProgressDialogWithOutHeader creates or reuses and
 * DismissProgressDialogWithOutHeader hides. Most methods catch their own exceptions and fall back
 * to a default, while HandleException and the state and city lookups let exceptions reach the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Android.Content;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Widget;
using Android.Webkit;
using Android.Locations;
using Android.Views.InputMethods;
using Android.Accounts;
using System.Text.RegularExpressions;
using Java.Util.Regex;
using Newtonsoft.Json;
using Project9Android.LocalDB;
using Android.Text.Style;
using Android.Text;
using Project9Android.Activities;
using Newtonsoft.Json.Linq;
using Project9Entities.Exceptions;
using Android.Util;
using PCLServiceLib.Engines;
using PCLServiceLib;
using System.IO;
using Android.Graphics;
using System.Net.Sockets;
using Project9Android.Models;
using Project9Entities.Entities;
using Project9Entities.Helpers;
using Android.Graphics.Drawables;
using Square.Picasso;
using Android.Database.Sqlite;
using System.Globalization;
using WebSocketSharp;

namespace Project9Android.Util
{
    /// <summary>
    /// Every field here is static, so what the fields hold is shared by all activities for the life
    /// of the process.
    /// </summary>
    public class Utility
    {
        /// <summary>
        /// These are typeface caches. Each is filled by its SetTypeFace method on first use from
        /// the calling activity's assets and reused afterwards; a null field means that font has
        /// not been loaded yet.
        /// </summary>
        public static Typeface poppinsMedium = null;
        public static Typeface poppinsLight = null;
        private static Typeface roboto = null;
        private static Typeface malana = null;
        private static Typeface robotoRegular = null;
        /// <summary>
        /// This is the one progress dialog used by both progress methods. A new one replaces the
        /// previous instance rather than stacking on top of it.
        /// </summary>
        private static Android.App.Dialog progressDialogMsg = null;
        /// <summary>
        /// Backing store for NotificationDatetime; as a DateTime it reads as DateTime.MinValue
        /// until a value is set.
        /// </summary>
        private static DateTime date;
        public static Android.Util.LruCache ImageLruCache
        {
            get;
            set;
        }

        public static VALSAVANSocketManager MainConnection
        {
            get;
            set;
        }
        /// <summary>
        /// The ConnectivityManager is queried afresh on every read. The result is true only when an
        /// active network exists and its state is Connected; a state such as Connecting, no active
        /// network, or an exception while querying gives false.
        /// </summary>
        public static bool ISNETWORKAVAILABLE
        {
            get
            {
                try
                {
                    ConnectivityManager connectivityManager = (ConnectivityManager)Android.App.Application.Context.GetSystemService(Context.ConnectivityService);
                    NetworkInfo activeConnection = connectivityManager.ActiveNetworkInfo;
                    if ((activeConnection != null) && activeConnection.GetState().Equals(NetworkInfo.State.Connected))
                    {
                        return true;
                    }
                    else
                        return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

       

        public static bool ISITFROMPUSH
        {
            get;
            set;
        }

        public static DateTime NotificationDatetime
        {
            get
            {
                if (date != null)
                    return date;
                else
                    return date;
            }
            set
            {
                date = value;
            }
        }

        /// <summary>
        /// Builds the side-menu entries, twelve in all, in the order they are added. The first one
        /// gets its own text, selection-background and slide-indicator colours, while the others
        /// share white indicators. Font size follows DeviceType: on the common scale a PHONE gets
        /// 18, TABLET7INCH 21 and SMALL_PHONE 14, and anything else (TABLET10INCH) 24.
        /// </summary>
        public static List<Project9Android.Models.MenuItem> GetMenuItems(Android.App.Activity activity)
        {
            var ls = new List<Project9Android.Models.MenuItem>();
            try
            {
                // DeviceType is computed once and reused in every FontSize expression below, so
                // all entries agree on the same screen class.
                var screenType = DeviceType(activity);
                var darkGray = Android.Graphics.Color.ParseColor("#000000");
                var red = Android.Graphics.Color.ParseColor("#D9195A");

                var item = new Models.MenuItem()
                {
                    Color = Android.Graphics.Color.White,
                    TextColor = Android.Graphics.Color.ParseColor("#d40125"),
                    SelectBackGroundIndicator = Android.Graphics.Color.ParseColor("#fef7f8"),
                    Title = "Wall",
                    SlideIndicator = Android.Graphics.Color.ParseColor("#D9195A"),
                    ImageUrl = Resource.Drawable.wall,
                    FontWeight = TypefaceStyle.Normal,
                    FontSize = screenType == Screens.PHONE ? 18 : screenType == Screens.TABLET7INCH ? 21 : screenType == Screens.SMALL_PHONE ? 14 : 24
                };

                ls.Add(item);

                item = new Models.MenuItem()
                {
                    Color = Android.Graphics.Color.White,
                    TextColor = darkGray,
                    Title = "Schedule",
                    SelectBackGroundIndicator = Android.Graphics.Color.White,
                    ImageUrl = Resource.Drawable.schedule,
                    SlideIndicator = Android.Graphics.Color.White,
                    FontWeight = TypefaceStyle.Normal,
                    FontSize = screenType == Screens.PHONE ? 18 : screenType == Screens.TABLET7INCH ? 21 : screenType == Screens.SMALL_PHONE ? 14 : 24
                };

                ls.Add(item);

                item = new Models.MenuItem()
                {
                    Color = Android.Graphics.Color.White,
                    TextColor = darkGray,
                    Title = "Profile",
                    SelectBackGroundIndicator = Android.Graphics.Color.White,
                    ImageUrl = Resource.Drawable.user_profile,
                    SlideIndicator = Android.Graphics.Color.White,
                    FontWeight = TypefaceStyle.Normal,
                    FontSize = screenType == Screens.PHONE ? 18 : screenType == Screens.TABLET7INCH ? 21 : screenType == Screens.SMALL_PHONE ? 14 : 24
                };

                ls.Add(item);

                item = new Models.MenuItem()
                {
                    Color = Android.Graphics.Color.White,
                    TextColor = darkGray,
                    Title = "Feedback",
                    SlideIndicator = Android.Graphics.Color.White,
                    SelectBackGroundIndicator = Android.Graphics.Color.White,
                    ImageUrl = Resource.Drawable.feedback,
                    FontWeight = TypefaceStyle.Normal,
                    FontSize = screenType == Screens.PHONE ? 18 : screenType == Screens.TABLET7INCH ? 21 : screenType == Screens.SMALL_PHONE ? 14 : 24
                };

                ls.Add(item);

                item = new Models.MenuItem()
                {
                    Color = Android.Graphics.Color.White,
                    TextColor = darkGray,
                    SelectBackGroundIndicator = Android.Graphics.Color.White,
                    Title = "Announcements",
                    ImageUrl = Resource.Drawable.announcements,
                    SlideIndicator = Android.Graphics.Color.White,
                    FontWeight = TypefaceStyle.Normal,
                    FontSize = screenType == Screens.PHONE ? 18 : screenType == Screens.TABLET7INCH ? 21 : screenType == Screens.SMALL_PHONE ? 14 : 24
                };

                ls.Add(item);

                item = new Models.MenuItem()
                {
                    Color = Android.Graphics.Color.White,
                    TextColor = darkGray,
                    SelectBackGroundIndicator = Android.Graphics.Color.White,
                    Title = "News & Updates",
                    ImageUrl = Resource.Drawable.news_updates,
                    SlideIndicator = Android.Graphics.Color.White,
                    FontWeight = TypefaceStyle.Normal,
                    FontSize = screenType == Screens.PHONE ? 18 : screenType == Screens.TABLET7INCH ? 21 : screenType == Screens.SMALL_PHONE ? 14 : 24
                };

                ls.Add(item);

                // Knowledge Game uses 17 on a phone instead of 18; About Us, Contact Us, Logger
                // and SignOut below drop to 16, while the tablet and small-phone sizes stay the
                // same.
                item = new Models.MenuItem()
                {
                    Color = Android.Graphics.Color.White,
                    TextColor = darkGray,
                    SelectBackGroundIndicator = Android.Graphics.Color.White,
                    Title = "Knowledge Game",
                    ImageUrl = Resource.Drawable.knowledgegame,
                    SlideIndicator = Android.Graphics.Color.White,
                    FontWeight = TypefaceStyle.Normal,
                    FontSize = screenType == Screens.PHONE ? 17 : screenType == Screens.TABLET7INCH ? 21 : screenType == Screens.SMALL_PHONE ? 14 : 24
                };

                ls.Add(item);

                item = new Models.MenuItem()
                {
                    Color = Android.Graphics.Color.White,
                    TextColor = darkGray,
                    Title = "Your Opinion",
                    SelectBackGroundIndicator = Android.Graphics.Color.White,
                    ImageUrl = Resource.Drawable.yourpoll,
                    SlideIndicator = Android.Graphics.Color.White,
                    FontWeight = TypefaceStyle.Normal,
                    FontSize = screenType == Screens.PHONE ? 18 : screenType == Screens.TABLET7INCH ? 21 : screenType == Screens.SMALL_PHONE ? 14 : 24
                };

                ls.Add(item);

                item = new Models.MenuItem()
                {
                    Color = Android.Graphics.Color.White,
                    TextColor = darkGray,
                    Title = "About Us",
                    ImageUrl = Resource.Drawable.announcements,
                    SlideIndicator = Android.Graphics.Color.White,
                    FontWeight = TypefaceStyle.Normal,
                    FontSize = screenType == Screens.PHONE ? 16 : screenType == Screens.TABLET7INCH ? 21 : screenType == Screens.SMALL_PHONE ? 14 : 24
                };

                ls.Add(item);

                item = new Models.MenuItem()
                {
                    Color = Android.Graphics.Color.White,
                    TextColor = darkGray,
                    Title = "Contact Us",
                    ImageUrl = Resource.Drawable.aboutus,
                    SlideIndicator = Android.Graphics.Color.White,
                    FontWeight = TypefaceStyle.Normal,
                    FontSize = screenType == Screens.PHONE ? 16 : screenType == Screens.TABLET7INCH ? 21 : screenType == Screens.SMALL_PHONE ? 14 : 24
                };

                ls.Add(item);

                item = new Models.MenuItem()
                {
                    Color = Android.Graphics.Color.White,
                    TextColor = darkGray,
                    Title = "Logger",
                    SlideIndicator = Android.Graphics.Color.White,
                    FontWeight = TypefaceStyle.Normal,
                    ImageUrl = Resource.Drawable.logger_icon,
                    FontSize = screenType == Screens.PHONE ? 16 : screenType == Screens.TABLET7INCH ? 21 : screenType == Screens.SMALL_PHONE ? 14 : 24
                };

                ls.Add(item);

                item = new Models.MenuItem()
                {
                    Color = Android.Graphics.Color.White,
                    TextColor = darkGray,
                    Title = "SignOut",
                    SlideIndicator = Android.Graphics.Color.White,
                    FontWeight = TypefaceStyle.Normal,
                    ImageUrl = Resource.Drawable.signout_1,
                    FontSize = screenType == Screens.PHONE ? 16 : screenType == Screens.TABLET7INCH ? 21 : screenType == Screens.SMALL_PHONE ? 14 : 24
                };

                ls.Add(item);
            }
            catch (Exception ex)
            {
                // On failure the error is logged and passed to ExceptionHandler. The entries added
                // before the failure are still returned, so the caller can receive a shorter list.
                Android.Util.Log.Error("YUVA KERATALU", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, activity);
            }
            return ls;
        }

        /// <summary>
        /// Returns nine action entries whose Tagval numbers them 0 to 8 in list order. The first
        /// entry sets only colours, title and selection background, leaving its font fields at the
        /// MenuItem defaults. If building the list fails, the empty list created first is returned.
        /// </summary>
        public static List<Models.MenuItem> GetFilterOptionList()
        {
            var ls = new List<Models.MenuItem>();
            try
            {
                ls = new List<Models.MenuItem>()
                {

                    new Models.MenuItem()
                    {
                        Tagval = 0,
                        Color = Android.Graphics.Color.White,
                        TextColor = Android.Graphics.Color.Black,
                        Title = "Get Connection ID",
                        SelectBackGroundIndicator = Android.Graphics.Color.ParseColor("#fef7f8"),
                    },
                    new Models.MenuItem()
                    {
                        Tagval = 1,
                        Color = Android.Graphics.Color.White,
                        TextColor = Android.Graphics.Color.Black,
                        Title = "Show Access Token",
                        SlideIndicator = Android.Graphics.Color.White,
                        SelectBackGroundIndicator = Android.Graphics.Color.White,
                        FontWeight = TypefaceStyle.Normal,
                        FontSize = 18
                    },
                      new Models.MenuItem()
                    {
                        Tagval = 2,
                        Color = Android.Graphics.Color.White,
                        TextColor = Android.Graphics.Color.Black,
                        Title = "Refresh Indicator",
                        SlideIndicator = Android.Graphics.Color.White,
                        SelectBackGroundIndicator = Android.Graphics.Color.White,
                        FontWeight = TypefaceStyle.Normal,
                        FontSize =  18
                    },
                      new Models.MenuItem()
                    {
                        Tagval = 3,
                        Color = Android.Graphics.Color.White,
                        TextColor = Android.Graphics.Color.Black,
                        Title = "Current Status",
                        SlideIndicator = Android.Graphics.Color.White,
                        SelectBackGroundIndicator = Android.Graphics.Color.White,
                        FontWeight = TypefaceStyle.Normal,
                        FontSize =  18
                    },
                      new Models.MenuItem()
                    {
                        Tagval = 4,
                        Color = Android.Graphics.Color.White,
                        TextColor = Android.Graphics.Color.Black,
                        Title = "IsAlive",
                        SlideIndicator = Android.Graphics.Color.White,
                        SelectBackGroundIndicator = Android.Graphics.Color.White,
                        FontWeight = TypefaceStyle.Normal,
                        FontSize =  18
                    },
                      new Models.MenuItem()
                    {
                        Tagval = 5,
                        Color = Android.Graphics.Color.White,
                        TextColor = Android.Graphics.Color.Black,
                        Title = "Open",
                        SlideIndicator = Android.Graphics.Color.White,
                        SelectBackGroundIndicator = Android.Graphics.Color.White,
                        FontWeight = TypefaceStyle.Normal,
                        FontSize =  18
                    },

                       new Models.MenuItem()
                    {
                        Tagval = 6,
                        Color = Android.Graphics.Color.White,
                        TextColor = Android.Graphics.Color.Black,
                        Title = "Close",
                        SlideIndicator = Android.Graphics.Color.White,
                        SelectBackGroundIndicator = Android.Graphics.Color.White,
                        FontWeight = TypefaceStyle.Normal,
                        FontSize =  18
                    },
                      new Models.MenuItem()
                    {
                        Tagval = 7,
                        Color = Android.Graphics.Color.White,
                        TextColor = Android.Graphics.Color.Black,
                        Title = "Invoke Heart Beat",
                        SlideIndicator = Android.Graphics.Color.White,
                        SelectBackGroundIndicator = Android.Graphics.Color.White,
                        FontWeight = TypefaceStyle.Normal,
                        FontSize =  18
                    },


                    new Models.MenuItem()
                    {
                        Tagval = 8,
                        Color = Android.Graphics.Color.White,
                        TextColor = Android.Graphics.Color.Black,
                        Title = "Cancel",
                        SlideIndicator = Android.Graphics.Color.White,
                        SelectBackGroundIndicator = Android.Graphics.Color.White,
                        FontWeight = TypefaceStyle.Normal,
                        FontSize =  18
                    },
                };




            }
            catch (Exception)
            { }

            return ls;
        }

        /// <summary>
        /// Classifies the screen by its smallest width in dp from GetScreenSize. Above 720 gives
        /// TABLET10INCH, 600 to 720 gives TABLET7INCH, 300 up to 600 gives PHONE, and below 300 the
        /// starting SMALL_PHONE stays. For example, 1080 by 1920 pixels at density 3 is 360 by 640
        /// dp, so 360 gives PHONE. If measuring throws, the handler is called and SMALL_PHONE is
        /// returned.
        /// </summary>
        public static Screens DeviceType(Android.App.Activity activity)
        {
            var size = Screens.SMALL_PHONE;
            try
            {
                var screenSize = GetScreenSize(activity);
                if (screenSize > 720)
                {
                    size = Screens.TABLET10INCH;
                }
                else if (screenSize >= 600)
                {
                    size = Screens.TABLET7INCH;
                }
                else if (screenSize >= 300)
                {
                    size = Screens.PHONE;
                }
                return size;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, activity);
            }
            return size;
        }
        /// <summary>
        /// Loads one font into the shared roboto cache. Empty text, or text starting with a Latin
        /// letter, selects the Light .ttf asset; any other text selects the alternative .ttf asset.
        /// Because the cache is checked first, textTitle matters only on the call that fills it,
        /// and later calls reuse that font whatever their text. A null view just fills the cache.
        /// </summary>
        public static void SetTypeFaceRobotoLight(Android.App.Activity activity, Android.Widget.TextView btn, string textTitle = "", TypefaceStyle tyfe = TypefaceStyle.Normal)
        {
            try
            {
                if (roboto == null)
                {
                    if (string.IsNullOrEmpty(textTitle))
                        roboto = Typeface.CreateFromAsset(activity.Assets, @"fonts/Poppins-Light.ttf");
                    else
                    {
                        // The pattern tests only the start of the text, ignoring case. "abc 123"
                        // matches, while " abc" with a leading space, or text beginning in a
                        // non-Latin script, does not.
                        var match = Regex.Match(textTitle, @"(?i)^[a-z]+");
                        if (match != null && match.Success)
                            roboto = Typeface.CreateFromAsset(activity.Assets, @"fonts/Poppins-Light.ttf");
                        else
                            roboto = Typeface.CreateFromAsset(activity.Assets, @"fonts/Mallanna.ttf");
                    }
                }
                if (btn != null)
                {
                    btn.SetTypeface(roboto, tyfe);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, activity);
            }
        }

        /// <summary>
        /// Returns true when the text begins with at least one Latin letter a to z in either case,
        /// using the same test as SetTypeFaceRobotoLight. Any other first character gives false. A
        /// null string makes Regex.Match throw, which is logged and also gives false.
        /// </summary>
        public static Boolean CheckIsTeluguOrEnglishText(string textTitle)
        {
            bool isEnglish = false;
            try
            {
                var match = Regex.Match(textTitle, @"(?i)^[a-z]+");
                isEnglish = match.Success;
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("YUVA KERATALU", ex.Message);
            }
            return isEnglish;
        }

        /// <summary>
        /// Lazily loads the alternative font into malana and applies it with the requested style. A
        /// null view or a missing asset is logged and leaves the view unchanged.
        /// </summary>
        public static void SetTypeFaceMalana(Android.App.Activity activity, Android.Widget.TextView btn, TypefaceStyle tyfe = TypefaceStyle.Normal)
        {

            try
            {
                if (malana == null)
                {
                    malana = Typeface.CreateFromAsset(activity.Assets, @"fonts/Mallanna.ttf");
                }
                btn.SetTypeface(malana, tyfe);
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("YUVA KERATALU", ex.Message);
            }
        }

        /// <summary>
        /// Uses the same lazy pattern for the public poppinsLight field. The progress dialog and
        /// the error dialogs style their texts through this method.
        /// </summary>
        public static void SetTypeFacePoppinsLight(Android.App.Activity activity, Android.Widget.TextView btn, TypefaceStyle tyfe = TypefaceStyle.Normal)
        {

            try
            {
                if (poppinsLight == null)
                {
                    poppinsLight = Typeface.CreateFromAsset(activity.Assets, @"fonts/Poppins-Light.ttf");
                }
                btn.SetTypeface(poppinsLight, tyfe);
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("YUVA KERATALU", ex.Message);
            }
        }


        /// <summary>
        /// Caches in robotoRegular but loads the same Light asset file as SetTypeFacePoppinsLight.
        /// The two methods therefore render alike while holding separate Typeface objects.
        /// </summary>
        public static void SetTypeFaceRobotoRegular(Android.App.Activity activity, Android.Widget.TextView btn, TypefaceStyle tyfe = TypefaceStyle.Normal)
        {

            try
            {
                if (robotoRegular == null)
                {
                    robotoRegular = Typeface.CreateFromAsset(activity.Assets, @"fonts/Poppins-Light.ttf");
                }
                btn.SetTypeface(robotoRegular, tyfe);
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("YUVA KERATALU", ex.Message);
            }
        }

        /// <summary>
        /// Lazy loader for the Medium asset. The style argument is handed to SetTypeface together
        /// with the cached face, so the view's weight comes from both.
        /// </summary>
        public static void SetTypeFacePoppinsMedium(Android.App.Activity activity, Android.Widget.TextView btn, TypefaceStyle tyfe = TypefaceStyle.Normal)
        {

            try
            {
                if (poppinsMedium == null)
                {
                    poppinsMedium = Typeface.CreateFromAsset(activity.Assets, @"fonts/Poppins-Medium.ttf");
                }
                btn.SetTypeface(poppinsMedium, tyfe);
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("YUVA KERATALU", ex.Message);
            }
        }


        /// <summary>
        /// Produces title case through the en-US TextInfo with user overrides off, so the device
        /// locale does not change the rules. "hello world" becomes "Hello World", while words
        /// written entirely in capitals are left as they are by ToTitleCase. A null argument makes
        /// ToTitleCase throw, which is logged, and the null is returned.
        /// </summary>
        public static string ToCamelCase(string the_string)
        {
            var result = the_string;
            try
            {
                TextInfo myTI = new CultureInfo("en-US", false).TextInfo;
                result = myTI.ToTitleCase(result);
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("YUVA KERATALU", ex.Message);
            }

            return result;

        }
        public static string GetTimeString(DateTime lastSeendDate)
        {
            string str = string.Empty;

            try
            {
                // Each difference is rounded to the nearest whole unit first, with ties going to
                // the even number. So 1.4 days becomes 1 and falls through to the hour tests (34
                // hours gives "yesterday"), while 1.6 days becomes 2 and gives "2 days ago".
                var diffHours = System.Math.Round(DateTime.Now.Subtract(lastSeendDate).TotalHours);
                var diffDays = System.Math.Round(DateTime.Now.Subtract(lastSeendDate).TotalDays);
                var diffMinutes = System.Math.Round(DateTime.Now.Subtract(lastSeendDate).TotalMinutes);
                // The chain checks from the largest unit down: over 365 days gives whole years,
                // over 30 whole months, over 1 a day count, over 24 hours "yesterday". Under one
                // hour, at most 1 minute gives "just now" and more gives the minute count. Trace:
                // 30 minutes rounds hours to 0 and gives "30 Min ago"; 40 minutes rounds to 1 and
                // gives "1 Hours ago". A future time yields negative values and lands on "just
                // now".
                str = diffDays > 365 ? System.Math.Floor((diffDays / 365)) + " years ago" :
                             diffDays > 30 ? System.Math.Floor(diffDays / 30) + "months ago" :
                             diffDays > 1 ? diffDays.ToString() + " days ago" :
                             diffHours > 24 ? "yesterday" :
                             diffHours < 1 ? diffMinutes <= 1 ? "just now" :
                             diffMinutes.ToString() + " Min ago" : diffHours.ToString() + " Hours ago";
            }
            catch (Exception ex) { Android.Util.Log.Error("EXCEPTION GetTimeString:", ex.Message); }

            return str;
        }



        #region Date Methods

        /// <summary>
        /// With no argument the current local time is used. No culture is passed, so the "/"
        /// separator and the AM/PM designator come from the current culture. ParseDate's invariant
        /// "MM/dd/yyyy hh:mm:ss tt" entry reads the result back only when the current culture uses
        /// those same symbols.
        /// </summary>
        public static string GetStringFormatFromDate(DateTime? dateTime = null)
        {
            if (dateTime == null)
                dateTime = DateTime.Now;
            return string.Format("{0:MM/dd/yyyy hh:mm:ss tt}", dateTime);
        }

        #endregion Date Methods
        #region "UrlFormat"

        /// <summary>
        /// Turns spaces, dots and apostrophes into hyphens, so "a b.c'd" becomes "a-b-c-d"; other
        /// punctuation is kept. A null title throws inside Replace, and the catch returns the null
        /// unchanged.
        /// </summary>
        public static string GetFormatStringUrl(string title)
        {

            try
            {
                return title.Replace(" ", "-").Replace(".", "-").Replace("'", "-");
            }
            catch (Exception)
            {
                return title;
            }
        }

        /// <summary>
        /// Builds a new list of thirteen ActivityType names via ToString on each call. It covers
        /// blog, video, gallery, appreciation, schedule, birth, announcement, benefit, survey and
        /// knowledge-game events, and callers may modify the returned list freely.
        /// </summary>
        public static List<string> GetWallTemplatesBasedOnRole(string role = "")
        {
            List<string> allowedWallActivities = null;
            try
            {

                allowedWallActivities = new List<string>()
                {
                    ActivityType.BlogPost.ToString(),
                    ActivityType.Video.ToString(),
                    ActivityType.ImageGallery.ToString(),
                    ActivityType.AppreciationRecieved.ToString(),
                    ActivityType.AppreciationGiven.ToString(),
                    ActivityType.ScheduleAssigned.ToString(),
                    ActivityType.ScheduleUpdated.ToString(),
                    ActivityType.ScheduleCreated.ToString(),
                    ActivityType.Born.ToString(),
                    ActivityType.AnnouncementPublished.ToString(),
                    ActivityType.BenefitPost.ToString(),
                    ActivityType.SurveyCreated.ToString(),
                    ActivityType.KnowledgeGameCreated.ToString(),
                };
            }
            catch (Exception ex)
            { Console.WriteLine(ex.Message); }
            return allowedWallActivities;
        }

        /// <summary>
        /// Built the same way, this list holds six ActivityType names for app and web login,
        /// logout, chat and messaging events.
        /// </summary>
        public static List<string> GetWallActivityTypes(string role = "")
        {
            List<string> allowedWallActivities = null;
            try
            {

                allowedWallActivities = new List<string>()
                {
                    ActivityType.AppLogin.ToString(),
                    ActivityType.AppLogout.ToString(),
                    ActivityType.Chating.ToString(),
                    ActivityType.Messaging.ToString(),
                    ActivityType.MessageRead.ToString(),
                    ActivityType.WebLogin.ToString()
                };
            }
            catch (Exception ex)
            { Console.WriteLine(ex.Message); }
            return allowedWallActivities;
        }


        /// <summary>
        /// Builds a slug ending in "/"; null or empty text is returned as is, without the slash.
        /// Otherwise each listed punctuation mark and every space becomes a hyphen. Collapsing is
        /// one left-to-right pass of Replace("--", "-"), so a pair shrinks to one hyphen but a run
        /// of four shrinks to two. Trace: "Hello, World!" becomes "Hello--World-", then
        /// "Hello-World-", then "Hello-World-/". If anything throws, ExceptionHandler is told and
        /// an empty string is returned.
        /// </summary>
        public static string FormatStringForUrl(string text)
        {

            try
            {
                if (string.IsNullOrEmpty(text))
                    return text;
                return text.Replace(' ', '-').Replace(" ", "-").Replace(',', '-')
                            .Replace('?', '-').Replace(':', '-').Replace('|', '-').Replace('&', '-')
                            .Replace('@', '-').Replace('.', '-').Replace('=', '-').Replace('+', '-')
                            .Replace('\'', '-').Replace('/', '-').Replace(';', '-').Replace('*', '-').Replace('!', '-')
                            .Replace('.', '-').Replace('^', '-').Replace('“', '-').Replace('%', '-').Replace('#', '-')
                            .Replace(':', '-').Replace('’', '-').Replace('‘', '-').Replace('[', '-').Replace(']', '-')
                            .Replace('"', '-').Replace('-', '-').Replace("--", "-").Replace("---", "-").Replace("----", "-").Trim() + "/";
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, null);
            }
            return string.Empty;
        }


        #endregion "UrlFormat"

        /// <summary>
        /// Minutes are those left after whole hours are taken out, and the hours are not printed.
        /// So 3725 seconds (1 h, 2 min, 5 s) gives "02 : 05". Minutes and seconds are zero-padded
        /// to two digits. The normal result has spaces around the colon, while the fallback after
        /// an exception is "00:00" without them.
        /// </summary>
        public static string GetAudioTime(int audioSeconds)
        {
            try
            {
                long timeInMilliseconds = Convert.ToInt64(audioSeconds * 1000);
                long seconds = timeInMilliseconds / 1000;
                long hours = seconds / 3600;
                long minutes = (seconds - hours * 3600) / 60;
                long remainingSeconds = seconds - (hours * 3600 + minutes * 60);
                string minutesString = minutes < 10 ? "0" + minutes : "" + minutes;
                string secondsString = remainingSeconds < 10 ? "0" + remainingSeconds : "" + remainingSeconds;
                return minutesString + " : " + secondsString;
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("YUVA KERATALU", ex.Message);
            }
            return "00:00";
        }

        /// <summary>
        /// Reads the duration metadata, which the retriever reports as milliseconds in text form,
        /// and formats it like GetAudioTime: "95000" is 95 s, giving "01 : 35". A null duration
        /// string converts to 0 and gives "00 : 00". An unreadable path lands in the catch, which
        /// reports to ExceptionHandler and returns "0 : 0".
        /// </summary>
        public static string GetVideoDuration(string videoPath, Android.App.Activity activity)
        {
            try
            {
                MediaMetadataRetriever mediaMetadataRetriever = new MediaMetadataRetriever();
                mediaMetadataRetriever.SetDataSource(videoPath);
                string durationStr = mediaMetadataRetriever.ExtractMetadata(MetadataKey.Duration);
                long millSecond = Convert.ToInt64(durationStr);
                long seconds = millSecond / 1000;
                long hours = seconds / 3600;
                long minutes = (seconds - hours * 3600) / 60;
                long remainingSeconds = seconds - (hours * 3600 + minutes * 60);
                string minutesString = minutes < 10 ? "0" + minutes : "" + minutes;
                string secondsString = remainingSeconds < 10 ? "0" + remainingSeconds : "" + remainingSeconds;
                string audioDuration = minutesString + " : " + secondsString;
                return audioDuration;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, activity);
                return 0 + " : " + 0;
            }
        }

        /// <summary>
        /// Returns the Settings.Secure ANDROID_ID of the device, read through the given context's
        /// ContentResolver. The Activity overload below does the same through the activity.
        /// </summary>
        public static string GetDeviceUniqueId(Context context)
        {
            string androidId = Settings.Secure.GetString(context.ContentResolver, Settings.Secure.AndroidId);
            return androidId;
        }

        public static string GetDeviceUniqueId(Android.App.Activity activity)
        {
            string androidId = Settings.Secure.GetString(activity.ContentResolver, Settings.Secure.AndroidId);
            return androidId;
        }

        /// <summary>
        /// Queries the content resolver for the file-path column of the media row behind the URI
        /// and returns the first row's value. A null cursor gives null, and the using block closes
        /// the cursor before returning.
        /// </summary>
        public static string GetPathToImage(Android.App.Activity activity, Android.Net.Uri uri)
        {
            string doc = null;
            string[] proj = new string[] { MediaStore.Images.Media.InterfaceConsts.Data };
            using (var cursor = activity.ContentResolver.Query(uri, proj, null, null, null))
            {
                if (cursor != null)
                {
                    var columnIndex = cursor.GetColumnIndexOrThrow(MediaStore.Images.Media.InterfaceConsts.Data);
                    cursor.MoveToFirst();
                    doc = cursor.GetString(columnIndex);
                }
            }
            return doc;
        }

        /// <summary>
        /// Returns the width in pixels of the default display, as reported by Display.GetSize, as a
        /// float. GetScreenHeight below does the same for the height.
        /// </summary>
        public static float GetScreenWidth(Android.App.Activity activity)
        {
            Android.Views.Display display = activity.WindowManager.DefaultDisplay;
            Android.Graphics.Point size = new Android.Graphics.Point();
            display.GetSize(size);
            return size.X;
        }

        public static float GetScreenHeight(Android.App.Activity activity)
        {
            Android.Views.Display display = activity.WindowManager.DefaultDisplay;
            Android.Graphics.Point size = new Android.Graphics.Point();
            display.GetSize(size);
            return size.Y;
        }
        /// <summary>
        /// Returns the smaller of width and height after converting pixels to dp by dividing by
        /// density. For example, 1440 by 2560 pixels at density 4 is 360 by 640 dp, so the result
        /// is 360. DeviceType buckets this value, and the catch rethrows so a failure reaches
        /// DeviceType's handler.
        /// </summary>
        public static float GetScreenSize(Android.App.Activity activity)
        {
            try
            {
                DisplayMetrics dm = new DisplayMetrics();
                activity.WindowManager.DefaultDisplay.GetMetrics(dm);
                float density = dm.Density;
                float widthDp = dm.WidthPixels / density;
                float heightDp = dm.HeightPixels / density;
                float smallestWidth = System.Math.Min(widthDp, heightDp);
                return smallestWidth;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Writes one string under the key into the shared private preferences file with Commit,
        /// which writes synchronously on the calling thread. Failures are logged at debug level and
        /// not reported. A null value removes the key, as SharedPreferences.Editor treats a null
        /// string that way.
        /// </summary>
        public static void SetUserPreference(string key, string value)
        {
            try
            {
                ISharedPreferences sharedPreferences = Android.App.Application.Context.GetSharedPreferences("YUVA KERATALU", FileCreationMode.Private);
                sharedPreferences.Edit().PutString(key, value).Commit();
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("YUVA KERATALU", ex.Message);
            }
        }

        /// <summary>
        /// Performs the same write as SetUserPreference but returns true when the write path ran
        /// without an exception and false when one was thrown.
        /// </summary>
        public static bool SetUserPreferences(string key, string value)
        {
            try
            {
                ISharedPreferences sharedPreferences = Android.App.Application.Context.GetSharedPreferences("YUVA KERATALU", FileCreationMode.Private);
                sharedPreferences.Edit().PutString(key, value).Commit();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static void ConnectSignalR(string userName, string password)
        {
        }

        /// <summary>
        /// Reads from the same preferences file. A key that was never set, or was removed, gives an
        /// empty string, while an exception gives null, so callers that test with
        /// string.IsNullOrEmpty treat both alike.
        /// </summary>
        public static string GetUserPreference(string key)
        {
            try
            {
                ISharedPreferences sharedPreferences = Android.App.Application.Context.GetSharedPreferences("YUVA KERATALU", FileCreationMode.Private);
                return sharedPreferences.GetString(key, string.Empty);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Removes the UserUniqueId and UserName keys, clears every remaining preference, and then
        /// deletes the SQLite table through SQLiteDB. The preferences are already gone before the
        /// database step runs, so if DeleteSQLiteTable throws, the error goes to ExceptionHandler
        /// with the preferences cleared.
        /// </summary>
        public static void RemoveUserPreferences(Android.App.Activity activity = null)
        {
            try
            {
                Utility.SetUserPreference("UserUniqueId", null);
                Utility.SetUserPreference("UserName", null);
                ISharedPreferences sharedPreferences = Android.App.Application.Context.GetSharedPreferences("YUVA KERATALU", FileCreationMode.Private);
                sharedPreferences.Edit().Clear().Commit();
                SQLiteDB.Instance.DeleteSQLiteTable();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, activity);
            }
        }

        /// <summary>
        /// Vibrates for 50 milliseconds only when the "VIBRATION" preference is empty or missing.
        /// Any stored value there, whatever its content, suppresses it.
        /// </summary>
        public static void VibrateMe(Android.App.Activity activity)
        {
            try
            {
                string lastvibrationTime = GetUserPreference("VIBRATION");
                if (string.IsNullOrEmpty(lastvibrationTime))
                {
                    Vibrator v = (Vibrator)activity.GetSystemService(Context.VibratorService);
                    v.Vibrate(50);
                }
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("YUVA KERATALU", ex.Message);
            }
        }

        /// <summary>
        /// Java's Matcher.Matches tests the whole string, so only a non-empty run of digits passes:
        /// "12345" is true, while "+1 23" or "" are false. No length limit applies. Null throws
        /// inside Matcher, is logged and gives false.
        /// </summary>
        public static bool ValidateMobileNumber(string mobileNumber)
        {
            try
            {
                Pattern pattern = Pattern.Compile("\\d+");
                Matcher matcher = pattern.Matcher(mobileNumber);
                return matcher.Matches();
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("YUVA KERATALU", ex.Message);
                return false;
            }
        }

        public static bool VlidateTestMessage(string textMsg)
        {
            try
            {
                string expression = "^((https?|ftp)://|(www|ftp)\\.)?[a-z0-9-]+(\\.[a-z0-9-]+)+([/?].*)?$";
                Pattern pattern = Pattern.Compile(expression);
                Matcher matcher = pattern.Matcher(textMsg);
                if (matcher.Find())
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("YUVA KERATALU", ex.Message);
                return false;
            }
            return false;
        }
        /// <summary>
        /// Hides the shared dialog if one exists, but the field keeps the dismissed instance. A
        /// later show call with an override message therefore reuses and re-shows that instance.
        /// The field is cleared only when Dismiss throws, which forces the next show to build a
        /// fresh dialog.
        /// </summary>
        public static void DismissProgressDialogWithOutHeader()
        {

            try
            {
                if (progressDialogMsg != null)
                    progressDialogMsg.Dismiss();
            }
            catch
            {
                progressDialogMsg = null;
            }
        }

        /// <summary>
        /// A new dialog is built when overrideMsg is empty or none exists yet, dismissing and
        /// replacing any earlier one. With a non-empty overrideMsg and an existing dialog, that
        /// dialog is kept and only its text changes. Either way the message is set, styled bold
        /// through SetTypeFacePoppinsLight, and shown. The dialog cannot be cancelled by the user,
        /// so DismissProgressDialogWithOutHeader must be called to remove it.
        /// </summary>
        public static void ShowProgressDialogWithOutHeader(Android.App.Activity activity, string message, string overrideMsg = "")
        {
            try
            {
                if (string.IsNullOrEmpty(overrideMsg) || progressDialogMsg == null)
                {
                    if (progressDialogMsg != null)
                        progressDialogMsg.Dismiss();
                    progressDialogMsg = new Android.App.Dialog(activity);
                    progressDialogMsg.RequestWindowFeature(1);
                    progressDialogMsg.SetContentView(Resource.Layout.Progress_dialog_withoutHeader);
                    progressDialogMsg.SetCancelable(false);
                    progressDialogMsg.Window.SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.Transparent));
                }

                var Window = progressDialogMsg.Window;
                Window.SetLayout(-2, -2);
                Window.SetGravity(Android.Views.GravityFlags.Center);
                var txtmessage = progressDialogMsg.FindViewById<TextView>(Resource.Id.txtProgressMessage);
                txtmessage.Text = message;
                SetTypeFacePoppinsLight(activity, txtmessage, TypefaceStyle.Bold);

                var image = progressDialogMsg.FindViewById<ProgressBar>(Resource.Id.pbSpinner);
                progressDialogMsg.Show();
            }
            catch (Exception)
            {
                progressDialogMsg.Dismiss();
            }
        }

        /// <summary>
        /// Preference key of the multi-select setting of knowledge games.
        /// </summary>
        public const string VersionIdMultiSelectEnabled = "VersionIdMultiSelectEnabled";

        /// <summary>
        /// A REST address: the route under PROJECTSHARPBASEURL, the record id, then the application
        /// and tenant.
        /// </summary>
        public static string GetRestApi(string route, string id, string applicationId, string tenantId)
        {
            // The base address and route are joined as given, so the route must supply its own
            // separators. The id, applicationId and tenantId are percent-escaped, so an id of "a
            // b/c" becomes "a%20b%2Fc". A null id, applicationId or tenantId makes
            // EscapeDataString throw ArgumentNullException, which reaches the caller.
            return LibraryConstants.PROJECTSHARPBASEURL + route + System.Uri.EscapeDataString(id) + "?applicationId=" + System.Uri.EscapeDataString(applicationId) + "&tenantId=" + System.Uri.EscapeDataString(tenantId);
        }

        /// <summary>
        /// This is the method form of ISNETWORKAVAILABLE; connectivity is queried afresh on each
        /// call.
        /// </summary>
        public static bool IsNetworkAvailable()
        {
            return ISNETWORKAVAILABLE;
        }

        /// <summary>
        /// Encodes the bitmap as PNG into memory; PNG is lossless, so the quality argument of 0
        /// does not degrade it. A null bitmap or an encoding failure is logged and returns null.
        /// </summary>
        public static byte[] GetImageBytesFromBitmap(Bitmap bitmap)
        {
            byte[] bitmapData = null;
            try
            {
                using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
                {
                    bitmap.Compress(Bitmap.CompressFormat.Png, 0, stream);
                    bitmapData = stream.ToArray();
                }
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("Error :: GetImageBytesFromBitmap", ex.Message);
            }
            return bitmapData;
        }

        /// <summary>
        /// Draws the source into a fixed 350 by 350 bitmap clipped to a circle centred at (174.5,
        /// 174.5) with radius 175. The whole source rectangle is scaled into the square, so a 700
        /// by 350 image is squeezed to half its width rather than cropped. If drawing fails after
        /// the target exists, that target is still returned; null comes back only when CreateBitmap
        /// itself fails.
        /// </summary>
        public static Bitmap GetRoundedShape(Bitmap scaleBitmapImage)
        {
            Bitmap targetBitmap = null;
            try
            {
                int targetWidth = 350;
                int targetHeight = 350;
                targetBitmap = Bitmap.CreateBitmap(targetWidth, targetHeight,
                                Bitmap.Config.Argb8888);
                Canvas canvas = new Canvas(targetBitmap);
                Android.Graphics.Path path = new Android.Graphics.Path();
                path.AddCircle(((float)targetWidth - 1) / 2,
                    ((float)targetHeight - 1) / 2,
                    (Math.Min(((float)targetWidth), ((float)targetHeight)) / 2),
                    Android.Graphics.Path.Direction.Ccw);

                canvas.ClipPath(path);
                Bitmap sourceBitmap = scaleBitmapImage;
                canvas.DrawBitmap(sourceBitmap,
                    new Rect(0, 0, sourceBitmap.Width,
                    sourceBitmap.Height),
                    new Rect(0, 0, targetWidth, targetHeight), null);
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("YUVA KERATALU", ex.Message);
            }
            return targetBitmap;
        }

        /// <summary>
        /// Downloads the bytes synchronously with WebClient, so the calling thread blocks until the
        /// transfer ends, and returns the full-size decoded bitmap. The literal text "null" is
        /// skipped and gives null. A null url, a download error or undecodable bytes are logged and
        /// also give null.
        /// </summary>
        public static Bitmap GetImageBitmapFromUrl(string url)
        {
            Bitmap imageBitmap = null;
            try
            {
                if (url != "null")
                {
                    using (WebClient webClient = new WebClient())
                    {
                        var imageBytes = webClient.DownloadData(url);
                        if (imageBytes != null && imageBytes.Length > 0)
                        {
                            imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                            Bitmap scaleBitmapImage = Bitmap.CreateScaledBitmap(imageBitmap, 300, 300, true);
                        }
                    }
                }
                Console.Out.WriteLine("Return fn");
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("YUVA KERATALU", ex.Message);
            }
            return imageBitmap;
        }

        /// <summary>
        /// Compares the cached fixes of the GPS and network providers without requesting a new one.
        /// If only one exists, it is returned; if both exist, the larger Time wins, with ties going
        /// to the network fix; with neither, the result is null. For instance, GPS at 1000 and
        /// network at 2000 return the network fix. An exception, such as missing location
        /// permission, is logged, the app settings screen is opened through MarshmollPermisstions,
        /// and null is returned.
        /// </summary>
        public static Android.Locations.Location GetLastBestLocation(Android.App.Activity activity)
        {
            try
            {
                var lm = activity.GetSystemService(Context.LocationService) as LocationManager;
                Android.Locations.Location locationGPS = lm.GetLastKnownLocation(LocationManager.GpsProvider);
                Android.Locations.Location locationNet = lm.GetLastKnownLocation(LocationManager.NetworkProvider);
                if (locationGPS == null && locationNet != null)
                {
                    return locationNet;
                }
                else if (locationGPS != null && locationNet == null)
                {
                    return locationGPS;
                }
                else if (locationGPS != null && locationNet != null)
                {
                    return locationGPS.Time > locationNet.Time ? locationGPS : locationNet;
                }
                return null;
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("YUVA KERATALU", ex.Message);
                MarshmollPermisstions(activity);
                return null;
            }
        }

        /// <summary>
        /// Reports true when the "AdminGroupHierarchyData" preference holds a JSON list with at
        /// least one ClientGroupsModel. An absent or empty preference, or an empty list, gives
        /// false, and a parse error goes to ExceptionHandler and also gives false.
        /// </summary>
        public static bool VerifyIsAdmin(List<Project9Entities.Entities.Groups> structuredata)
        {
            try
            {
                List<Project9Entities.Helpers.ClientGroupsModel> UserHierarchy = new List<Project9Entities.Helpers.ClientGroupsModel>();
                string groupsHierarchyData = Utility.GetUserPreference("AdminGroupHierarchyData");
                if (!string.IsNullOrEmpty(groupsHierarchyData))
                {
                    UserHierarchy = JsonConvert.DeserializeObject<List<ClientGroupsModel>>(groupsHierarchyData);
                    if (UserHierarchy.Count > 0)
                        return true;
                    else
                        return false;
                }
                return false;
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("YUVA KERATALU", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, null);
            }
            return false;
        }

        /// <summary>
        /// Looks through the PeopleCategory list stored as JSON under "PeopleTradeList" for the
        /// first entry whose lowercased name is "group administrator", and returns its Id as text.
        /// When the preference is absent, the result stays an empty string. Failures are logged and
        /// passed to ExceptionHandler.
        /// </summary>
        public static string GroupAdminId()
        {
            string GroupAdministratorId = string.Empty;
            try
            {
                string PeopleTradeList = Utility.GetUserPreference("PeopleTradeList");
                if (!string.IsNullOrEmpty(PeopleTradeList))
                {
                    List<PeopleCategory> structurePeopleCategory = JsonConvert.DeserializeObject<List<PeopleCategory>>(PeopleTradeList);
                    GroupAdministratorId = structurePeopleCategory.Where(m => m.Name.ToLower().Equals("group administrator")).FirstOrDefault().Id.ToString();
                }
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("YUVA KERATALU", ex.Message);
                ExceptionHandler.Instance.HandleException(ex, null);
            }
            return GroupAdministratorId;
        }

        public static List<Groups> GetChildGroups(Guid groupId)
        {
            List<Groups> friendsData = new List<Groups>();
            try
            {
                // Keeps only direct children, because only ParentId is compared with groupId;
                // grandchildren are not included. Groups without a parent are skipped, the result
                // is ordered oldest CreatedDateTime first, and no stored data gives an empty list.
                friendsData = GetAllGroupsData().Where(m => m.ParentId != null && (m.ParentId == null ? false : m.ParentId == groupId)).OrderBy(m => m.CreatedDateTime).ToList();
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("YUVA KERATALU", ex.Message);
            }
            return friendsData;
        }

        /// <summary>
        /// Deserializes the "GroupsData" preference into a list of Groups. An absent value gives an
        /// empty list, and a parse error is passed to ExceptionHandler, leaving that empty list.
        /// </summary>
        public static List<Groups> GetAllGroupsData()
        {
            List<Groups> result = new List<Groups>();
            try
            {
                string groups = GetUserPreference("GroupsData");
                if (!string.IsNullOrEmpty(groups))
                {
                    result = JsonConvert.DeserializeObject<List<Groups>>(groups);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, null);
            }
            return result;
        }

        /// <summary>
        /// When the "ISADMIN" preference reads as true, builds a flat list from GetAdminGroups.
        /// Each of those groups is marked with F5 = "true" and followed directly by its children
        /// from GetChildGroups, so every parent precedes its own children. A false flag, or a
        /// failure such as an empty flag that Convert.ToBoolean cannot read, gives an empty list.
        /// </summary>
        public static List<Groups> GetAllMyGroupsData()
        {
            List<Groups> result = new List<Groups>();
            try
            {
                var groups = GetAllGroupsData();

                ISCUser user = JsonConvert.DeserializeObject<ISCUser>(GetUserPreference("PERSONDATA"));
                bool isAdmin = Convert.ToBoolean(GetUserPreference("ISADMIN"));
                if (isAdmin)
                {
                    var result1 = GetAdminGroups();
                    foreach (var itre in result1)
                    {
                        itre.F5 = "true";
                        result.Add(itre);
                        var childGroups = GetChildGroups(itre.Id);
                        result.AddRange(childGroups);
                    }
                }
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("YUVA KERATALU", ex.Message);
            }
            return result;
        }

        public static List<Groups> GetAdminGroups()
        {
            List<Groups> result = new List<Groups>();
            try
            {
                result.OrderBy(m => m.CreatedDateTime);
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("YUVA KERATALU", ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Formats as day-month-year with a 24-hour clock, treating DateTime.MinValue as no date
        /// and returning an empty string for it. The output fits the "dd-MM-yyyy HH:mm:ss" entry of
        /// formats, so ConvertStringToDate can read it back.
        /// </summary>
        public static string ConvertDateToString(DateTime date)
        {
            string result = "";
            try
            {
                if (DateTime.MinValue == date)
                    return result;
                result = date.ToString("dd-MM-yyyy HH:mm:ss");
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("ConvertDateToString", "" + ex);
            }
            return result;
        }

        /// <summary>
        /// Null or empty text gives DateTime.MinValue, the same value ConvertDateToString turns
        /// into an empty string. Text that fits none of the formats does not give MinValue:
        /// ParseDate throws, and the catch returns the current local time instead.
        /// </summary>
        public static DateTime ConvertStringToDate(string dateString)
        {
            DateTime date = DateTime.MinValue;
            try
            {
                if (string.IsNullOrEmpty(dateString))
                    return date;
                date = ParseDate(dateString);
            }
            catch (Exception)
            {
                date = DateTime.Now;
            }
            return date;
        }
        /// <summary>
        /// ParseExact tries these patterns in array order, and the first one that fits wins. A
        /// date-only string in nn/nn/yyyy form reaches "dd/MM/yyyy" before "MM/dd/yyyy" and is read
        /// day first. A string with hours, minutes and seconds but no AM/PM reaches "MM/dd/yyyy
        /// HH:mm:ss" first and is read month first.
        /// </summary>
        private static string[] formats = { "MM/dd/yyyy HH:mm:ss tt", "MM/dd/yyyy hh:mm:ss tt", "MM/dd/yyyy HH:mm:ss", "M/dd/yyyy H:mm:ss tt", "M/dd/yyyy H:mm:ss", "dd/MM/yyyy hh:mm tt", "dd/MM/yyyy HH:mm", "dd/MM/yyyy HH:mm tt", "dd-MM-yyyy hh:mm tt", "dd-MM-yyyy HH:mm:ss", "MM-dd-yyyy hh:mm:ss tt", "MM-dd-yyyy HH:mm:ss tt", "dd/MM/YYYY", "DD/MM/YYYY", "dd/MM/yyyy", "DD/mm/yyyy", "MM/dd/yyyy" };
        /// <summary>
        /// Parsing uses the invariant culture, so "/" and ":" in the patterns match those
        /// characters literally and "tt" expects AM or PM. When no pattern fits, FormatException is
        /// thrown.
        /// </summary>
        private static DateTime ParseDate(string input)
        {
            return DateTime.ParseExact(input, formats, CultureInfo.InvariantCulture, DateTimeStyles.None);
        }

        /// <summary>
        /// The branch is chosen by comparing day-of-month numbers alone. Equal numbers give "Monday
        /// 10:00 AM - 12:30 PM", the weekday followed by both times. Different numbers give weekday
        /// and time on both sides, joined by " : : ". Weekday names and AM/PM come from the current
        /// culture.
        /// </summary>
        public static string PassFromDateToDate(DateTime fromDate, DateTime toDate)
        {
            string str = string.Empty;
            try
            {
                if (fromDate.Day == toDate.Day)
                    str = fromDate.ToString("dddd") + " " + fromDate.ToString("hh:mm tt") + " - " + toDate.ToString("hh:mm tt");
                else
                    str = fromDate.ToString("dddd") + " " + fromDate.ToString("hh:mm tt") + " : : " + toDate.ToString("dddd") + " " + toDate.ToString("hh:mm tt");
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, null);
            }
            return str;
        }

        public static string DifferenceFromDateToDate(DateTime fromDate, DateTime toDate)
        {
            string str = string.Empty;
            try
            {
                // Whole calendar days between today and the target date are counted; a negative
                // result shows as 0 days.
                str = (toDate.Date - DateTime.Now.Date).Days.ToString().Contains("-") ? "0" : (toDate.Date - DateTime.Now.Date).Days.ToString() + string.Empty;
                // Trace: a target three calendar days after today gives "Starts in 3 Days ", one
                // day gives the singular "Starts in 1 Day ", and today or a past day gives "Starts
                // in 0 Days ". Both forms end with a space, and the time of day is ignored because
                // both sides are reduced to dates.
                str = str == "1" ? "Starts in 1 Day " : "Starts in " + str + " Days ";
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, null);
            }
            return str;
        }

        /// <summary>
        /// A Picasso transformation that cuts the largest centred square out of the image. For 400
        /// by 300, the side is 300 and the crop starts at x 50, y 0. A null source is replaced by
        /// the default_photo drawable before cropping. When a new bitmap results, the source is
        /// recycled, as Picasso expects from transformations that return a different instance.
        /// </summary>
        public class CropSquareTransformation : Java.Lang.Object, ITransformation
        {
            Android.App.Activity activity;
            public CropSquareTransformation(Android.App.Activity activity)
            {
                this.activity = activity;
            }

            public Bitmap Transform(Bitmap source)
            {
                Bitmap result = null;
                try
                {
                    if (source == null)
                    {
                        source = BitmapFactory.DecodeResource(activity.Resources, Resource.Drawable.default_photo);
                    }
                    int size = System.Math.Min(source.Width, source.Height);

                    int x = (source.Width - size) / 2;
                    int y = (source.Height - size) / 2;

                    result = Bitmap.CreateBitmap(source, x, y, size, size);
                    // CreateBitmap can return the source itself when the crop covers the whole
                    // image, as with an already square input. Recycling in that case would destroy
                    // the result, hence the identity check.
                    if (result != source)
                    {
                        source.Recycle();
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, null);
                }
                return result;
            }

            /// <summary>
            /// Picasso includes this key in its cache key, so it has to differ from the keys of
            /// transformations that produce different output.
            /// </summary>
            public string Key { get { return "square()"; } }
        }

        /// <summary>
        /// Crops the centred square the same way, then paints it through a BitmapShader into a new
        /// bitmap of the same side and draws a circle of radius side/2. A 200 by 300 image is cut
        /// at y 50 to 200 by 200 and drawn as a circle of radius 100 centred at (100, 100). The
        /// intermediate square is recycled once drawn.
        /// </summary>
        public class CircleTransform : Java.Lang.Object, ITransformation
        {
            Android.App.Activity activity;
            public CircleTransform(Android.App.Activity activity)
            {
                this.activity = activity;
            }

            public string Key { get { return "circle()"; } }

            public Bitmap Transform(Bitmap source)
            {
                Bitmap output = null;
                try
                {
                    int size = System.Math.Min(source.Width, source.Height);

                    int x = (source.Width - size) / 2;
                    int y = (source.Height - size) / 2;

                    Bitmap squaredBitmap = Bitmap.CreateBitmap(source, x, y, size, size);
                    if (squaredBitmap != source)
                    {
                        source.Recycle();
                    }

                    output = Bitmap.CreateBitmap(size, size, source.GetConfig());
                    if (output != null)
                    {
                        Canvas canvas = new Canvas(output);
                        Paint paint = new Paint();
                        BitmapShader shader = new BitmapShader(squaredBitmap, Shader.TileMode.Clamp, Shader.TileMode.Clamp);
                        paint.SetShader(shader);
                        paint.AntiAlias = true;

                        float r = size / 2f;
                        canvas.DrawCircle(r, r, r, paint);

                        squaredBitmap.Recycle();
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, null);
                }

                return output;
            }
        }

        /// <summary>
        /// A Picasso request handler for URIs whose scheme equals "video", compared
        /// case-sensitively. Load builds a mini-kind thumbnail from the URI's path and falls back
        /// to the default_video_thumbnail drawable when none can be made. Both outcomes are
        /// reported to Picasso as loaded from disk. An exception before a result is built is passed
        /// to ExceptionHandler and leaves the result null.
        /// </summary>
        public class VideoRequestHandler : RequestHandler
        {
            public string SCHEME_VIDEO = "video";
            Context context;
            public VideoRequestHandler(Context context)
            {
                this.context = context;
            }

            public override bool CanHandleRequest(Request p0)
            {
                bool result = false;
                try
                {
                    string scheme = p0.Uri.Scheme;
                    result = (SCHEME_VIDEO.Equals(scheme));
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, null);
                }
                return result;
            }

            public override Result Load(Request p0, int p1)
            {
                Result result = null;
                try
                {
                    Bitmap bitmap =
                        ThumbnailUtils.CreateVideoThumbnail(p0.Uri.Path,
                                ThumbnailKind.MiniKind);

                    if (bitmap != null)
                    {
                        result = new Result(bitmap, Picasso.LoadedFrom.Disk);
                    }

                    if (bitmap == null)
                    {
                        Bitmap imageBitmap = BitmapFactory.DecodeResource(context.Resources, Resource.Drawable.default_video_thumbnail);
                        result = new Result(imageBitmap, Picasso.LoadedFrom.Disk);
                        if (imageBitmap != result.Bitmap)
                        {
                            bitmap.Recycle();
                        }
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Instance.HandleException(ex, null);
                }

                return result;
            }
        }

        /// <summary>
        /// The folder is kept in the static Dir property, so the last directory prepared here is
        /// what every caller sees. It is a child of the public Pictures directory, and Mkdirs also
        /// creates any missing parents.
        /// </summary>
        public class CreateFilePathsForImageOrVideo
        {
            public static Java.IO.File File { get; set; }
            public static Java.IO.File Dir { get; set; }
            public static void CreateDirectoryForPictures(string directoryName)
            {
                Dir = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(
                        Android.OS.Environment.DirectoryPictures), directoryName);
                if (!Dir.Exists())
                {
                    Dir.Mkdirs();
                }
            }
        }

        /// <summary>
        /// Shows a dialog built from the shared Exceptions layout, keeping the layout's own image
        /// and texts. Retry opens the system Wi-Fi settings, while both the close icon and the
        /// Close button dismiss it. Back cancels it but an outside touch does not. Each call builds
        /// and shows a new dialog.
        /// </summary>
        public static void ShowNoNetWorkDialog(Android.App.Activity activity)
        {
            try
            {
                var rewardsDialog = new Android.App.Dialog(activity);
                rewardsDialog.RequestWindowFeature(1);
                rewardsDialog.SetCanceledOnTouchOutside(false);
                rewardsDialog.SetContentView(Resource.Layout.Exceptions);
                rewardsDialog.SetCancelable(true);
                rewardsDialog.Window.SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.Transparent));
                SetTypeFacePoppinsLight(activity, rewardsDialog.FindViewById<TextView>(Resource.Id.lblheader), TypefaceStyle.Normal);
                SetTypeFacePoppinsLight(activity, rewardsDialog.FindViewById<TextView>(Resource.Id.lblText), TypefaceStyle.Normal);
                SetTypeFacePoppinsLight(activity, rewardsDialog.FindViewById<Button>(Resource.Id.btnRetry), TypefaceStyle.Normal);
                SetTypeFacePoppinsLight(activity, rewardsDialog.FindViewById<Button>(Resource.Id.btnClose), TypefaceStyle.Normal);
                var Window = rewardsDialog.Window;
                Window.SetLayout(-1, -1);
                Window.SetGravity(Android.Views.GravityFlags.Center);
                rewardsDialog.Show();
                rewardsDialog.FindViewById<Button>(Resource.Id.btnRetry).Click += (s, e) =>
                {
                    activity.StartActivity(new Intent(Android.Provider.Settings.ActionWifiSettings));
                };
                rewardsDialog.FindViewById<ImageView>(Resource.Id.imgClose).Click += (s, e) =>
                {
                    rewardsDialog.Dismiss();
                };
                rewardsDialog.FindViewById<Button>(Resource.Id.btnClose).Click += (s, e) =>
                {
                    rewardsDialog.Dismiss();
                };
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, activity);
            }
        }

        /// <summary>
        /// Uses the same layout and setup as ShowNoNetWorkDialog. After Show, the image, header,
        /// text and Retry label are overwritten with a generic failure message, and the close icon
        /// and Close button dismiss the dialog.
        /// </summary>
        public static void ShowGlobalException(Android.App.Activity activity)
        {
            try
            {
                var rewardsDialog = new Android.App.Dialog(activity);
                rewardsDialog.RequestWindowFeature(1);
                rewardsDialog.SetCanceledOnTouchOutside(false);
                rewardsDialog.SetContentView(Resource.Layout.Exceptions);
                rewardsDialog.SetCancelable(true);
                rewardsDialog.Window.SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.Transparent));
                SetTypeFacePoppinsLight(activity, rewardsDialog.FindViewById<TextView>(Resource.Id.lblheader), TypefaceStyle.Normal);
                SetTypeFacePoppinsLight(activity, rewardsDialog.FindViewById<TextView>(Resource.Id.lblText), TypefaceStyle.Normal);
                SetTypeFacePoppinsLight(activity, rewardsDialog.FindViewById<Button>(Resource.Id.btnRetry), TypefaceStyle.Normal);
                SetTypeFacePoppinsLight(activity, rewardsDialog.FindViewById<Button>(Resource.Id.btnClose), TypefaceStyle.Normal);
                var Window = rewardsDialog.Window;
                Window.SetLayout(-1, -1);
                Window.SetGravity(Android.Views.GravityFlags.Center);
                rewardsDialog.Show();
                rewardsDialog.FindViewById<ImageView>(Resource.Id.imgAlert).SetImageResource(Resource.Drawable.global_error_alert);
                rewardsDialog.FindViewById<TextView>(Resource.Id.lblheader).Text = "Ohho";
                rewardsDialog.FindViewById<TextView>(Resource.Id.lblText).Text = "Something went wrong. Please check your connection or try again";
                rewardsDialog.FindViewById<Button>(Resource.Id.btnRetry).Text = "Retry";
                rewardsDialog.FindViewById<ImageView>(Resource.Id.imgClose).Click += (s, e) =>
                {
                    rewardsDialog.Dismiss();
                };
                rewardsDialog.FindViewById<Button>(Resource.Id.btnClose).Click += (s, e) =>
                {
                    rewardsDialog.Dismiss();
                };
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, activity);
            }
        }

        /// <summary>
        /// Same construction as ShowGlobalException, with the forbidden-error image and a
        /// not-authorized message written in after Show.
        /// </summary>
        public static void ShowForbiddenException(Android.App.Activity activity)
        {
            try
            {
                var rewardsDialog = new Android.App.Dialog(activity);
                rewardsDialog.RequestWindowFeature(1);
                rewardsDialog.SetCanceledOnTouchOutside(false);
                rewardsDialog.SetContentView(Resource.Layout.Exceptions);
                rewardsDialog.SetCancelable(true);
                rewardsDialog.Window.SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.Transparent));
                SetTypeFacePoppinsLight(activity, rewardsDialog.FindViewById<TextView>(Resource.Id.lblheader), TypefaceStyle.Normal);
                SetTypeFacePoppinsLight(activity, rewardsDialog.FindViewById<TextView>(Resource.Id.lblText), TypefaceStyle.Normal);
                SetTypeFacePoppinsLight(activity, rewardsDialog.FindViewById<Button>(Resource.Id.btnRetry), TypefaceStyle.Normal);
                SetTypeFacePoppinsLight(activity, rewardsDialog.FindViewById<Button>(Resource.Id.btnClose), TypefaceStyle.Normal);
                var Window = rewardsDialog.Window;
                Window.SetLayout(-1, -1);
                Window.SetGravity(Android.Views.GravityFlags.Center);
                rewardsDialog.Show();
                rewardsDialog.FindViewById<ImageView>(Resource.Id.imgAlert).SetImageResource(Resource.Drawable.forbidden_error_alert);
                rewardsDialog.FindViewById<TextView>(Resource.Id.lblheader).Text = "Oh Shucks!";
                rewardsDialog.FindViewById<TextView>(Resource.Id.lblText).Text = "You are not Authorized to perform this operation.";
                rewardsDialog.FindViewById<Button>(Resource.Id.btnRetry).Text = "Retry";
                rewardsDialog.FindViewById<ImageView>(Resource.Id.imgClose).Click += (s, e) =>
                {
                    rewardsDialog.Dismiss();
                };
                rewardsDialog.FindViewById<Button>(Resource.Id.btnClose).Click += (s, e) =>
                {
                    rewardsDialog.Dismiss();
                };
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, activity);
            }
        }

        /// <summary>
        /// Same construction again, with the sign-in error image and a wrong username or password
        /// message.
        /// </summary>
        public static void ShowInvalidUserException(Android.App.Activity activity)
        {
            try
            {
                var rewardsDialog = new Android.App.Dialog(activity);
                rewardsDialog.RequestWindowFeature(1);
                rewardsDialog.SetCanceledOnTouchOutside(false);
                rewardsDialog.SetContentView(Resource.Layout.Exceptions);
                rewardsDialog.SetCancelable(true);
                rewardsDialog.Window.SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.Transparent));
                SetTypeFacePoppinsLight(activity, rewardsDialog.FindViewById<TextView>(Resource.Id.lblheader), TypefaceStyle.Normal);
                SetTypeFacePoppinsLight(activity, rewardsDialog.FindViewById<TextView>(Resource.Id.lblText), TypefaceStyle.Normal);
                SetTypeFacePoppinsLight(activity, rewardsDialog.FindViewById<Button>(Resource.Id.btnRetry), TypefaceStyle.Normal);
                SetTypeFacePoppinsLight(activity, rewardsDialog.FindViewById<Button>(Resource.Id.btnClose), TypefaceStyle.Normal);
                var Window = rewardsDialog.Window;
                Window.SetLayout(-1, -1);
                Window.SetGravity(Android.Views.GravityFlags.Center);
                rewardsDialog.Show();
                rewardsDialog.FindViewById<ImageView>(Resource.Id.imgAlert).SetImageResource(Resource.Drawable.signin_error_alert);
                rewardsDialog.FindViewById<TextView>(Resource.Id.lblheader).Text = "Ahha!";
                rewardsDialog.FindViewById<TextView>(Resource.Id.lblText).Text = "You have entered invalid Username/Password, try again";
                rewardsDialog.FindViewById<Button>(Resource.Id.btnRetry).Text = "Retry";
                rewardsDialog.FindViewById<ImageView>(Resource.Id.imgClose).Click += (s, e) =>
                {
                    rewardsDialog.Dismiss();
                };
                rewardsDialog.FindViewById<Button>(Resource.Id.btnClose).Click += (s, e) =>
                {
                    rewardsDialog.Dismiss();
                };
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, activity);
            }
        }

        /// <summary>
        /// For an invalid token, the Retry button becomes "Goto Login" and starts LoginActivity
        /// over the current activity. This dialog stays open until it is closed with its own
        /// controls.
        /// </summary>
        public static void ShowInvalidTokenException(Android.App.Activity activity)
        {
            try
            {
                var rewardsDialog = new Android.App.Dialog(activity);
                rewardsDialog.RequestWindowFeature(1);
                rewardsDialog.SetCanceledOnTouchOutside(false);
                rewardsDialog.SetContentView(Resource.Layout.Exceptions);
                rewardsDialog.SetCancelable(true);
                rewardsDialog.Window.SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.Transparent));
                SetTypeFacePoppinsLight(activity, rewardsDialog.FindViewById<TextView>(Resource.Id.lblheader), TypefaceStyle.Normal);
                SetTypeFacePoppinsLight(activity, rewardsDialog.FindViewById<TextView>(Resource.Id.lblText), TypefaceStyle.Normal);
                SetTypeFacePoppinsLight(activity, rewardsDialog.FindViewById<Button>(Resource.Id.btnRetry), TypefaceStyle.Normal);
                SetTypeFacePoppinsLight(activity, rewardsDialog.FindViewById<Button>(Resource.Id.btnClose), TypefaceStyle.Normal);
                var Window = rewardsDialog.Window;
                Window.SetLayout(-1, -1);
                Window.SetGravity(Android.Views.GravityFlags.Center);
                rewardsDialog.Show();
                rewardsDialog.FindViewById<ImageView>(Resource.Id.imgAlert).SetImageResource(Resource.Drawable.invalidtoken_error_alert);
                rewardsDialog.FindViewById<TextView>(Resource.Id.lblheader).Text = "Oh Shucks!";
                rewardsDialog.FindViewById<TextView>(Resource.Id.lblText).Text = "This is for your Security.\n Please login again";
                rewardsDialog.FindViewById<Button>(Resource.Id.btnRetry).Text = "Goto Login";
                rewardsDialog.FindViewById<Button>(Resource.Id.btnRetry).Click += (s, e) =>
                {
                    activity.StartActivity(new Intent(activity, typeof(LoginActivity)));
                };
                rewardsDialog.FindViewById<ImageView>(Resource.Id.imgClose).Click += (s, e) =>
                {
                    rewardsDialog.Dismiss();
                };
                rewardsDialog.FindViewById<Button>(Resource.Id.btnClose).Click += (s, e) =>
                {
                    rewardsDialog.Dismiss();
                };
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, activity);
            }
        }

        /// <summary>
        /// Shows a toast asking for permission and opens this package's application-details
        /// settings screen. NewTask lets the intent start from this context. NoHistory and
        /// ExcludeFromRecents keep that screen out of the back stack and the recents list.
        /// </summary>
        public static void MarshmollPermisstions(Android.App.Activity context)
        {
            try
            {
                Toast.MakeText(context, "Please enable permission for app", ToastLength.Long).Show();
                Intent intent = new Intent();
                intent.SetAction("android.settings.APPLICATION_DETAILS_SETTINGS");
                intent.AddCategory("android.intent.category.DEFAULT");
                intent.SetData(Android.Net.Uri.Parse("package:" + context.PackageName));
                intent.AddFlags(ActivityFlags.NewTask);
                intent.AddFlags(ActivityFlags.NoHistory);
                intent.AddFlags(ActivityFlags.ExcludeFromRecents);
                context.StartActivity(intent);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, context);
            }
        }

        /// <summary>
        /// Turns an exception payload from the server into a typed exception and throws it, reading
        /// only the first element of the token. A null token, or one whose text is empty, returns
        /// normally after a console message. Every other input ends in an exception, including
        /// indexing errors, so callers reach the next line only when there was no payload.
        /// </summary>
        public static void HandleException(Newtonsoft.Json.Linq.JToken data)
        {

            try
            {
                if (data == null || string.IsNullOrEmpty(data.ToString()))
                {
                    Console.WriteLine("Server has returned null for Exception");
                    return;
                }
                Exception ex;
                // ClassName is read from the first element. When it is absent, the element is
                // deserialized as a plain System.Exception and thrown at once.
                string name = data[0]["ClassName"] == null ? null : data[0]["ClassName"].ToString();
                if (name == null)
                {
                    ex = data[0].ToObject<System.Exception>();
                    throw ex;
                }
                if (name != null)
                {
                    // Only the last dot-separated segment is kept, so "A.B.TokenException" becomes
                    // "TokenException" whatever its namespace prefix.
                    name = name.Split('.').Last();
                }
                else
                    return;
                Console.WriteLine("Exception Name :: " + name);

                // The name is lowercased before matching, so the server's casing does not matter.
                // Ten names map to their typed exceptions, and any other name falls back to
                // System.Exception.
                switch (name.ToLowerInvariant())
                {
                    case "badrequestexception":
                        ex = data[0].ToObject<Project9Entities.Exceptions.BadRequestException>();
                        break;
                    case "nodatafoundexception":
                        ex = data[0].ToObject<Project9Entities.Exceptions.NoDataFoundException>();
                        break;
                    case "activitynotfoundexception":
                        ex = data[0].ToObject<Project9Entities.Exceptions.ActivityNotFoundexception>();
                        break;
                    case "invalidanswer":
                        ex = data[0].ToObject<Project9Entities.Exceptions.InvalidAnswer>();
                        break;
                    case "blockedexception":
                        ex = data[0].ToObject<Project9Entities.Exceptions.BlockedException>();
                        break;
                    case "tokenexception":
                        ex = data[0].ToObject<Project9Entities.Exceptions.TokenException>();
                        break;
                    case "deviceregistrationexception":
                        ex = data[0].ToObject<Project9Entities.Exceptions.DeviceRegistrationException>();
                        break;
                    case "connectionnotavailable":
                        ex = data[0].ToObject<Project9Entities.Exceptions.ConnectionNotAvailable>();
                        break;
                    case "invaliduserexception":
                        ex = data[0].ToObject<Project9Entities.Exceptions.InvalidUserException>();
                        break;
                    case "forbiddenexception":
                        ex = data[0].ToObject<Project9Entities.Exceptions.ForbiddenException>();
                        break;
                    default:
                        ex = data[0].ToObject<System.Exception>();
                        break;
                }
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads the stream as UTF-8 line by line and rejoins the lines with '\n', so the result
        /// ends with a newline whenever at least one line was read. An IOException while reading is
        /// swallowed and the text gathered so far is returned; the stream is closed in the finally
        /// block.
        /// </summary>
        private static string convertStreamToString(System.IO.Stream inputStream)
        {
            Java.IO.BufferedReader bufferedReader = new Java.IO.BufferedReader(new Java.IO.InputStreamReader(inputStream, "UTF-8"));
            StringBuilder stringBuilder = new StringBuilder();
            /*
	         * Quoting the Docs " Note that the Java platform itself is not
	         * consistent in how it handles new lines. All of the basic read
	         * operations in all of the io package classes break on all three line
	         * terminators", So we need not check for '\r' .
	         */
            String line = null;
            try
            {
                while ((line = bufferedReader.ReadLine()) != null)
                {
                    stringBuilder.Append(line + '\n');
                }
            }
            catch (System.IO.IOException)
            {
            }
            finally
            {
                try
                {
                    inputStream.Close();
                }
                catch (System.IO.IOException)
                {
                }

            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Shows the message as a long toast. A failure is recorded through BlackBox.LogError and
        /// printed to the console rather than rethrown.
        /// </summary>
        public static void ShowDebugMessage(string message, Android.App.Activity context)
        {
            try
            {
                Toast.MakeText(context, message, ToastLength.Long).Show();
            }
            catch (Exception ex)
            {
                Project9Android.Util.BlackBox.LogError("Utility", "ShowDebugMessage", ex);
                Console.WriteLine("ShowDebugMessage : " + ex.Message);
            }
        }


        /// <summary>
        /// Hides the soft keyboard using the window token of the view that has focus. When nothing
        /// has focus, CurrentFocus is null and the resulting exception goes to ExceptionHandler
        /// instead of the caller.
        /// </summary>
        public static void HideSoftKeyboard(Android.App.Activity activity)
        {
            try
            {
                var imm = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(activity.CurrentFocus.WindowToken, HideSoftInputFlags.None);

            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, activity);
            }
        }

        /// <summary>
        /// Wraps Enum.Parse with case-insensitive matching, so
        /// ParseEnum&lt;ActivityType&gt;("video") gives ActivityType.Video. There is no catch, so
        /// an unknown name throws ArgumentException to the caller. A numeric string such as "42" is
        /// accepted even when no member has that value.
        /// </summary>
        public static T ParseEnum<T>(string value)
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }

        /// <summary>
        /// Buckets a character in groups of four by integer division of its code minus 97. Codes 97
        /// to 100 give bucket 0, 101 to 104 bucket 1, and so on up to bucket 6 for 121 to 124; 'e'
        /// (101) gives (101 - 97) / 4 = 1 and the second colour string. C# division truncates
        /// toward zero, so codes 94 to 96 also give 0. Codes below 94, such as 'A' (65, giving -8),
        /// and codes above 124 keep the starting colour.
        /// </summary>
        public static string GetColorByAlphabhetString(char ch)
        {
            string color = "#10B48F";

            try
            {
                var rem = ((((int)ch) - 97) / 4);
                switch (rem)
                {
                    case 0:
                        color = "#ff8c00";
                        break;
                    case 1:
                        color = "#10B48F";
                        break;
                    case 2:
                        color = "#ff0000";
                        break;
                    case 3:
                        color = "#425F9C";
                        break;
                    case 4:
                        color = "#2E23FE";
                        break;
                    case 5:
                        color = "#C700FE";
                        break;
                    case 6:
                        color = "#DD4B39";
                        break;
                }
            }
            catch
            {
            }
            return color;
        }

        /// <summary>
        /// Collapses whitespace runs to single spaces and takes the first two words. With two words
        /// it returns their first characters, otherwise the first two characters of the single
        /// word, uppercased in both cases. So "new  york city" gives "NY" and "hello" gives "HE".
        /// Null or empty text gives an empty string.
        /// </summary>
        public static string GetIntialLettersOfWord(string text)
        {
            string name = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(text))
                    return name;
                text = Regex.Replace(text, @"\s+", " ");
                var ary = text.Split(' ').Take(2).ToList();
                if (ary.Count > 1)
                {
                    foreach (var itre in ary)
                    {

                        name += itre[0];
                    }
                }
                else
                    name += ary[0].Substring(0, 2);
            }
            catch { }
            return name.ToUpper();
        }

        /// <summary>
        /// Fetches the states through CommunicationEngine. A non-empty list dismisses the shared
        /// progress dialog and is returned; a null or empty list is returned with the dialog still
        /// up. Exceptions are rethrown unchanged, the catch blocks naming the kinds callers may
        /// see, and in those cases the dialog also stays up.
        /// </summary>
        public static List<Project9Entities.Entities.GeoState> GetStatesOfCountry(Android.App.Activity activity, string countryCode)
        {
            List<Project9Entities.Entities.GeoState> result = new List<GeoState>();
            try
            {
                result = CommunicationEngine.GetAllStates(countryCode);
                if (result != null && result.Count != 0)
                {
                    DismissProgressDialogWithOutHeader();
                    return result;
                }

            }
            catch (ConnectivityException)
            {
                // not connected to internet
                throw;
            }
            catch (NoDataFoundException)
            {
                // there is no data
                throw;
            }
            catch (Exception)
            {
                // something went wrong
                throw;
            }
            return result;
        }

        /// <summary>
        /// Like GetStatesOfCountry but with the dismissal on the other branch. A non-empty city
        /// list is returned with the progress dialog still showing, and only a null or empty result
        /// dismisses it first. Exceptions, including InternalCommunicationException, propagate to
        /// the caller.
        /// </summary>
        public static List<Project9Entities.Entities.GeoCity> GetCitiesOfState(Android.App.Activity activity, string countryCode, string stateCode)
        {
            List<Project9Entities.Entities.GeoCity> result = null;
            try
            {
                result = CommunicationEngine.GetAllCities(countryCode, stateCode);
                if (result != null && result.Count != 0)
                    return result;

                DismissProgressDialogWithOutHeader();

            }
            catch (ConnectivityException)
            {
                // not connected to internet
                throw;
            }
            catch (NoDataFoundException)
            {
                // there is no data
                throw;
            }
            catch (InternalCommunicationException)
            {
                // something went wrong
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            return result;
        }

        /// <summary>
        /// Matches the whole string against letters and spaces, with single apostrophes, dots or
        /// hyphens allowed only between letter groups. "ab-cd" and "ab cd" pass, while "ab--cd",
        /// "-ab", "ab-" and "ab1" fail. Null input throws inside Matcher, is logged and gives
        /// false.
        /// </summary>
        public static bool ValidFirstName(string firstName)
        {
            try
            {
                Pattern pattern = Pattern.Compile("[a-zA-Z ]+(['.-][a-zA-Z ]+)*");
                Matcher matcher = pattern.Matcher(firstName);
                return matcher.Matches();
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("YUVA KERATALU", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Trims the text, then requires the whole of it to have the form local@domain. The local
        /// part is dot-separated pieces of letters, digits, '_' and '-', with '+' allowed in the
        /// first piece only. The domain needs a label and a last dot-separated part of two or more
        /// letters, so a domain without a dot fails. Null input fails at Trim, is logged and
        /// returns false.
        /// </summary>
        public static bool IsEditTextContainEmail(string emailId)
        {
            try
            {
                string expression = "^[_A-Za-z0-9-\\+]+(\\.[_A-Za-z0-9-]+)*@[A-Za-z0-9-]+(\\.[A-Za-z0-9]+)*(\\.[A-Za-z]{2,})$";
                Pattern pattern = Pattern.Compile(expression);
                Matcher matcher = pattern.Matcher(emailId.Trim());
                return matcher.Matches();
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("YUVA KERATALU", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Accepts 8 to 15 characters drawn from digits, dots, parentheses and hyphens. "12345678"
        /// passes, while "1234567" is too short, and anything with a space or '+' fails.
        /// </summary>
        public static bool ValidateLandPhoneNumber(string phoneNo)
        {
            try
            {
                Pattern pattern = Pattern.Compile(@"^[0-9.()-]{8,15}$");
                Matcher matcher = pattern.Matcher(phoneNo);
                return matcher.Matches();
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("YUVA KERATALU", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Decodes in two passes. The first reads only the dimensions; the second decodes with
        /// InSampleSize set to the larger side divided by 300. A 4000 by 3000 photo gives 13, which
        /// BitmapFactory rounds down to the power of two 8, producing 500 by 375. Images under 300
        /// pixels give 0, which decodes at full size.
        /// </summary>
        public static Bitmap GetThumbnailBitmap(string path, Android.App.Activity activity)
        {
            Android.Graphics.BitmapFactory.Options _options = new Android.Graphics.BitmapFactory.Options();
            try
            {
                Android.Graphics.BitmapFactory.Options bitmapFactoryOptions = new Android.Graphics.BitmapFactory.Options();
                // The documentation says that if outWidth is -1, it indicates failure
                bitmapFactoryOptions.InJustDecodeBounds = true;
                Android.Graphics.BitmapFactory.DecodeFile(path, bitmapFactoryOptions);
                if (bitmapFactoryOptions.OutWidth == -1 || bitmapFactoryOptions.OutHeight == -1)
                {
                    return null;
                }
                else
                {
                    int originalImageWidthorHeight = bitmapFactoryOptions.OutHeight > bitmapFactoryOptions.OutWidth ? bitmapFactoryOptions.OutHeight : bitmapFactoryOptions.OutWidth;

                    // Recalculate the variables so that the image gets downsampled accordingly
                    _options.InSampleSize = originalImageWidthorHeight / 300;
                }
            }
            catch (Exception ex)
            {
                Android.Util.Log.Error("YUVA KERATALU", ex.Message);
            }
            // If the bounds pass threw, _options still holds its defaults, so this decode runs at
            // full size.
            return Android.Graphics.BitmapFactory.DecodeFile(path, _options);
        }

        /// <summary>
        /// Reads the EXIF orientation of the file at ImageUrl and copies the bitmap through a
        /// rotation matrix when the value is above 1. A value of 3 turns it 180 degrees, 6 turns
        /// 90, 7 turns -90 and 8 turns 270; other values above 1 still pass through CreateBitmap
        /// without rotation. An orientation of 1 or less, or an exception such as an unreadable
        /// file, returns the input unchanged.
        /// </summary>
        public static Bitmap RotateImageView(Bitmap bitmap, string ImageUrl)
        {
            Bitmap rotatedBitmap = null;
            try
            {
                ExifInterface exif = new ExifInterface(ImageUrl);
                int orientation = exif.GetAttributeInt(ExifInterface.TagOrientation, 1);
                if (orientation > 1)
                {
                    Matrix matrix = new Matrix();
                    if (orientation == 3)
                        matrix.PostRotate(180);
                    else if (orientation == 6)
                        matrix.PostRotate(90);
                    else if (orientation == 7)
                        matrix.PostRotate(-90);
                    else if (orientation == 8)
                        matrix.PostRotate(270);
                    // The source area is the whole input bitmap, so the full image is rotated.
                    rotatedBitmap = Bitmap.CreateBitmap(bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, true);
                    // With an identity matrix over the whole image, CreateBitmap can return the
                    // input itself, which must not be recycled. Otherwise the input is recycled,
                    // so callers must use only the returned bitmap afterwards.
                    if (rotatedBitmap != bitmap)
                    {
                        bitmap.Recycle();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, null);
            }
            return rotatedBitmap ?? bitmap;
        }
    }
}
