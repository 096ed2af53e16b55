using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Newtonsoft.Json;
using Project9Android.Fragments;
using Project9Android.LocalDB;
using Project9Entities.Entities;
using Project9Entities.OperationalEntities;
using static Project9Entities.CommonEnums;

namespace Project9Android.Util
{
    /// <summary>
    /// Applies what the server pushes (through GCM or the socket) to the local store.
    /// </summary>
    public static class SignalRReceiver
    {
        /// <summary>
        /// value is the JSON list of the chat message ids the other side has read.
        /// </summary>
        public static void PushMsgRead(string value)
        {
            SQLiteDB.Instance.UpdateChatMessageStatusById(JsonConvert.DeserializeObject<List<Guid>>(value), (int)ChatMessageStatus.Read);
        }

        /// <summary>
        /// value is the JSON of a new or changed wall post. It is stored, and a wall on screen is
        /// reloaded from the store.
        /// </summary>
        public static void ActivityFound(string value)
        {
            var activity = JsonConvert.DeserializeObject<Activity2PersonClientModel>(value);
            // AppLogout is the server refusing this device's token: the wall logs the user out.
            if (activity.ActionType == ActivityType.AppLogout.ToString())
            {
                ToHome(Constants.ERRORAUTHENTICATIONFAILED, activity.RelevantDataTitle, "SelectedMenuItemName", "0");
                return;
            }
            SQLiteDB.Instance.DeleteAndInsertActivity2PersonClient(new List<Activity2PersonClientModel> { activity });
            ToHome(Constants.NOTIFICATIONMSG, activity.RelevantDataTitle);
        }

        /// <summary>
        /// A chat message the socket has stored and acknowledged: one more unread, shown on the
        /// home screen's badge.
        /// </summary>
        public static void MessageReceived(Exception exp, Chat2Person chat, int? dummy)
        {
            if (exp != null || chat == null)
                return;
            string count = Utility.GetUserPreference(Constants.UnReadMessageCount);
            Utility.SetUserPreference(Constants.UnReadMessageCount, ((string.IsNullOrEmpty(count) ? 0 : Convert.ToInt32(count)) + 1).ToString());
            ToHome(Constants.NOTIFICATIONMSG, chat.Content, Constants.UnReadChat2PersonData, JsonConvert.SerializeObject(chat));
        }

        /// <summary>
        /// Hands the extras (name, value pairs) to the home screen when it is on top and alive and
        /// a user is signed in.
        /// </summary>
        static void ToHome(params string[] extras)
        {
            Activity current = BaseFragment.CurrentActivity;
            if (!(current is HomeActivity) || current.IsFinishing || string.IsNullOrEmpty(Utility.GetUserPreference("UserUniqueId")))
                return;
            current.RunOnUiThread(() =>
            {
                Intent intent = new Intent(current, typeof(HomeActivity));
                for (int i = 0; i + 1 < extras.Length; i += 2)
                    intent.PutExtra(extras[i], extras[i + 1]);
                intent.SetFlags(ActivityFlags.SingleTop);
                current.StartActivity(intent);
            });
        }
    }
}
