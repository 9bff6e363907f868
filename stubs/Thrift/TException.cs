// Stand-in for the Thrift runtime that src/ uses; not Thrift's own code.
using System;

namespace Thrift
{
	/// <summary>
	/// Base of the exceptions a Thrift service declares (Core.ServiceError) and of the runtime's own.
	/// </summary>
	public class TException : Exception
	{
		public TException()
		{
		}

		public TException(string message) : base(message)
		{
		}
	}
}
