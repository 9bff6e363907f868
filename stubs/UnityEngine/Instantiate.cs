// Stand-in for the Unity engine API that src/ uses; not Unity's own code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
	/// <summary>
	/// Object.Instantiate. Copies what Unity serializes: public instance fields that are not
	/// [NonSerialized] or readonly, holding primitives, enums, strings, engine structs, engine
	/// objects, [Serializable] classes or structs, and arrays or List&lt;T&gt; of those. Engine
	/// objects inside the cloned tree are replaced by their clones, others are kept; the rest is
	/// deep-copied. Fields of other types keep what the new instance's constructor gave them.
	/// Engine components copy their own state (fields not marked [NonSerialized]).
	/// </summary>
	internal static class Cloner
	{
		const int MaxDepth = 10;
		static readonly object Skip = new object();

		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject sourceRoot = original as GameObject;
			Component sourceComponent = original as Component;
			if ((object)sourceComponent != null)
				sourceRoot = sourceComponent.m_gameObject;
			if ((object)sourceRoot != null)
			{
				GameObject root = CloneTree(sourceRoot, null, map);
				root.name = sourceRoot.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map)
				{
					if (pair.Key is Component from && !(from is Transform))
						CopyFields(from, pair.Value, map);
				}
				if (place)
				{
					root.m_transform.position = position;
					root.m_transform.rotation = rotation;
				}
				root.m_activeSelf = sourceRoot.m_activeSelf;
				Lifetime.ActiveChanged(root, false);
				return map[original];
			}
			Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
			map[original] = copy;
			CopyFields(original, copy, map);
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(source.name);
			// Kept inactive while built, so no Awake runs before every field is copied.
			clone.m_activeSelf = (object)parent == null ? false : source.m_activeSelf;
			clone.layer = source.layer;
			map[source] = clone;
			if (source.m_transform is RectTransform sourceRect)
				((RectTransform)clone.AddComponent(typeof(RectTransform))).CopyRect(sourceRect);
			clone.m_transform.CopyLocal(source.m_transform);
			map[source.m_transform] = clone.m_transform;
			if ((object)parent != null)
				clone.m_transform.AttachLocal(parent);
			foreach (Component component in source.m_components)
			{
				if (component is Transform || component.m_destroyed)
					continue;
				Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
				clone.Attach(copy);
				Lifetime.Register(copy);
				map[component] = copy;
			}
			foreach (Transform child in source.m_transform.m_children)
				CloneTree(child.m_gameObject, clone.m_transform, map);
			return clone;
		}

		static bool IsEngineType(Type type)
		{
			return type.Assembly == typeof(Object).Assembly;
		}

		/// <summary>A [Serializable] type of the game's own (the .NET library's are not serialized by Unity).</summary>
		static bool IsUserSerializable(Type type)
		{
			if ((type.Attributes & TypeAttributes.Serializable) == 0)
				return false;
			string ns = type.Namespace ?? "";
			return ns != "System" && !ns.StartsWith("System.", StringComparison.Ordinal) && !ns.StartsWith("Microsoft.", StringComparison.Ordinal);
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(Component) || t == typeof(MonoBehaviour))
					continue;
				bool engine = IsEngineType(t);
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((field.Attributes & FieldAttributes.NotSerialized) != 0 || field.IsInitOnly)
						continue;
					if (!engine && !field.IsPublic)
						continue;
					object value = CloneValue(field.GetValue(from), map, 0);
					if (value != Skip)
						field.SetValue(to, value);
				}
			}
		}

		static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null)
				return null;
			if (value is Object engineObject)
			{
				Object mapped;
				return map.TryGetValue(engineObject, out mapped) ? mapped : engineObject;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || value is decimal)
				return value;
			if (depth >= MaxDepth)
				return Skip;
			if (type.IsValueType)
			{
				if (IsEngineType(type))
					return value;
				if (!IsUserSerializable(type))
					return Skip;
				// value is a box of its own (read from a field, array or list), so it is filled in place.
				CopySerializableFields(value, value, map, depth);
				return value;
			}
			if (type.IsArray)
			{
				Array source = (Array)value;
				if (source.Rank != 1)
					return Skip;
				Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					object element = CloneValue(source.GetValue(i), map, depth + 1);
					if (element != Skip)
						copy.SetValue(element, i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList source = (IList)value;
				IList copy = (IList)Activator.CreateInstance(type, source.Count);
				Type elementType = type.GetGenericArguments()[0];
				foreach (object item in source)
				{
					object element = CloneValue(item, map, depth + 1);
					copy.Add(element == Skip ? (elementType.IsValueType ? Activator.CreateInstance(elementType) : null) : element);
				}
				return copy;
			}
			if (value is UnityEventBase)
				return Activator.CreateInstance(type, true);
			if (IsUserSerializable(type) && !type.IsAbstract && !typeof(Delegate).IsAssignableFrom(type))
			{
				object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(type, true)
					: RuntimeHelpers.GetUninitializedObject(type);
				CopySerializableFields(value, copy, map, depth);
				return copy;
			}
			return Skip;
		}

		static void CopySerializableFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = from.GetType(); t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if ((field.Attributes & FieldAttributes.NotSerialized) != 0 || field.IsInitOnly)
						continue;
					object value = CloneValue(field.GetValue(from), map, depth + 1);
					if (value != Skip)
						field.SetValue(to, value);
				}
			}
		}
	}
}
