/*
 * Forwards analytics events to native functions in the "game" library and waits for no result.
 * Plain and three-coordinate events pass straight through. Identity links are split from a
 * dictionary into a count and separate key and value arrays.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Dalrovik.Platform.Extensions;

namespace Dalrovik.Platform.Kochava
{
	class KochavaService : IKochavaService
	{
		#region DLLImports

		[DllImport("game")]
		extern static private void BFKochavaTrackEvent( String eventTitle, String eventValue );

		[DllImport("game")]
		extern static private void BFKochavaSpacialEvent(String eventTitle, float x, float y, float z);

		[DllImport("game")]
		extern static private void BFKochavaIdentityLinkEvent( int count, String[] keys, String[] values );
		#endregion

		#region IKochavaService Members

		public void TrackEvent( string eventTitle,  string eventValue )
		{
			BFKochavaTrackEvent( eventTitle, eventValue );
		}

		public void SpacialEvent(string eventTitle, float x, float y, float z)
		{
			BFKochavaSpacialEvent(eventTitle, x, y, z);
		}

		public void IdentityLinkEvent( Dictionary<string, string> identities )
		{
			int dictionaryCount;
			string[] keys;
			string[] values;
			// A Dictionary cannot be marshaled directly, so ToArrays first produces a count and
			// string arrays for the native call.
			identities.ToArrays( out dictionaryCount, out keys, out values );
		    BFKochavaIdentityLinkEvent( dictionaryCount, keys, values );
		}

		#endregion
	}
}
