/*
 * Lets native code hold an IntPtr to this object through its GC handle and later complete the
 * paired ServiceResponse.
 */
using System;
using System.Runtime.InteropServices;
using Dalrovik.Platform;
using Dalrovik.Platform.Core;
using Dalrovik.Platform.Extensions;

namespace Dalrovik.Platform.Core
{
	public class ServiceResponseHandle<T> : ServiceResponseGCHandle
    {
		private ServiceResponse<T> m_serviceResponse;

		public ServiceResponseHandle() : base()
		{
			m_serviceResponse = new ServiceResponse<T> ();
		}

		public ServiceResponse<T> ServiceResponse
		{
			get { return m_serviceResponse; }
		}


		public static ServiceResponseHandle<T> ServiceResponseHandleFromIntPtr(IntPtr handle)
		{
			GCHandle gcHandle;
			if (handle.GetGCHandle(out gcHandle))
			{
				return (ServiceResponseHandle<T>) gcHandle.Target;
			}
			return null;
		}

		/// <summary>
		/// Code is stored before Set, so waiters woken by the event read the final value; freeing
		/// the handle makes the object collectable.
		/// </summary>
		public void Fulfill ( T code )
		{
			m_serviceResponse.Code = code;
			FreeGCHandle ();
			m_serviceResponse.Set();
		}	
	}
}
