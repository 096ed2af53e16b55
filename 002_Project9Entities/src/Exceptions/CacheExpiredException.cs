/*
 * Exception with a single constructor passing its string through as the message.
 */
using System;

namespace Project9Entities.Exceptions
{
    public class CacheExpiredException : Exception
    {
        public CacheExpiredException(string Exception) : base(Exception)
        {
            
        }

    }
}
