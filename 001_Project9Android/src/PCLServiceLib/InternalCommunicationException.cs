/*
 * Thrown by Send for any non-success status other than 400, 401, 403 or 404.
 */
using System;

namespace PCLServiceLib
{
    public class InternalCommunicationException : Exception
    {
        public InternalCommunicationException(string message) : base(message)
        {
        }
    }
}
