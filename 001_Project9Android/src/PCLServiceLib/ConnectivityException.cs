/*
 * Thrown by CommunicationEngine.Send when the device is offline or the request fails in transport.
 */
using System;

namespace PCLServiceLib
{
    public class ConnectivityException : Exception
    {
        public ConnectivityException(string message) : base(message)
        {
        }
    }
}
