using System;
using System.Threading;


namespace Dalrovik.Platform.Core
{

	/// <summary>
	/// Allocates a GC handle in the constructor that stays alive until FreeGCHandle, keeping the
	/// object reachable by native code.
	/// </summary>
	public abstract class ServiceResponseGCHandle
	{
		private System.Runtime.InteropServices.GCHandle m_gcHandle;

		public ServiceResponseGCHandle()
		{
			m_gcHandle = System.Runtime.InteropServices.GCHandle.Alloc (this);
		}

		public System.Runtime.InteropServices.GCHandle GCHandle
		{
			get { return m_gcHandle; }
		}

		public IntPtr GCHandleAsIntPtr
		{
			get { return (IntPtr)m_gcHandle; }
		}

		protected void FreeGCHandle()
		{
			if (m_gcHandle.IsAllocated)
			{
				m_gcHandle.Free ();
			}
		}
	}

	/// <summary>
	/// A manual-reset event: once Set, every current and later wait returns at once.
	/// </summary>
	public class ServiceResponse<T> : EventWaitHandle
	{
		/// <summary>
		/// The response the platform returns after handling the calls request. -1 if platform has not responded.
		/// </summary>
		private T m_responseCode;

		/// <summary>
		/// Initializes a new instance of the <see cref="ServiceResponse{T}"/> class. 
		/// </summary>
		public ServiceResponse ()
      : base (false, EventResetMode.ManualReset)
		{
      // Boxes -1 as int and casts it to T, so T must be int or an int-based enum or construction
      // throws.
      m_responseCode = (T)(object)-1;
		}

		/// <summary>
		/// Gets the service code. Set for internal use only.
		/// </summary>
		/// <value>The service code.</value>
		public T Code
		{
			get { return m_responseCode; }
			// Assigned before Set in Fulfill, so a waiter that wakes up reads the final code.
			internal set { m_responseCode = value; }
		}
	}
}
