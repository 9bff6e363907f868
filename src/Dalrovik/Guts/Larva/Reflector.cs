using System;
using System.Collections.Generic;

namespace Dalrovik.Guts.Larva
{
	/// <summary>
	/// Caches, per type, what Injector needs to know about it.
	/// </summary>
	public class Reflector
	{
		private static readonly Reflector instance = new Reflector();

		public static Reflector Instance
		{
			get { return instance; }
		}

		private Dictionary<Type, CachedClass> classes = new Dictionary<Type, CachedClass>();

		/// <summary>
		/// The type's reflection data, built on the first request and reused after.
		/// </summary>
		public CachedClass GetClass(Type type)
		{
			CachedClass cclass = null;
			if (!classes.TryGetValue(type, out cclass))
			{
				cclass = new CachedClass(type);
				classes[type] = cclass;
			}

			return cclass;
		}
	}
}
