using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Dalrovik.Platform.Core
{
	/// <summary>
	/// Each Query returns true only when the native call returns nonzero, meaning the key is bound.
	/// The value is delivered through the out parameter.
	/// </summary>
	public class InformationService : IInformationService
	{
		private const string m_LibraryName = "game";
		
		[DllImport( m_LibraryName, EntryPoint="BFInformationQueryInt" )]
		private static extern Int32 BFInformationQueryInt( String key, out Int32 data );

		/// <summary>
		/// With CharSet.Ansi, the key and the buffer marshal as narrow characters. bufferSize tells
		/// native how many characters the StringBuilder can take.
		/// </summary>
		[DllImport( m_LibraryName, EntryPoint="BFInformationQueryString", CharSet = CharSet.Ansi )]
		private static extern Int32 BFInformationQueryString( String key, StringBuilder outString, Int32 bufferSize );

		[DllImport( m_LibraryName, EntryPoint="BFInformationQueryBool" )]
		private static extern Int32 BFInformationQueryBool( String key, out Int32 data );

		[DllImport( m_LibraryName, EntryPoint="BFInformationQueryFloat" )]
		private static extern Int32 BFInformationQueryFloat( String key, out Single data );
		
		[DllImport( m_LibraryName, EntryPoint="BFInformationQueryDouble" )]
		private static extern Int32 BFInformationQueryDouble( String key, out Double data );

		public InformationService()
		{}
		
		/// <summary>
		/// Queries for specified Int32 value binding to the key with the informational subsystem.
		/// </summary>
		/// <returns>
		/// boolean value indicating whether or not the respective key is bound.
		/// </returns>
		/// <param name='key'>
		/// Key to query for.
		/// </param>
		/// <param name='rval'>
		/// Value bound to the key.
		/// </param>
		public bool Query( String key, out Int32 rval )
		{
			rval = 0;
			return InformationService.BFInformationQueryInt( key, out rval ) != 0;
		}

		/// <summary>
		/// Queries for specified String value binding to the key with the informational subsystem.
		/// </summary>
		/// <returns>
		/// boolean value indicating whether or not the respective key is bound.
		/// </returns>
		/// <param name='key'>
		/// Key to query for.
		/// </param>
		/// <param name='rval'>
		/// Value bound to the key.
		/// </param>
		public bool Query( String key, out String rval )
		{
			// On an unbound key the result is null, not an empty string.
			rval = null;

			// The capacity is sent as bufferSize, so this 256 is the limit native is told about.
			// Changing it changes what native may write.
			StringBuilder sb = new StringBuilder( 256 );
			if( InformationService.BFInformationQueryString( key, sb, sb.Capacity ) != 0 )
			{
				rval = sb.ToString();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Queries for specified Bool value binding to the key with the informational subsystem.
		/// </summary>
		/// <returns>
		/// boolean value indicating whether or not the respective key is bound.
		/// </returns>
		/// <param name='key'>
		/// Key to query for.
		/// </param>
		/// <param name='rval'>
		/// Value bound to the key.
		/// </param>
		public bool Query( String key, out Boolean rval )
		{
			// Whenever the key is unbound, rval stays false.
			rval = false;

			Int32 tmp = 0;
			// The bool arrives as an Int32. Any nonzero value becomes true, and the call's result
			// alone decides whether the key is bound.
			if( InformationService.BFInformationQueryBool( key, out tmp ) != 0 )
			{
				// must convert back to bool value here.
				if( tmp != 0 )
				{
					rval = true;
				}
				else
				{
					rval = false;
				}
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Queries for specified Single value binding to the key with the informational subsystem.
		/// </summary>
		/// <returns>
		/// boolean value indicating whether or not the respective key is bound.
		/// </returns>
		/// <param name='key'>
		/// Key to query for.
		/// </param>
		/// <param name='rval'>
		/// Value bound to the key.
		/// </param>
		public bool Query( String key, out Single rval )
		{
			// A bound key sets rval from native. The return value, not rval, tells bound from
			// unbound.
			rval = 0.0f;

			return InformationService.BFInformationQueryFloat( key, out rval ) != 0;
		}

		/// <summary>
		/// Queries for specified Double value binding to the key with the informational subsystem.
		/// </summary>
		/// <returns>
		/// boolean value indicating whether or not the respective key is bound.
		/// </returns>
		/// <param name='key'>
		/// Key to query for.
		/// </param>
		/// <param name='rval'>
		/// Value bound to the key.
		/// </param>
		public bool Query( String key, out Double rval )
		{
			rval = 0.0;
			
			return InformationService.BFInformationQueryDouble( key, out rval ) != 0;
		}
	}
}
