/*
 * Exception whose parameterless constructor defaults the message to "Access Denied"; the others
 * forward message and inner exception to Exception.
 */
using System;

namespace Project9Entities.Exceptions
{
	public class ForbiddenException : Exception
	{
		public ForbiddenException() : base("Access Denied")
		{
		}

		public ForbiddenException(string message)
			: base(message)
		{
		}

		public ForbiddenException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

	}
}
