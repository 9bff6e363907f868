/*
 * Exception that only passes a message to its Exception base.
 */
using System;

namespace Dortatec
{
	public class UserdataMigrationException : Exception
	{
		public UserdataMigrationException(string message) : base(message)
		{
		}
	}
}
