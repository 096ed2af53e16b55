using System;

namespace BILLogger
{
    public delegate bool WriteLogComment(string screenName, string methodName, string message);
    public delegate bool WriteLogError(string screenName, string methodName, Exception e);
    public delegate string GenerateHMAC(string data);

    /// <summary>
    /// The app hands the library its log writers and its HMAC function at start-up.
    /// </summary>
    public static class PCLLoggerHelper
    {
        public static WriteLogComment writeCommentLogger { get; set; }
        public static GenerateHMAC generateHMAC { get; set; }
        public static WriteLogError writeLogError { get; set; }
    }
}
