using System.Collections.Generic;
using UnityEngine;

namespace Dalrovik.Guts.Larva
{
	public static class Injector
	{
		/// <summary>
		/// Returns contexts nearest first, including one on start itself. A null start gives an
		/// empty list.
		/// </summary>
		static List<Context> LocateContexts(Transform start)
		{
			List<Context> contexts = new List<Context>();

			// Starting from the target, walk up the parents and locate components of type Context.
			for (Transform walker = start; walker != null; walker = walker.parent)
			{
				Context context = walker.GetComponent<Context>();
				if (context != null)
					contexts.Add(context);
			}

			return contexts;
		}

		public static void Inject(object injectee, Transform start)
		{
			// Locate the contexts in the hierarchy
			List<Context> contexts = LocateContexts(start);

			// Get the properties that can be injected
			CachedClass cclass = Reflector.Instance.GetClass(injectee.GetType());

			// For each property, the nearest context that binds exactly the property's type wins.
			// Properties that no context binds are left as they are.
			foreach (var pinfo in cclass.Properties)
				foreach (var context in contexts)
				{
					object value = context.GetValue(pinfo.PropertyType);
					if (value != null)
					{
						pinfo.SetValue(injectee, value, null);
						break;
					}
				}
		}
	}
}
