/*
 * Exception whose only constructor passes its string argument to Exception as the message.
 */
using System;

namespace Project9Entities.Exceptions
{
    public class DeviceRegistrationException : Exception
    {
        public DeviceRegistrationException(string Exception) : base(Exception)
        {
            
        }

    }
}
