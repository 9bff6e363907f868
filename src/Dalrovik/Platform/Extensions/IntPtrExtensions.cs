using System;
using System.Runtime.InteropServices;

namespace Dalrovik.Platform.Extensions
{
	public static class IntPtrExtensions
	{
		/// <summary>
		/// Gets a valid GCHandle object. If the handle is a NULL ptr and invalid object, the return
		/// value will be false rather than a raw cast throwing an InvalidOperationException.
		/// </summary>
		/// <param name="self">The IntPtr value that may contain a valid GCHandle</param>
		/// <param name="handle_out">The GCHandle object to set if the IntPtr value is valid</param>
		/// <example>
		/// IntPtr ptr = <call-to-dll-native-method>
		/// GCHandle handle;
		/// if( IntPtrExtensions.GetGCHandle( ptr, out handle ) == false )
		/// {
		///   // Error handling
		///   // ...
		///   return;
		/// }
		/// </example>
		public static bool GetGCHandle( this IntPtr self, out GCHandle handle_out )
		{
			// IntPtr is a struct which can't be null, need this check to determine
			// if handle is valid
			if( self == IntPtr.Zero )
			{
				// The default GCHandle is unallocated. Callers must check the return value before
				// touching Target.
				handle_out = default( GCHandle );
				return false;
			}
			// Casting IntPtr.Zero to GCHandle throws, which is why zero is filtered out above.
			handle_out = (GCHandle)self;
			return true;
		}
	}
}
