/*
 * Exception type with no state of its own; its message and inner exception are stored by
 * ApplicationException.
 */
using System;

namespace Project9Android.Util
{
    public class ServerResponseNullOrEmptyException : ApplicationException
    {
        public ServerResponseNullOrEmptyException(string message, Exception innerException = null) : base(message, innerException)
        { }
    }
}
