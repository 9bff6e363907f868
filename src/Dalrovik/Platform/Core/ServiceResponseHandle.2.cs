using System;
using System.Runtime.InteropServices;

using Dalrovik.Platform.Extensions;
using Dalrovik.Platform.Coroutines;

namespace Dalrovik.Platform.Core
{
	public class ServiceResponseHandle<T1, T2> : ServiceResponseGCHandle
	{
		private ServiceResponse<T1, T2> m_serviceResponse;

		/// <summary>
		/// This constructor is called from native code
		/// </summary>
		public ServiceResponseHandle()
		{
			m_serviceResponse = new ServiceResponse<T1, T2>();
		}

		public ServiceResponse<T1, T2> ServiceResponse
		{
			get { return m_serviceResponse; }
		}
		
		/// <summary>
		/// A zero pointer gives null. A live handle whose target is another type throws
		/// InvalidCastException at the cast.
		/// </summary>
		public static ServiceResponseHandle<T1, T2> ServiceResponseHandleFromIntPtr( IntPtr handle )
		{
			GCHandle responseGCHandle;
			if( handle.GetGCHandle( out responseGCHandle ) == true )
			{
				return (ServiceResponseHandle<T1, T2>)responseGCHandle.Target;
			}
			return null;
		}

		/// <summary>
		/// Fulfill the specified code and value.
		/// This is called from native code, it closes the request, and signals the handle
		/// </summary>
		/// <param name='code'>
		/// Remote response code.
		/// </param>
		/// <param name='val'>
		/// Response value.
		/// </param>
		public void Fulfill( T1 code, T2 val )
		{
			// Code and Value are stored before the handle is signaled, so a waiter woken by Set
			// reads final values.
			m_serviceResponse.Code = code;
			m_serviceResponse.Value = val;

			// clean up the gc handle that we allocated for this instance
			FreeGCHandle();

			// signal the event so any thread/coroutine blocked on the response will be triggered
			m_serviceResponse.Set();
		}
	}
}
