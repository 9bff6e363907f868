using System;

namespace Dalrovik.Guts.Larva
{
	/// <summary>
	/// Thrown by Context.Bind when the instance does not fit the type it is bound under.
	/// </summary>
	public class BindingException : Exception
	{
		public BindingException(string message) : base(message)
		{
		}
	}
}
