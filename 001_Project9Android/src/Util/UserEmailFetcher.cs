/*
 * Looks up the device's accounts of type com.google through AccountManager and returns the first
 * account's name, or null when there are none. GetEmail lets lookup exceptions propagate, while
 * ReadMobileUserName catches them and also returns null.
 */
using System;
using Android.Accounts;
using Android.Content;

namespace Project9Android.Util
{
    public class UserEmailFetcher
    {
        public static string GetEmail(Context context)
        {
            var manager = AccountManager.Get(context);
            var account = GetAccount(manager);
            if (account == null)
            {
                return null;
            }
            return account.Name;
        }

        private static Account GetAccount(AccountManager accountManager)
        {
            Account[] accounts = accountManager.GetAccountsByType("com.google");


            Account acc;
            if (accounts.Length > 0)
            {
                acc = accounts[0];
            }
            else
            {
                acc = null;
            }
            return acc;
        }

        public static string ReadMobileUserName(Context context)
        {
            string[] namesArray=null;

            try{
            AccountManager manager = AccountManager.Get(context);
            Account[] accounts = manager.GetAccountsByType("com.google");
            int count = accounts.Length;
              

            // Copies every account name although only index 0 is returned; an exception thrown
            // before this line leaves the array null, which also yields null.
            namesArray = new string[count];
            for (int i = 0; i < count; i++)
            {
                namesArray[i] = accounts[i].Name;
            }
             }
            catch(Exception er){

            }

            if (namesArray == null || namesArray.Length == 0)
                return null;

            return namesArray[0];
        }
    }
}
