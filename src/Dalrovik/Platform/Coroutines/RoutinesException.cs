using System;
using System.Collections.Generic;
using System.Text;

namespace Dalrovik.Platform.Coroutines
{
	/// <summary>
	/// Barebones custom exception to hold onto the list of exceptions that
	/// all routines catch.
	/// </summary>
	public class RoutinesException : Exception
	{
		public RoutinesException( string message, List<Exception> exceptions ) : base( message )
		{
			// The list is stored by reference, so later changes to it show up in Message and Find.
			Exceptions = exceptions;
		}

		/// <summary>
		/// Show the message and stack traces of all of the children.
		/// </summary>
		/// <value>
		/// The message.
		/// </value>
		public override string Message
		{
			get
			{
				var sb = new StringBuilder();
				
				sb.Append( base.Message );
				sb.Append( "\n" );
				
				// each at own block
				for( int i = 0, n = Exceptions.Count; i < n; ++i )
				{
					sb.Append( "\n---------------------------------\n" );
					sb.Append( "[MESSAGE]\n\n" );
					sb.Append( Exceptions[ i ].Message );
					sb.Append( "\n\n[STACK]\n\n" );
					sb.Append( Exceptions[ i ].StackTrace );
				}
				
				sb.Append( "\n---------------------------------\n" );
				return sb.ToString();
			}
			
		}
		
		/// <summary>
		/// Gets the exceptions caught by a routine's child(ren).
		/// </summary>
		/// <value>
		/// The exceptions.
		/// </value>
		public List<Exception> Exceptions { get; private set; }
		
		/// <summary>
		/// Encapsulates search for the first generic exception in its list of children.
		/// </summary>
		/// <returns>
		/// The exception or null if nothing is found.
		/// </returns>
		public T Find<T>() where T : Exception
		{
			// for some reason, we can't search using :T, has to be :Exception and then cast
			return Exceptions.Find(
				delegate( Exception e )
				{
					// "is" also matches subclasses, so Find<Exception>() returns the first entry.
					// Null means no match.
					return e is T;
				}
			) as T;
		}
	}
}
