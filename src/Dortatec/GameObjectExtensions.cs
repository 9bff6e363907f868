using UnityEngine;
using Dortatec;

namespace Dortatec
{
	public static class GameObjectExtensions
	{
		/// <summary>
		/// Passes the GameObject to the visitor's Visit.
		/// </summary>
		public static void Accept(this GameObject go, IGameObjectVisitor visitor)
		{
			visitor.Visit(go);
		}


		/// <summary>
		/// Returns the first existing component of type T, adding one only when none is found, so
		/// repeated calls never stack duplicates.
		/// </summary>
		public static T GetOrAddComponent<T>(this GameObject go) where T : Component
		{
			T component = go.GetComponent<T>();
			
	
			if(component == null)
			{
				component = go.AddComponent<T>();    
			}
	        return component;
		}
	}
}
