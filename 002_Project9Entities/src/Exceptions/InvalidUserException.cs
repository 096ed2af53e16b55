/*
 * Exception carrying only a message, passed straight to the base Exception.
 */
using System;

namespace Project9Entities.Exceptions
{
    public class InvalidUserException : Exception
    {
        public InvalidUserException(string Exception) : base(Exception)
        {
            
        }

    }
}
