// Stands in for the Picasso binding (Square.Picasso): loads a URL's bytes (http(s), file:// or a path, or through a
// registered RequestHandler) into an ImageView as a Bitmap, at once; a failed load shows the error drawable.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using Android.Content;
using Android.Graphics;
using Android.Widget;

namespace Square.Picasso
{
    /// <summary>
    /// Mimics the Picasso binding: Into fetches, resizes and transforms an image synchronously,
    /// trying registered request handlers before HTTP or file reads.
    /// </summary>
    public interface ITransformation
    {
        Bitmap Transform(Bitmap source);
        string Key { get; }
    }

    public class Picasso : Java.Lang.Object
    {
        static Picasso single;
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
        readonly List<RequestHandler> handlers;
        Picasso(List<RequestHandler> handlers) { this.handlers = handlers; }

        public static Picasso With(Context context) => single ??= new Picasso(new List<RequestHandler>());
        public virtual RequestCreator Load(string path)
        {
            if (path != null && path.Trim().Length == 0) throw new ArgumentException("Path must not be empty.");
            return new RequestCreator(this, path);
        }

        // loads finish inside Into, so no request is ever pending here
        public virtual void CancelRequest(ImageView view) { }

        internal Bitmap Fetch(string path)
        {
            var request = new Request(Android.Net.Uri.Parse(path));
            foreach (var h in handlers)
                if (h.CanHandleRequest(request)) return h.Load(request, 0)?.Bitmap;
            byte[] data = path.StartsWith("http://") || path.StartsWith("https://") ? http.GetByteArrayAsync(path).GetAwaiter().GetResult()
                : File.ReadAllBytes(path.StartsWith("file://") ? path.Substring(7) : path);
            return BitmapFactory.DecodeByteArray(data, 0, data.Length);
        }

        public class Builder : Java.Lang.Object
        {
            readonly List<RequestHandler> handlers = new List<RequestHandler>();
            public Builder(Context context) { }
            public virtual Builder AddRequestHandler(RequestHandler requestHandler) { handlers.Add(requestHandler); return this; }
            public virtual Picasso Build() => new Picasso(handlers);
        }

        public sealed class LoadedFrom : Java.Lang.Object { public static LoadedFrom Disk { get; } = new LoadedFrom(); }
    }

    public class Request : Java.Lang.Object
    {
        internal Request(Android.Net.Uri uri) { Uri = uri; }
        public Android.Net.Uri Uri { get; }
    }

    public class RequestCreator : Java.Lang.Object
    {
        readonly Picasso picasso;
        readonly string path;
        readonly List<ITransformation> transformations = new List<ITransformation>();
        int error, placeholder, width, height;
        internal RequestCreator(Picasso picasso, string path) { this.picasso = picasso; this.path = path; }

        /// <summary>
        /// CenterCrop and NoFade change nothing in this stub, unlike Picasso, where CenterCrop
        /// crops the resized image and NoFade turns off the fade-in.
        /// </summary>
        public virtual RequestCreator CenterCrop() => this;
        public virtual RequestCreator NoFade() => this;
        public virtual RequestCreator NoPlaceholder() { placeholder = 0; return this; }
        public virtual RequestCreator Placeholder(int placeholderResId) { placeholder = placeholderResId; return this; }
        public virtual RequestCreator Error(int errorResId) { error = errorResId; return this; }
        public virtual RequestCreator Resize(int targetWidth, int targetHeight) { width = targetWidth; height = targetHeight; return this; }
        public virtual RequestCreator Transform(ITransformation transformation) { transformations.Add(transformation); return this; }

        public virtual void Into(ImageView target)
        {
            if (placeholder != 0) target.SetImageResource(placeholder);
            if (path == null) return;
            Bitmap bitmap;
            try
            {
                bitmap = picasso.Fetch(path);
                if (bitmap != null && width > 0) bitmap = Bitmap.CreateScaledBitmap(bitmap, width, height, true);
                foreach (var t in transformations)
                    if (bitmap != null) bitmap = t.Transform(bitmap);
            }
            catch (Exception) { bitmap = null; }
            if (bitmap != null) target.SetImageBitmap(bitmap);
            else if (error != 0) target.SetImageResource(error);
        }
    }

    public abstract class RequestHandler : Java.Lang.Object
    {
        public abstract bool CanHandleRequest(Request data);
        public abstract Result Load(Request request, int networkPolicy);

        public sealed class Result : Java.Lang.Object
        {
            /// <summary>
            /// This stub drops loadedFrom, while Picasso's Result keeps it for getLoadedFrom.
            /// </summary>
            public Result(Bitmap bitmap, Picasso.LoadedFrom loadedFrom) { Bitmap = bitmap; }
            public Bitmap Bitmap { get; }
        }
    }
}
