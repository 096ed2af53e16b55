namespace PCLServiceLib.Engines
{
    public class MultiMediaFileInfo
    {
        public string Path { get; set; }
        public string FileName { get; set; }
        public string ContentType { get; set; }
        public long Size { get; set; }
    }
}
