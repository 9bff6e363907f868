/*
 * Returns the short name of a type found by name, or empty.
 */
using System;

namespace Dalrovik.Guts
{
	public static class Utility
	{
		public static string UnqualifyType(string name)
		{
			var t = Type.GetType(name);
			return t == null ? string.Empty : t.Name;
		}
	}
}
