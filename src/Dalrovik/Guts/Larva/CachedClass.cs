using System;
using System.Collections.Generic;
using System.Reflection;

namespace Dalrovik.Guts.Larva
{
	/// <summary>
	/// Reflection data of one type, as Reflector caches it.
	/// </summary>
	public class CachedClass
	{
		private List<PropertyInfo> properties = new List<PropertyInfo>();

		/// <summary>
		/// The type's public instance properties marked [Inject] (inherited ones included) that
		/// have a setter.
		/// </summary>
		public List<PropertyInfo> Properties
		{
			get { return properties; }
		}

		public CachedClass(Type type)
		{
			foreach (var pinfo in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
			{
				if (pinfo.CanWrite && Attribute.IsDefined(pinfo, typeof(InjectAttribute), true))
					properties.Add(pinfo);
			}
		}
	}
}
