using System.Collections.Generic;
using UnityEngine;

namespace Dalrovik.Guts.Larva
{
	/// <summary>
	/// A module that binds instances to types.  Multiple contexts can invesigate an Inject'ed type if an object
	/// in the hierarchy contains another context.
	/// </summary>
	public class Context : MonoBehaviour
	{
		private Dictionary<System.Type, object> bindings = new Dictionary<System.Type, object>();

		/// <summary>
		/// Registers under T, not the instance's runtime type. Lookups match types exactly.
		/// </summary>
		public void Bind<T>(object instance)
		{
			Bind(typeof(T), instance);
		}

		public void Bind(System.Type type, object instance)
		{
			// A null type or instance is ignored without an error.
			if (type == null || instance == null)
				return;

			// The object must be assignable to the expected type.
			System.Type expected = type;
			System.Type actual = instance.GetType();

			if (!expected.IsAssignableFrom(actual))
				throw new BindingException(string.Format("Type '{0}' is not assignable from type '{1}'!", expected.FullName, actual.FullName));

			// Binding the same type again replaces the earlier instance.
			bindings[expected] = instance;
		}

		public void Clear()
		{
			bindings.Clear();
		}

		/// <summary>
		/// Returns null when the type is unbound, which makes Injector try the next context.
		/// </summary>
		public object GetValue(System.Type type)
		{
			object obj = null;

			bindings.TryGetValue(type, out obj);

			return obj;
		}
	}
}
