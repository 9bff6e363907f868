// Stand-in for the Thrift runtime that src/ uses; not Thrift's own code.
using System.Collections;

namespace Thrift.Collections
{
	/// <summary>
	/// Element-wise equality and hashing for the list fields of the generated structs.
	/// </summary>
	public static class TCollections
	{
		/// <summary>
		/// True when both are null, or both hold equal elements in the same order.
		/// </summary>
		public static bool Equals(IEnumerable first, IEnumerable second)
		{
			if (first == null && second == null)
			{
				return true;
			}
			if (first == null || second == null)
			{
				return false;
			}
			IEnumerator a = first.GetEnumerator();
			IEnumerator b = second.GetEnumerator();
			while (true)
			{
				bool hasA = a.MoveNext();
				bool hasB = b.MoveNext();
				if (hasA != hasB)
				{
					return false;
				}
				if (!hasA)
				{
					return true;
				}
				if (!object.Equals(a.Current, b.Current))
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Combines the elements' hash codes, so lists that are Equals hash alike; null gives 0.
		/// </summary>
		public static int GetHashCode(IEnumerable enumerable)
		{
			if (enumerable == null)
			{
				return 0;
			}
			int hashcode = 0;
			unchecked
			{
				foreach (object item in enumerable)
				{
					hashcode = (hashcode * 397) ^ (item == null ? 0 : item.GetHashCode());
				}
			}
			return hashcode;
		}
	}
}
