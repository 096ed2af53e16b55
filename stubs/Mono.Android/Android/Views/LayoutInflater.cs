// Stand-in for Mono.Android's LayoutInflater: builds the view tree from the app's layout XML (Resources/layout/<name>.xml) at run time.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly XNamespace A = "http://schemas.android.com/apk/res/android";
        static readonly ConcurrentDictionary<string, XElement> layouts = new ConcurrentDictionary<string, XElement>();
        static readonly ConcurrentDictionary<string, Type> types = new ConcurrentDictionary<string, Type>();

        internal LayoutInflater(Context context) { Context = context; }
        public virtual Context Context { get; }
        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public virtual View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);
        public virtual View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            if (resource == Android.Resource.Layout.SimpleListItem1)
            {
                var tv = new TextView(Context) { Id = ResourceIds.Framework["text1"] };
                if (attachToRoot && root != null) { root.AddView(tv); return root; }
                return tv;
            }
            string name = ResourceIds.Name("layout", resource) ?? throw new Java.Lang.RuntimeException("Resources$NotFoundException: layout #0x" + resource.ToString("x"));
            return Inflate(name, root, attachToRoot);
        }

        View Inflate(string name, ViewGroup root, bool attach)
        {
            var xml = layouts.GetOrAdd(name.ToLowerInvariant(), n => XDocument.Load(Path.Combine(ResourceIds.BaseDir, "Resources", "layout", n + ".xml")).Root);
            if (xml.Name.LocalName == "merge")
            {
                if (root == null || !attach) throw new Java.Lang.RuntimeException("InflateException: <merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                AddChildren(xml, root);
                return root;
            }
            var view = Create(xml);
            if (root != null && attach) { root.AddView(view); return root; }
            return view;
        }

        void AddChildren(XElement xml, ViewGroup parent)
        {
            foreach (var e in xml.Elements())
            {
                if (e.Name.LocalName == "include")
                {
                    string layout = ((string)e.Attribute("layout")).Substring("@layout/".Length);
                    int count = parent.Children.Count;
                    Inflate(layout, parent, true);
                    if (parent.Children.Count == count + 1) Apply(e, parent.Children[count]);
                }
                else if (e.Name.LocalName != "requestFocus") parent.AddView(Create(e));
            }
        }

        View Create(XElement xml)
        {
            string name = xml.Name.LocalName == "view" ? (string)xml.Attribute("class") : xml.Name.LocalName;
            var type = types.GetOrAdd(name, FindType) ?? throw new Java.Lang.RuntimeException("InflateException: Error inflating class " + name);
            var ctor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            // The view gets an empty attribute set, and a class without a (Context, IAttributeSet)
            // constructor is still built through its Context-only one, where Android's inflater
            // fails with an InflateException.
            var view = (View)(ctor != null ? ctor.Invoke(new object[] { Context, new AttributeSet() }) : Activator.CreateInstance(type, Context));
            Apply(xml, view);
            if (view is ViewGroup group) AddChildren(xml, group);
            return view;
        }

        static void Apply(XElement xml, View view)
        {
            string Attr(string n) => (string)xml.Attribute(A + n);
            if (Attr("id") is string id) view.Id = ResourceIds.ParseId(id);
            if (Attr("tag") is string tag) view.Tag = Text(tag);
            if (Attr("visibility") is string vis) view.Visibility = vis == "gone" ? ViewStates.Gone : vis == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            if (Attr("enabled") == "false") view.Enabled = false;
            if (Attr("clickable") is string click) view.Clickable = click == "true";
            if (view is TextView tv)
            {
                // Text and hint are taken literally, so a @string/ reference stays as written
                // instead of being resolved as on Android; only a leading \@ escape is undone.
                if (Attr("text") is string text) tv.Text = Text(text);
                if (Attr("hint") is string hint) tv.Hint = Text(hint);
            }
            if (view is CompoundButton cb && Attr("checked") == "true") cb.Checked = true;
        }

        // the layouts give plain text ("\@" escapes a leading "@")
        static string Text(string value) => value.StartsWith("\\@") ? value.Substring(1) : value;

        // a simple name is a stand-in view of Android.Widget / Android.Views / Android.Webkit; a dotted name is any loaded view class, case-insensitively
        static Type FindType(string name)
        {
            var own = typeof(View).Assembly;
            if (!name.Contains('.'))
                return new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." }.Select(ns => own.GetType(ns + name)).FirstOrDefault(t => t != null);
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .FirstOrDefault(t => typeof(View).IsAssignableFrom(t) && string.Equals(t.FullName.Replace('+', '.'), name, StringComparison.OrdinalIgnoreCase));
        }

        sealed class AttributeSet : Java.Lang.Object, IAttributeSet { }
    }
}
