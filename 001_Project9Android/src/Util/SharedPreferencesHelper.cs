using Android.Content;

namespace Project9Android.Util
{
    public static class SharedPreferencesHelper
    {
        /// <summary>
        /// A flag kept as "true"/"false" text in the app's preferences; missing reads as false.
        /// </summary>
        public static bool GetSharedPreferenceBooleanValue(Context context, string key)
        {
            bool value;
            return bool.TryParse(Utility.GetUserPreference(key), out value) && value;
        }
    }
}
