using System;
using UnityEngine;

namespace Dalrovik.Guts
{
	/// <summary>
	/// Marks a string field that holds the name of a class deriving from the given type, for use
	/// by a property drawer.
	/// </summary>
	public class ClassAttribute : PropertyAttribute
	{
		private Type m_baseType;

		public ClassAttribute(Type baseType)
		{
			m_baseType = baseType;
		}

		public Type BaseType
		{
			get { return m_baseType; }
		}
	}
}
