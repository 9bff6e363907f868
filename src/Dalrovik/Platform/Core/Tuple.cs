using System;

namespace Dalrovik.Platform.Core
{
	/// <summary>
	/// This class allows you to create tuples (sometimes also called n-tuples),
	/// which are predefined generic data structures that can hold the specified
	/// number of elements.
	/// 
	/// The main advantage of tuples is that they allow you to pass around a
	/// single object that contains a number of related values. Moreover, since
	/// a tuple is a reference type, it can also be used in situations that
	/// require a reference (object) type, such as a method parameter of type
	/// System.Object. Like any other class, a tuple can be exposed as a field,
	/// a method return value, or a method parameter.
	/// </summary>
	public static class Tuple
	{
		/// <summary>
		/// The Create overloads infer the type arguments from the items, so Tuple.Create(1, "a")
		/// needs no explicit types.
		/// </summary>
		public static Tuple<T1> Create<T1>(
			T1 item1)
		{
			return new Tuple<T1>(item1);
		}

		public static Tuple<T1, T2> Create<T1, T2>(
			T1 item1,
			T2 item2)
		{
			return new Tuple<T1, T2>(item1, item2);
		}

		public static Tuple<T1, T2, T3> Create<T1, T2, T3>(
			T1 item1,
			T2 item2,
			T3 item3)
		{
			return new Tuple<T1, T2, T3>(item1, item2, item3);
		}
	}

	/// <summary>
	/// Items have public setters, so a tuple is mutable. Equals and GetHashCode are not overridden,
	/// so two tuples with equal items compare by reference.
	/// </summary>
	public class Tuple<T1>
	{
		public Tuple(
			T1 item1)
		{
			Item1 = item1;
		}

		public T1 Item1
		{
			get;
			set;
		}

		public override string ToString()
		{
			// A null item prints as empty text, so a tuple holding null prints "Tuple()".
			return string.Format(
				"Tuple({0})",
				Item1);
		}
	}

	public class Tuple<T1, T2>
	{
		public Tuple(
			T1 item1,
			T2 item2)
		{
			Item1 = item1;
			Item2 = item2;
		}

		public T1 Item1
		{
			get;
			set;
		}

		public T2 Item2
		{
			get;
			set;
		}

		public override string ToString()
		{
			return string.Format(
				"Tuple({0}, {1})",
				Item1,
				Item2);
		}
	}

	public class Tuple<T1, T2, T3>
	{
		public Tuple(
			T1 item1,
			T2 item2,
			T3 item3)
		{
			Item1 = item1;
			Item2 = item2;
			Item3 = item3;
		}

		public T1 Item1
		{
			get;
			set;
		}

		public T2 Item2
		{
			get;
			set;
		}

		public T3 Item3
		{
			get;
			set;
		}

		public override string ToString()
		{
			return string.Format(
				"Tuple({0}, {1}, {2})",
				Item1,
				Item2,
				Item3);
		}
	}
}
