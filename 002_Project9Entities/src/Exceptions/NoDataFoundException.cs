/*
 * Exception whose one constructor forwards its string argument as the message.
 */
using System;

namespace Project9Entities.Exceptions
{
    public class NoDataFoundException : Exception
    {
        public NoDataFoundException(string Exception) : base(Exception)
        {
            
        }

    }
}
