// Stand-in for Mono.Android's Android.OS main looper, Handler, Build, Environment, Vibrator: one UI queue the host pumps.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public interface IBinder : Java.Lang.IJavaObject { }
    sealed class Binder : Java.Lang.Object, IBinder { }

    // the main looper's queue, run on the host's UI thread
    internal static class Looper
    {
        static readonly List<(long due, long seq, Action action)> queue = new List<(long, long, Action)>();
        static long seq;
        internal static int UiThread;
        // failures of UI work, as the host reports them
        internal static readonly List<Exception> Crashes = new List<Exception>();
        internal static long Now => System.Environment.TickCount64;
        internal static bool IsUiThread => UiThread == 0 || UiThread == System.Environment.CurrentManagedThreadId;

        internal static void Post(Action action, long delayMillis = 0)
        {
            lock (queue) { queue.Add((Now + Math.Max(0, delayMillis), ++seq, action)); Monitor.PulseAll(queue); }
        }

        internal static void RunOnUi(Action action) { if (IsUiThread) action(); else Post(action); }

        // the earliest pending item's due time, or null
        internal static long? NextDue()
        {
            lock (queue)
            {
                long? best = null;
                foreach (var q in queue) if (best == null || q.due < best) best = q.due;
                return best;
            }
        }

        // runs the due items in order; returns how many ran
        internal static int RunDue()
        {
            int n = 0;
            while (true)
            {
                Action a = null;
                lock (queue)
                {
                    int best = -1;
                    for (int i = 0; i < queue.Count; i++)
                        if (queue[i].due <= Now && (best < 0 || queue[i].due < queue[best].due || (queue[i].due == queue[best].due && queue[i].seq < queue[best].seq))) best = i;
                    if (best < 0) return n;
                    a = queue[best].action; queue.RemoveAt(best);
                }
                n++;
                try { a(); }
                catch (Exception e) { lock (Crashes) Crashes.Add(e); Console.Error.WriteLine("UI thread: " + e); }
            }
        }

        // blocks until something is posted or the timeout passes
        internal static void WaitForWork(int millis)
        {
            lock (queue)
            {
                long? due = NextDue();
                int wait = due == null ? millis : (int)Math.Min(millis, Math.Max(0, due.Value - Now));
                if (wait > 0) Monitor.Wait(queue, wait);
            }
        }
    }

    public class Handler : Java.Lang.Object
    {
        public Handler() { }
        public bool Post(Action action) { Looper.Post(action); return true; }
        // a null runnable posts a message with no callback: it does nothing when it runs
        public bool Post(Java.Lang.IRunnable r) { if (r != null) Looper.Post(r.Run); return true; }
    }

    public enum BuildVersionCodes { P = 28 }

    public class Build : Java.Lang.Object
    {
        public class VERSION : Java.Lang.Object { public static BuildVersionCodes SdkInt => BuildVersionCodes.P; }
    }

    public class Environment : Java.Lang.Object
    {
        internal static string Root;
        public static Java.IO.File ExternalStorageDirectory
        {
            get { var d = System.IO.Path.Combine(Root ?? System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "sdcard"); System.IO.Directory.CreateDirectory(d); return new Java.IO.File(d); }
        }
        public static string DirectoryPictures => "Pictures";
        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(ExternalStorageDirectory, type);
    }

    public class Vibrator : Java.Lang.Object
    {
        public virtual void Vibrate(long milliseconds) { }
    }
}
