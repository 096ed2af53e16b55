// Stands in for the Android host API: java.util.regex (Java.Util.Regex) over .NET regular expressions, with Java's whole-input Matches().
using System;
using R = System.Text.RegularExpressions.Regex;

namespace Java.Util.Regex
{
    /// <summary>
    /// Compiles .NET regexes, so patterns follow .NET syntax rather than Java's; Whole anchors the
    /// pattern for Matches' whole-input test.
    /// </summary>
    public sealed class Pattern : Java.Lang.Object
    {
        internal readonly R Any, Whole;
        Pattern(string regex) { Any = new R(regex); Whole = new R(@"\A(?:" + regex + @")\z"); }
        public static Pattern Compile(string regex) => new Pattern(regex);
        public Matcher Matcher(string input) => new Matcher(this, input);
    }

    public sealed class Matcher : Java.Lang.Object
    {
        readonly Pattern pattern;
        readonly string input;
        int from;
        internal Matcher(Pattern pattern, string input) { this.pattern = pattern; this.input = input; }
        public bool Matches() => pattern.Whole.IsMatch(input);
        public bool Find()
        {
            if (from > input.Length) return false;
            var m = pattern.Any.Match(input, from);
            if (!m.Success) { from = input.Length + 1; return false; }
            from = m.Index + Math.Max(m.Length, 1);
            return true;
        }
    }
}
