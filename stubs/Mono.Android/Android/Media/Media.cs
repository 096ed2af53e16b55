// Stands in for the Android host API: Android.Media playback, recording and metadata. Nothing sounds; players know their
// source and whether they play (durations read from WAV or MP4 headers), the recorder delivers silence at its sample rate.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Android.Content;
using Android.Graphics;
using Android.Provider;
using Android.Views;

namespace Android.Media
{
    public enum AudioSource { Mic = 1 }
    public enum ChannelIn { Stereo = 12, Mono = 16 }
    public enum Encoding { Pcm16bit = 2 }
    public enum State { Uninitialized = 0, Initialized = 1 }
    public enum MetadataKey { Duration = 9 }
    public enum Orientation { Normal = 1, Rotate180 = 3, Rotate90 = 6, Rotate270 = 8 }
    public enum RingtoneType { Notification = 2 }

    public class MediaPlayer : Java.Lang.Object
    {
        public interface IOnPreparedListener { void OnPrepared(MediaPlayer mp); }

        readonly Stopwatch clock = new Stopwatch();
        int duration;
        public string DataSource { get; private set; }

        public static MediaPlayer Create(Context context, int resid)
        {
            var mp = new MediaPlayer { DataSource = "android.resource://raw/" + resid };
            return mp;
        }
        public virtual void SetDataSource(string path)
        {
            if (!path.Contains("://") || path.StartsWith("file://"))
            {
                string file = path.StartsWith("file://") ? path.Substring(7) : path;
                if (!File.Exists(file)) throw new Java.IO.FileNotFoundException(file);
            }
            DataSource = path;
        }
        public virtual void SetDataSource(Java.IO.FileDescriptor fd, long offset, long length) => SetDataSource(fd.Path);
        public virtual void SetDisplay(ISurfaceHolder sh) { }
        public virtual void Prepare() { duration = MediaInfo.DurationMs(DataSource); }
        // what players were told, for the screen: "play SOURCE", "stop SOURCE"
        internal static readonly System.Collections.Generic.List<string> Events = new System.Collections.Generic.List<string>();
        public virtual void Start() { clock.Restart(); lock (Events) Events.Add("play " + DataSource); }
        public virtual void Stop() { if (IsPlaying) lock (Events) Events.Add("stop " + DataSource); clock.Reset(); }
        public virtual void Reset() { Stop(); DataSource = null; duration = 0; }
        public virtual void Release() => Reset();
        public virtual int Duration => duration;
        // plays until stopped or, when the length is known, until the end
        public virtual bool IsPlaying => clock.IsRunning && (duration <= 0 || clock.ElapsedMilliseconds < duration);
    }

    public class AudioRecord : Java.Lang.Object
    {
        readonly int bytesPerSecond;
        bool recording;
        public AudioRecord(AudioSource audioSource, int sampleRateInHz, ChannelIn channelConfig, Encoding audioFormat, int bufferSizeInBytes)
        {
            bytesPerSecond = sampleRateInHz * (channelConfig == ChannelIn.Stereo ? 2 : 1) * 2;
        }
        // a tenth of a second of sound
        public static int GetMinBufferSize(int sampleRateInHz, ChannelIn channelConfig, Encoding audioFormat)
            => sampleRateInHz * (channelConfig == ChannelIn.Stereo ? 2 : 1) * 2 / 10;
        public virtual State State => State.Initialized;
        public virtual void StartRecording() { recording = true; }
        public virtual void Stop() { recording = false; }
        public virtual void Release() { recording = false; }
        // blocks for as long as the requested bytes of sound last, then gives silence (-3: not recording)
        public virtual int Read(byte[] audioData, int offsetInBytes, int sizeInBytes)
        {
            if (!recording) return -3;
            Thread.Sleep((int)(sizeInBytes * 1000L / bytesPerSecond));
            Array.Clear(audioData, offsetInBytes, sizeInBytes);
            return sizeInBytes;
        }
    }

