namespace PCLServiceLib
{
    /// <summary>
    /// One hub invocation as the socket sends it: hub name, method name and arguments.
    /// </summary>
    public class DataCarrier
    {
        public string H { get; set; }
        public string M { get; set; }
        public object[] A { get; set; }
    }
}
