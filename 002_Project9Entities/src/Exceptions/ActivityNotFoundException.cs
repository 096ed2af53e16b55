/*
 * Exception whose one constructor forwards its string argument as the base message.
 */
using System;

namespace Project9Entities.Exceptions
{
    public class ActivityNotFoundexception : Exception
    {
        public ActivityNotFoundexception(string Exception) : base(Exception)
        {
            
        }

    }
}
