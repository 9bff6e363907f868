using System;

namespace Dalrovik.Platform.Coroutines
{
	/// <summary>
	/// Type mismatch exception.
	///
	/// A custom exception raised from the routine system, sometimes used
	/// for removing useless RoutinesException.
	/// </summary>
	public class TypeMismatchException : Exception
	{
		/// <summary>
		/// Carries only a message.
		/// </summary>
		public TypeMismatchException( string message ) : base( message )
		{}
	}
}
