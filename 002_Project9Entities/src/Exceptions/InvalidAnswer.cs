/*
 * Exception with three constructors: a parameterless one using a fixed default message, plus
 * message and message-with-inner-exception forms.
 */
using System;

namespace Project9Entities.Exceptions
{
	public class InvalidAnswer : Exception
	{
		public InvalidAnswer() : base("RSA Encryption Error")
		{
		}

		public InvalidAnswer(string message)
			: base(message)
		{
		}

		public InvalidAnswer(string message, Exception innerException)
			: base(message, innerException)
		{
		}

	}
}
