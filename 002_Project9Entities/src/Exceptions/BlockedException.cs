/*
 * Exception type whose only constructor hands its string to Exception as the message.
 */
using System;

namespace Project9Entities.Exceptions
{
    public class BlockedException : Exception
    {
        public BlockedException(string Exception) : base(Exception)
        {
            
        }

    }
}
