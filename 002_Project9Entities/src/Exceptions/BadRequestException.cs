/*
 * Exception carrying only a message, forwarded unchanged to the base Exception.
 */
using System;

namespace Project9Entities.Exceptions
{
    public class BadRequestException : Exception
    {
        public BadRequestException(string Exception) : base(Exception)
        {
            
        }

    }
}
