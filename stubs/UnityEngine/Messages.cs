// Stand-in for the Unity engine API that src/ uses; not Unity's own code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Finds engine messages by name on a behaviour's runtime type (public, private, virtual and
	/// override ones, declared anywhere below MonoBehaviour) and calls them. Lookups are cached per
	/// type; the per-frame ones are bound once per instance as delegates. An exception thrown by a
	/// message is logged with Debug.LogException and the frame goes on, as in Unity.
	/// </summary>
	internal static class Messages
	{
		internal const int Awake = 0;
		internal const int Start = 1;
		internal const int Update = 2;
		internal const int FixedUpdate = 3;
		internal const int LateUpdate = 4;
		internal const int OnDestroy = 5;
		internal const int OnApplicationFocus = 6;
		internal const int OnApplicationPause = 7;
		internal const int OnApplicationQuit = 8;
		internal const int OnTriggerEnter = 9;
		internal const int OnTriggerStay = 10;

		static readonly string[] s_names =
		{
			"Awake", "Start", "Update", "FixedUpdate", "LateUpdate", "OnDestroy",
			"OnApplicationFocus", "OnApplicationPause", "OnApplicationQuit", "OnTriggerEnter", "OnTriggerStay",
		};

		static readonly Type[][] s_parameters =
		{
			Type.EmptyTypes, Type.EmptyTypes, Type.EmptyTypes, Type.EmptyTypes, Type.EmptyTypes, Type.EmptyTypes,
			new[] { typeof(bool) }, new[] { typeof(bool) }, Type.EmptyTypes, new[] { typeof(Collider) }, new[] { typeof(Collider) },
		};

		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly Dictionary<Type, MethodInfo[]> s_table = new Dictionary<Type, MethodInfo[]>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_byName = new Dictionary<(Type, string, int), MethodInfo>();

		static MethodInfo[] For(Type type)
		{
			MethodInfo[] methods;
			if (s_table.TryGetValue(type, out methods))
				return methods;
			methods = new MethodInfo[s_names.Length];
			for (int i = 0; i < s_names.Length; i++)
			{
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					MethodInfo m = t.GetMethod(s_names[i], Flags, null, s_parameters[i], null);
					if (m != null && !m.IsGenericMethodDefinition)
					{
						methods[i] = m;
						break;
					}
				}
			}
			s_table[type] = methods;
			return methods;
		}

		/// <summary>The instance method of that name and parameter count, most derived first.</summary>
		internal static MethodInfo FindByName(Type type, string name, int parameterCount)
		{
			MethodInfo found;
			var key = (type, name, parameterCount);
			if (s_byName.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameterCount)
					{
						found = m;
						break;
					}
				}
			}
			s_byName[key] = found;
			return found;
		}

		/// <summary>Sends a known message, if the behaviour's type has it.</summary>
		internal static void Send(MonoBehaviour target, int message, object[] args)
		{
			MethodInfo m = For(target.GetType())[message];
			if (m != null)
				Invoke(target, m, args);
		}

		/// <summary>
		/// Calls name(argument) when the type has a one-parameter method taking the argument,
		/// else name() when it has one with no parameters (SendMessage rules).
		/// </summary>
		internal static void SendByName(MonoBehaviour target, string name, object argument)
		{
			MethodInfo m = FindByName(target.GetType(), name, 1);
			if (m != null)
			{
				Type parameterType = m.GetParameters()[0].ParameterType;
				if (argument == null ? !parameterType.IsValueType : parameterType.IsInstanceOfType(argument))
				{
					Invoke(target, m, new[] { argument });
					return;
				}
			}
			m = FindByName(target.GetType(), name, 0);
			if (m != null)
				Invoke(target, m, null);
		}

		internal static void Invoke(MonoBehaviour target, MethodInfo method, object[] args)
		{
			try
			{
				method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		/// <summary>Binds the per-frame messages of a new behaviour as delegates.</summary>
		internal static void Bind(MonoBehaviour target)
		{
			MethodInfo[] methods = For(target.GetType());
			target.m_update = MakeAction(target, methods[Update]);
			target.m_fixedUpdate = MakeAction(target, methods[FixedUpdate]);
			target.m_lateUpdate = MakeAction(target, methods[LateUpdate]);
		}

		static Action MakeAction(MonoBehaviour target, MethodInfo method)
		{
			if (method == null)
				return null;
			if (method.ReturnType == typeof(void))
				return (Action)method.CreateDelegate(typeof(Action), target);
			return () => method.Invoke(target, null);
		}

		/// <summary>Calls a bound message, logging what it throws.</summary>
		internal static void Call(Action action)
		{
			try
			{
				action();
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}
