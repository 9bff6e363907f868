/*
 * Exception type that only passes its message on to the base Exception.
 */
using System;

namespace Dalrovik.Platform.Core
{
	public class OptionalBadAccessException : Exception
	{
		public OptionalBadAccessException( string message ) : base( message )
		{}
	}
}
