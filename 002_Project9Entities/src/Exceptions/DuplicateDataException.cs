/*
 * Exception with the three standard constructors: a parameterless one using a fixed default
 * message, message only, and message with inner exception.
 */
using System;

namespace Project9Entities.Exceptions
{
	public class DuplicateDataException : Exception
	{
		public DuplicateDataException() : base("RSA Encryption Error")
		{
		}

		public DuplicateDataException(string message)
			: base(message)
		{
		}

		public DuplicateDataException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

	}
}
