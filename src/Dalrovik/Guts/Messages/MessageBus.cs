/*
 * Reflection-based publish/subscribe. Add registers an object, and its class is scanned once for
 * public methods marked with MessageAttribute that take a single Message subclass. SendMessage
 * looks up handlers by the message's exact runtime type, gathers every tracked object and handler
 * pair into a pooled list, sorts that list by priority and invokes each pair. The pool is used
 * like a stack, so a handler may send another message during a dispatch, and Clear waits until the
 * outermost dispatch ends.
 */
using System.Collections.Generic;
using System.Reflection;
using System;
using UnityEngine;
using Dalrovik.Guts.Larva;

namespace Dalrovik.Guts.Messages
{
	/// <summary>
	/// A simple message bus - supports adding listeners and sending messages!
	/// </summary>
	public class MessageBus
	{
		private class Method
		{
			public MethodInfo method;
			public MessageAttribute attribute;

			public Method(MethodInfo method, MessageAttribute attribute)
			{
				this.method = method;
				this.attribute = attribute;
			}
		}

		/// <summary>
		/// Per-type cache holding handlers grouped by message type plus the set of registered
		/// instances of exactly this type; an instance of a subclass gets its own Class entry.
		/// </summary>
		private class Class
		{
			public Type type;
			public Dictionary<Type, List<Method>> methods = new Dictionary<Type, List<Method>>();
			public HashSet<object> tracked = new HashSet<object>();

			public Class(Type type)
			{
				this.type = type;

				foreach (var method in type.GetMethods())
				{
					var attributes = method.GetCustomAttributes(typeof(MessageAttribute), true) as MessageAttribute[];
					if (attributes.Length == 0)
						continue;

					var parameters = method.GetParameters();
					if (parameters.Length != 1)
						continue;

					Type parameterType = parameters[0].ParameterType;
					// IsSubclassOf excludes Message itself, so a handler that takes the base
					// Message type is ignored.
					if (!parameterType.IsSubclassOf(typeof(Message)))
						continue;

					List<Method> list = null;
					if (!methods.TryGetValue(parameterType, out list))
					{
						list = new List<Method>();
						methods[parameterType] = list;
					}

					list.Add(new Method(method, attributes[0]));
				}
			}
		}

		private Dictionary<Type, Class> classes = new Dictionary<Type, Class>();
		private Dictionary<Type, List<Class>> messages = new Dictionary<Type, List<Class>>();
		private List<Dispatchee> dispatchees = new List<Dispatchee>();
		private DispatcheeComparer dispatcheeComparer = new DispatcheeComparer();
		/// <summary>
		/// Count of pool slots held by dispatches still running; a nested SendMessage writes its
		/// pairs after them.
		/// </summary>
		private int ndispatchees;
		private bool pendingClear;

		public void Clear()
		{
			// Cannot clear while dispatching!
			if (ndispatchees > 0)
			{
				pendingClear = true;
				return;
			}

			classes.Clear();
			messages.Clear();
			dispatchees.Clear();
			pendingClear = false;
		}

		private void EnsureMessage(Type mtype)
		{
			if (messages.ContainsKey(mtype))
				return;

			messages[mtype] = new List<Class>();
		}

		private void EnsureClass(Type ctype)
		{
			if (classes.ContainsKey(ctype))
				return;

			Class c = new Class(ctype);
			classes[ctype] = c;

			// Update associations with messages
			foreach (Type mtype in c.methods.Keys)
			{
				EnsureMessage(mtype);
				messages[mtype].Add(c);
			}
		}

		public void Add(object value)
		{
			if (value == null)
				return;

			Type ctype = value.GetType();
			EnsureClass(ctype);
			classes[ctype].tracked.Add(value);
		}

		public void Remove(object value)
		{
			if (value == null)
				return;

			Type ctype = value.GetType();
			EnsureClass(ctype);
			classes[ctype].tracked.Remove(value);
		}

		public void SendMessage(Message message)
		{
			if (message == null)
				return;

			// Matching uses the exact type, so a handler for a base message class is not called
			// for a derived message.
			Type mtype = message.GetType();
			EnsureMessage(mtype);
			int start = ndispatchees;
			int count = 0;

			// Construct a list of dispatchees
			foreach (var c in messages[mtype])
				foreach (var o in c.tracked)
					foreach (var m in c.methods[mtype])
					{
						// Expand pool size if necessary
						if (start + count >= dispatchees.Count)
							dispatchees.Add(new Dispatchee());

						// Set the dispatchee
						Dispatchee dispatchee = dispatchees[start + count];
						dispatchee.tracked = o;
						dispatchee.method = m;
						count++;
					}

			// Sort the dispatchees according to message priority
			dispatchees.Sort(start, count, dispatcheeComparer);
			ndispatchees += count; // Count this dispatch session

			// Dispatch messages now
			object[] parameters = new object[] { message };
			try
			{
				for (int i = start; i < start+count; i++)
				{
					Dispatchee dispatchee = dispatchees[i];

					if (dispatchee.tracked == null)
						continue;

					// Unity's overloaded == reports destroyed objects as null, so handlers on
					// destroyed components are skipped even while they are still tracked.
					if ((dispatchee.tracked is UnityEngine.Object) &&
					     (UnityEngine.Object)dispatchee.tracked == null)
						continue;

					dispatchee.method.method.Invoke(dispatchee.tracked, parameters);
				}
			}
			finally
			{
				// Release the dispatchees used by this dispatch session
				ndispatchees -= count;
				// Clear checks the count again, so a pending clear only runs after the outermost
				// dispatch has released its slots.
				if (pendingClear)
					Clear();
			}
		}

		private class Dispatchee
		{
			public object tracked;
			public Method method;
		}

		private class DispatcheeComparer : IComparer<Dispatchee>
		{
			public int Compare(Dispatchee a, Dispatchee b)
			{
				// Ascending order, so lower priority values run first. List.Sort is not stable, so
				// handlers with equal priority have no fixed order.
				return a.method.attribute.priority.CompareTo(b.method.attribute.priority);
			}
		}
	}
}
