/*
 * Exception type with one constructor that forwards the given string as its message.
 */
using System;

namespace Project9Entities.Exceptions
{
    public class DBOperationFailedException : Exception
    {
        public DBOperationFailedException(string Exception) : base(Exception)
        {
            
        }

    }
}
