using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Dalrovik.Platform.Extensions
{
	public static class MarshalExtensions
	{
		//!	Converts a IntPtr containing a byte array into a proper C#
		//!	string (UTF-8).
		//!
		//!	@param	bytesPtr	IntPtr containing the byte array.
		//!	@param	bytesLength	Length of the byte array.
		//!
		//!	@return	UTF-8 C# string built from the byte buffer.
		public static string IntPtrByteArrayToString(
			this IntPtr bytesPtr,
			int bytesLength )
		{
			// bytesLength must be non-negative and within the native buffer. No terminator is
			// looked for, so zero bytes inside the range decode as '\0' characters.
			byte[] stringBytes = new byte[ bytesLength ];
			// A null pointer, as a failed native call gives with length 0, copies nothing.
			if ( bytesPtr != IntPtr.Zero )
			{
				Marshal.Copy( bytesPtr, stringBytes, 0, bytesLength );
			}
			return Encoding.UTF8.GetString( stringBytes );
		}
	}
}
