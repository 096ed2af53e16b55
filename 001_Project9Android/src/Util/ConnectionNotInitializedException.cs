/*
 * Exception type carrying a message and an optional inner exception, both handed to
 * ApplicationException's constructor.
 */
using System;

namespace Project9Android.Util
{
    public class ConnectionNotInitializedException : ApplicationException
    {
        public ConnectionNotInitializedException(string message, Exception innerException = null) : base(message, innerException)
        { }
    }
}
