namespace Project9Entities.Entities
{
    using System;

    /// <summary> A log line kept on the device until it is synced. </summary>
    public class BlackBoxModel
    {
        public DateTime CreatedDateTime { get; set; }
        public string LogType { get; set; }
        public string ScreenName { get; set; }
        public string MethodName { get; set; }
        public string Message { get; set; }
        public string SyncStatus { get; set; }
    }
}
