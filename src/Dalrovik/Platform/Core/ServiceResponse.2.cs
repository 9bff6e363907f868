/*
 * Manual-reset wait handle that carries a response code and value, which only code in the same
 * assembly can set; Code starts at -1 and Value at its default.
 */
using System.Threading;

namespace Dalrovik.Platform.Core
{
	public class ServiceResponse<T1, T2> : EventWaitHandle
	{
		private T1 m_responseCode;
		private T2 m_reponseValue;

		public ServiceResponse() : base( false, EventResetMode.ManualReset )
		{
			// Unboxing the boxed int works only when T1 is int; any other T1 throws
			// InvalidCastException.
			m_responseCode = ( T1)(object)(-1); // silly C# is not permitting -1 cast on generic T1
			m_reponseValue = default( T2 );
		}

		public T1 Code
		{
			get
			{
				return this.m_responseCode;
			}
			internal set
			{
				this.m_responseCode = value;
			}
		}

		public T2 Value
		{
			get
			{
				return this.m_reponseValue;
			}
			internal set
			{
				this.m_reponseValue = value;
			}
		}
	}
}
