// Stand-in for Mono.Android's Android.Accounts: the device has one Google account, settable by the host.
namespace Android.Accounts
{
    public class Account : Java.Lang.Object
    {
        public Account(string name, string type) { Name = name; Type = type; }
        public string Name { get; }
        public string Type { get; }
    }

    public class AccountManager : Java.Lang.Object
    {
        internal static string GoogleAccount = "user@example.com";
        public static AccountManager Get(Android.Content.Context context) => new AccountManager();
        public virtual Account[] GetAccountsByType(string type) => type == "com.google" && GoogleAccount != null ? new[] { new Account(GoogleAccount, type) } : new Account[0];
    }
}
