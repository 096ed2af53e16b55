// Stands in for the ZXing binding: ZXing.Result, the text a scan read.
namespace ZXing
{
    public class Result
    {
        internal Result(string text) { Text = text; }
        public string Text { get; }
    }
}
