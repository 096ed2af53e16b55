using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Newtonsoft.Json;
using Project9Android.Fragments;
using Project9Android.LocalDB;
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
            SQLiteDB.Instance.DeleteAndInsertActivity2PersonClient(new List<Activity2PersonClientModel> { activity });
            Activity current = BaseFragment.CurrentActivity;
            if (current is HomeActivity)
            {
                current.RunOnUiThread(() =>
                {
                    Intent intent = new Intent(current, typeof(HomeActivity));
                    intent.PutExtra("NOTIFICATIONMSG", activity.RelevantDataTitle);
                    intent.SetFlags(ActivityFlags.SingleTop);
                    current.StartActivity(intent);
                });
            }
        }
    }
}
