using System;

namespace Dalrovik.Platform.Coroutines
{
	/// <summary>
	/// Bad yield exception.
	///
	/// A custom exception raised from the routine system.
	/// Something inside a routine has attempted to yield an unrecognized object.
	/// </summary>
	public class BadYieldException : Exception
	{
		/// <summary>
		/// Carries only a message.
		/// </summary>
		public BadYieldException( string message ) : base( message )
		{}
	}
}
