// Stand-in for the Unity engine API that src/ uses; not Unity's own code.
using System;

namespace UnityEngine
{
	/// <summary>Base of the attributes that change how a field is shown in the inspector.</summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute
	{
		/// <summary>For derived attributes.</summary>
		protected PropertyAttribute()
		{
		}
	}

	/// <summary>Limits a number field to a range in the inspector.</summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public sealed class RangeAttribute : PropertyAttribute
	{
		/// <summary>The range [min, max].</summary>
		public RangeAttribute(float min, float max)
		{
		}
	}

	/// <summary>A tooltip for a field in the inspector.</summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public class TooltipAttribute : PropertyAttribute
	{
		/// <summary>The tooltip text.</summary>
		public TooltipAttribute(string tooltip)
		{
		}
	}

	/// <summary>Hides a serialized field from the inspector (it is still serialized).</summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public sealed class HideInInspector : Attribute
	{
	}

	/// <summary>Adds a method to the component's context menu in the editor.</summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		/// <summary>The menu item.</summary>
		public ContextMenu(string itemName)
		{
		}
	}

	/// <summary>Only one such component per GameObject (editor check).</summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
	public sealed class DisallowMultipleComponent : Attribute
	{
	}

	/// <summary>AddComponent first adds a component of this type when the GameObject has none.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type m_type;

		/// <summary>The required component type.</summary>
		public RequireComponent(Type requiredComponent)
		{
			m_type = requiredComponent;
		}
	}

	/// <summary>Runs the script in edit mode too (editor only).</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	/// <summary>Places the script in the editor's Add Component menu.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		/// <summary>The menu path.</summary>
		public AddComponentMenu(string menuName)
		{
		}
	}
}

namespace UnityEngine.Serialization
{
	/// <summary>Keeps the namespace in the assembly: src only imports it and uses none of its names.</summary>
	internal static class NamespaceMarker
	{
	}
}

namespace AOT
{
	/// <summary>Marks a static method that native code calls back (needed by Unity's AOT compiler).</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class MonoPInvokeCallbackAttribute : Attribute
	{
		/// <summary>The delegate type native code calls it as.</summary>
		public MonoPInvokeCallbackAttribute(Type type)
		{
		}
	}
}
