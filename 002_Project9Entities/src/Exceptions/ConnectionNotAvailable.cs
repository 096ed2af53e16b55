/*
 * Exception whose lone constructor sends its string argument to Exception as message.
 */
using System;

namespace Project9Entities.Exceptions
{
    public class ConnectionNotAvailable : Exception
    {
        public ConnectionNotAvailable(string Exception) : base(Exception)
        {
            
        }

    }
}
