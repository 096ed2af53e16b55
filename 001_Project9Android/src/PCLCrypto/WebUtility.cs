using System.Net.Http;
using PCLServiceLib.Engines;

namespace PCLCrypto
{
    public static class WebUtility
    {
        /// <summary>
        /// GETs url and returns the response text; methodName names the call in the log.
        /// </summary>
        public static string HttpGetAsync(string url, string methodName)
        {
            if (BILLogger.PCLLoggerHelper.writeCommentLogger != null)
                BILLogger.PCLLoggerHelper.writeCommentLogger("WebUtility", methodName, url);
            return CommunicationEngine.Send(HttpMethod.Get, url, null);
        }
    }
}
