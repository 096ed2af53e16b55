/*
 * Exception deriving from ApplicationException; callers may omit the inner exception, which then
 * defaults to null.
 */
using System;

namespace Project9Android.Util
{
    public class NetworkNotAvailableException : ApplicationException
    {
        public NetworkNotAvailableException(string message, Exception innerException = null) : base(message, innerException)
        { }
    }
}