    public class MediaMetadataRetriever : Java.Lang.Object
    {
        string path;
        public virtual void SetDataSource(string path)
        {
            if (!File.Exists(path)) throw new ArgumentException("setDataSource failed: " + path);
            this.path = path;
        }
        public virtual string ExtractMetadata(MetadataKey keyCode)
        {
            int ms = MediaInfo.DurationMs(path);
            return ms > 0 ? ms.ToString() : null;
        }
    }

    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";
        public const int OrientationNormal = 1;
        readonly int orientation;
        public ExifInterface(string filename) { orientation = ReadOrientation(filename); }
        // the orientation tag of a JPEG's EXIF block; any other tag, or a file without it, gives the default
        public virtual int GetAttributeInt(string tag, int defaultValue) => tag == TagOrientation && orientation > 0 ? orientation : defaultValue;

        static int ReadOrientation(string file)
        {
            try
            {
                byte[] b = File.ReadAllBytes(file);
                if (b.Length < 4 || b[0] != 0xFF || b[1] != 0xD8) return 0;
                // walk the JPEG segments up to APP1 "Exif\0\0", then IFD0 of its TIFF block for tag 0x0112
                for (int at = 2; at + 4 <= b.Length && b[at] == 0xFF && b[at + 1] != 0xDA; at += 2 + (b[at + 2] << 8 | b[at + 3]))
                {
                    if (b[at + 1] != 0xE1 || System.Text.Encoding.ASCII.GetString(b, at + 4, 4) != "Exif") continue;
                    int tiff = at + 10;
                    bool le = b[tiff] == 'I';
                    int U(int p, int n) { int v = 0; for (int i = 0; i < n; i++) v |= b[p + i] << 8 * (le ? i : n - 1 - i); return v; }
                    int ifd = tiff + U(tiff + 4, 4);
                    for (int e = 0, count = U(ifd, 2); e < count; e++)
                        if (U(ifd + 2 + e * 12, 2) == 0x0112) return U(ifd + 2 + e * 12 + 8, 2);
                    return 0;
                }
                return 0;
            }
            catch (Exception) { return 0; }
        }
    }

    public class ThumbnailUtils : Java.Lang.Object
    {
        // a blank frame of the kind's size for an existing file, else null
        public static Bitmap CreateVideoThumbnail(string filePath, ThumbnailKind kind)
        {
            if (filePath == null || !File.Exists(filePath)) return null;
            return kind == ThumbnailKind.MicroKind ? new Bitmap(96, 96, null) : new Bitmap(512, 384, null);
        }
    }

    public class Ringtone : Java.Lang.Object
    {
        public virtual void Play() { }
    }

    public class RingtoneManager : Java.Lang.Object
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type) => Android.Net.Uri.Parse("content://settings/system/notification_sound");
        public static Ringtone GetRingtone(Context context, Android.Net.Uri ringtoneUri) => new Ringtone();
    }

    static class MediaInfo
    {
        // length in ms of a local WAV (from its header) or MP4 (from its mvhd box); 0 when unknown
        internal static int DurationMs(string source)
        {
            try
            {
                if (source == null || !File.Exists(source)) return 0;
                byte[] b = File.ReadAllBytes(source);
                if (b.Length >= 44 && b[0] == 'R' && b[8] == 'W')
                {
                    long rate = BitConverter.ToInt32(b, 28), data = BitConverter.ToInt32(b, 40);
                    return rate > 0 ? (int)(data * 1000 / rate) : 0;
                }
                int i = System.Text.Encoding.ASCII.GetString(b).IndexOf("mvhd", StringComparison.Ordinal);
                if (i < 0) return 0;
                bool v1 = b[i + 4] == 1;
                long scale = Be(b, i + (v1 ? 24 : 16), 4), len = Be(b, i + (v1 ? 28 : 20), v1 ? 8 : 4);
                return scale > 0 ? (int)(len * 1000 / scale) : 0;
            }
            catch (Exception) { return 0; }
        }
        static long Be(byte[] b, int at, int n) { long v = 0; for (int i = 0; i < n; i++) v = v << 8 | b[at + i]; return v; }
    }
}
