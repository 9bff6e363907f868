/*
 * Extension methods on Unity's Transform for resetting a transform under a new parent, destroying
 * children, searching descendants by name and building slash-separated hierarchy paths. Both path
 * builders use the shared static s_fullPathNames list as scratch space. Each clears it first,
 * fills it from leaf to root, then reverses it into a string.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Text;

namespace Dortatec
{
	/// <summary>
	/// Helper Functions added to Unity's Transform
	/// </summary>
	public static class TransformExtensions
	{
		private static List<string> s_fullPathNames = new List<string>();

		/// <summary>Reset Transform</summary>
		public static void Reset(this Transform trans, Transform newParent)
		{
			// Assigning parent keeps the world position, so the local values are overwritten
			// afterwards to leave the transform at identity relative to newParent.
			trans.parent			= newParent;
			trans.localPosition		= Vector3.zero;
			trans.localRotation		= Quaternion.identity;
			trans.localScale		= Vector3.one;
		}

		/// <summary>Destroy all children of the current transform</summary>
		public static void DestroyAllChildren(this Transform trans)
		{
			// Iterates a snapshot list. Destroy only takes effect at the end of the frame, so
			// DetachChildren below is what empties the hierarchy right away.
			foreach (Transform child in trans.GetChildren())
			{
				UnityEngine.Object.Destroy(child.gameObject);
			}

			trans.DetachChildren();
		}

		/// <summary>Destroy all children of the current transform (immediateley)</summary>
		public static void DestroyAllChildrenImmediate(this Transform trans)
		{
			foreach (Transform child in trans.GetChildren())
			{
				UnityEngine.Object.DestroyImmediate(child.gameObject);
			}
		}

		/// <summary>Find transform by its name</summary>
		public static Transform FindRecursive(this Transform trans, string name)
		{
			if (trans == null)
			{
				return null;
			}

			// Depth-first: each child is compared before its own subtree is searched, and trans
			// itself is never compared.
			foreach (Transform child in trans)
			{
				if (child.name == name)
				{
					return child;
				}

				Transform result = FindRecursive(child, name);
				if (result)
				{
					return result;
				}
			}

			return null;
		}

		/// <summary>Get's all children</summary>
		public static List<Transform> GetChildren(this Transform trans)
		{
			List<Transform> children = new List<Transform>(trans.childCount);

			foreach (Transform child in trans)
			{
				children.Add(child);
			}

			return children;
		}

		/// <summary>Gets the path of the transform in its hierarchy</summary>
		public static string PathInHierarchy(this Transform trans)
		{
			s_fullPathNames.Clear();

			if (trans == null)
			{
				return null;
			}

			// Collects names from leaf to root. The reverse loop then writes each name with a
			// leading slash, so root A with child B gives /A/B.
			for (Transform t = trans; t != null; t = t.parent)
			{
				s_fullPathNames.Add(t.name);
			}

			StringBuilder builder = new StringBuilder();

			for (int i = s_fullPathNames.Count - 1; i >= 0; i--)
			{
				builder.Append('/');
				builder.Append(s_fullPathNames[i]);
			}

			return builder.ToString();
		}

		/// <summary>Gets the path of the transform, relative to a specified parent</summary>
		public static string PathRelativeToParent(this Transform trans, Transform parent)
		{
			if (trans == null)
			{
				return null;
			}

			// IsChildOf also returns true when trans is parent. In that case the loop adds nothing
			// and the result is an empty string.
			if (!trans.IsChildOf(parent))
			{
				throw new Exception(trans.name + " is not a child of " + parent.name);
			}

			s_fullPathNames.Clear();

			for (Transform t = trans; t != parent; t = t.parent)
			{
				s_fullPathNames.Add(t.name);
			}

			StringBuilder builder = new StringBuilder();

			for (int i = s_fullPathNames.Count - 1; i >= 0; i--)
			{
				// The slash goes only between names, so for parent A and the chain A/B/C the
				// result is B/C.
				if (i != s_fullPathNames.Count - 1)
				{
					builder.Append('/');
				}

				builder.Append(s_fullPathNames[i]);
			}

			return builder.ToString();
		}
	}
}
