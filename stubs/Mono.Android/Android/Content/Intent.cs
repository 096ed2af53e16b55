// Stand-in for Mono.Android's Android.Content.Intent and ActivityFlags: action, data, component type, flags, extras.
using System;
using System.Collections.Generic;
using Android.OS;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        NoAnimation = 65536, ReorderToFront = 131072, NewDocument = 524288, ExcludeFromRecents = 8388608,
        ClearTop = 67108864, NewTask = 268435456, SingleTop = 536870912, NoHistory = 1073741824, ClearTask = 32768
    }

    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionMediaScannerScanFile = "android.intent.action.MEDIA_SCANNER_SCAN_FILE";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionView = "android.intent.action.VIEW";
        internal const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraText = "android.intent.extra.TEXT";
        internal const string ExtraIntent = "android.intent.extra.INTENT";

        Bundle extras;
        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { Component = type; }

        // the activity class this intent names; null for an implicit intent (another app's screen)
        internal Type Component;
        public virtual string Action { get; set; }
        public virtual Android.Net.Uri Data { get; set; }
        internal string Type;
        internal ActivityFlags Flags;
        public virtual Bundle Extras => extras;
        Bundle E => extras ??= new Bundle();

        public static Intent CreateChooser(Intent target, string title) => new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra("android.intent.extra.TITLE", title);
        /// <summary>
        /// This stub drops the category, unlike Android, which adds it to the intent's categories
        /// and uses it when resolving the target.
        /// </summary>
        public virtual Intent AddCategory(string category) => this;
        public virtual Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public virtual Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public virtual Intent SetAction(string action) { Action = action; return this; }
        public virtual Intent SetData(Android.Net.Uri data) { Data = data; Type = null; return this; }
        public virtual Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public virtual Intent SetType(string type) { Type = type; Data = null; return this; }
        /// <summary>
        /// This stub ignores the package name, unlike Android, which limits the intent to
        /// components of that package.
        /// </summary>
        public virtual Intent SetPackage(string packageName) => this;

        public virtual Intent PutExtra(string name, string value) { E.PutString(name, value); return this; }
        public virtual Intent PutExtra(string name, bool value) { E.Put(name, value); return this; }
        public virtual Intent PutExtra(string name, int value) { E.PutInt(name, value); return this; }
        public virtual Intent PutExtra(string name, string[] value) { E.Put(name, value); return this; }
        public virtual Intent PutExtra(string name, IParcelable value) { E.Put(name, value); return this; }
        public virtual string GetStringExtra(string name) => extras?.GetString(name);

        public override string ToString() => "Intent { act=" + Action + " dat=" + Data + " cmp=" + Component?.Name + " }";
    }
}
