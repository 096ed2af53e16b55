/*
 * Reads and writes string and integer settings. Strings go through Utility's preference helpers,
 * while integers go straight to a private SharedPreferences file named with the same literal as
 * APPNAME. Every method catches exceptions and falls back to false, an empty string or zero.
 */
using System;
using Android.Content;
using Android.App;

namespace Project9Android.Util
{
    public static class TokenManager
    {
        /// <summary>
        /// Parameters come as value then key, the reverse of the underlying call, so they are
        /// swapped when passed on.
        /// </summary>
        public static bool SetToken(string value, string key)
        {
            try
            {
                return Utility.SetUserPreferences(key, value);
            }
            catch (Exception er)
            {

                BlackBox.LogError("TokenManager", "SetToken", er);
            }
            return false;
        }

        public static bool SetToken(int value, string key)
        {
            try
            {
                var prefs = Application.Context.GetSharedPreferences("YUVA BELSATOR", FileCreationMode.Private);
                var prefEditor = prefs.Edit();
                prefEditor.PutInt(key, value);
                // Commit writes synchronously and returns a success flag, which is ignored here,
                // so the method reports true whenever Commit does not throw.
                prefEditor.Commit();

                return true;
            }
            catch (Exception er)
            {

                BlackBox.LogError("TokenManager", "SetToken", er);
            }
            return false;
        }

        public static int GetUserPreferenceInt(string key)
        {
            try
            {
                var prefs = Application.Context.GetSharedPreferences("YUVA BELSATOR", FileCreationMode.Private);
                // Returns 0 both for a missing key and for a stored 0, so callers cannot tell the
                // two apart.
                return prefs.GetInt(key, 0);
            }
            catch (Exception)
            {

            }
            return 0;
        }

        public static string GetToken(string key)
        {
            try
            {
                return Utility.GetUserPreference(key);
            }
            catch (Exception er)
            {

                BlackBox.LogError("TokenManager", "GetToken", er);
            }
            return string.Empty;
        }

        public static int GetValue(string key)
        {
            try
            {
                return GetUserPreferenceInt(key);
            }
            catch (Exception er)
            {

                BlackBox.LogError("TokenManager", "GetValue", er);
            }
            return 0;
        }

    }
}
