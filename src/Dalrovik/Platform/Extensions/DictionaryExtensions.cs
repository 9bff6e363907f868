using System;
using System.Collections.Generic;

namespace Dalrovik.Platform.Extensions
{
	public static class DictionaryExtensions
	{
		/// <summary>
		/// This function converts a dictionary into 3 arrays, in order to make it easier
		/// to be converted and sent accross the tcpc implementation
		/// </summary>
		/// <param name="dict">The dictionary instance to split</param>
		/// <param name="count">The number of keys and values in the dictionary</param>
		/// <param name="keys">The array of keys in the dictionary</param>
		/// <param name="values">The array of values in the dictionary</param>
		public static void ToArrays<K,V>( this Dictionary<K,V> dict, out int count, out K[] keys, out V[] values )
		{
			// Keys and Values are copied in the same enumeration order, so keys[i] pairs with
			// values[i]. An empty dictionary gives count 0 and two empty arrays.
			count = dict.Count;
			keys = new K[dict.Count];
			dict.Keys.CopyTo(keys, 0);
			values = new V[dict.Count];
			dict.Values.CopyTo(values, 0);
		}
	}
}
