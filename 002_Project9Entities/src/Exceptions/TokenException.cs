/*
 * Exception with three constructors: the parameterless one sets a fixed default message, the
 * others forward message and inner exception.
 */
using System;

namespace Project9Entities.Exceptions
{
	public class TokenException : Exception
	{
		public TokenException() : base("RSA Encryption Error")
		{
		}

		public TokenException(string message)
			: base(message)
		{
		}

		public TokenException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

	}
}
