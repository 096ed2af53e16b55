// Stands in for the PushSharp GCM client that the app compiled in (global namespace, as the app names it): registering
// hands a registration id to the app's PushHandlerServiceBase subclass; Deliver hands it a push (or any GCM) intent.
using System;
using System.Linq;
using Android.App;
using Android.Content;

public static class PushClient
{
    public static void CheckDevice(Context context) { }

    // GCM's answer comes at once: this device's id, made from its Android id
    public static void Register(Context context, params string[] senderIds)
    {
        var intent = new Intent(PushHandlerServiceBase.ActionRegistration);
        intent.PutExtra("registration_id", "APA91b" + Android.Provider.Settings.Secure.GetString(context.ContentResolver, Android.Provider.Settings.Secure.AndroidId));
        PushHandlerServiceBase.Deliver(intent);
    }
}

public abstract class PushHandlerServiceBase : IntentService
{
    internal const string ActionRegistration = "com.google.android.c2dm.intent.REGISTRATION";
    protected PushHandlerServiceBase(params string[] senderIds) { }

    protected internal abstract void OnRegistered(Context context, string registrationId);
    protected internal abstract void OnUnRegistered(Context context, string registrationId);
    protected internal abstract void OnMessage(Context context, Intent intent);
    protected internal virtual bool OnRecoverableError(Context context, string errorId) => true;
    protected internal abstract void OnError(Context context, string errorId);

    // a registration answer goes to OnRegistered, anything else (a push: action "com.google.android.c2dm.intent.RECEIVE",
    // extra "message") to OnMessage
    protected override void OnHandleIntent(Intent intent)
    {
        if (intent.Action == ActionRegistration) OnRegistered(ApplicationContext, intent.GetStringExtra("registration_id"));
        else OnMessage(ApplicationContext, intent);
    }

    // runs the intent in a new instance of the app's service
    public static void Deliver(Intent intent)
    {
        var type = AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetReferencedAssemblies().Any(n => n.Name == "Mono.Android"))
            .SelectMany(a => a.GetTypes()).First(t => t.IsSubclassOf(typeof(PushHandlerServiceBase)) && !t.IsAbstract);
        Run((PushHandlerServiceBase)Activator.CreateInstance(type), intent);
    }
    internal static void Run(PushHandlerServiceBase service, Intent intent) => service.OnHandleIntent(intent);
}

public class PushHandlerBroadcastReceiverBase<TService> : BroadcastReceiver where TService : PushHandlerServiceBase
{
    public override void OnReceive(Context context, Intent intent) => PushHandlerServiceBase.Run(Activator.CreateInstance<TService>(), intent);
}
