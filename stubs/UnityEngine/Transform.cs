// Stand-in for the Unity engine API that src/ uses; not Unity's own code.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Position, rotation and scale of a GameObject, and its place in the tree. Local values are
	/// stored; world values are computed through the parents (translation * rotation * scale).
	/// Enumerating a Transform gives its children.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		Vector3 m_localPosition = Vector3.zero;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;

		internal Transform()
		{
		}

		/// <summary>Position relative to the parent.</summary>
		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		/// <summary>Rotation relative to the parent.</summary>
		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = value.Normalized(); }
		}

		/// <summary>Local rotation as Euler angles in degrees (z, then x, then y).</summary>
		public Vector3 localEulerAngles
		{
			get { return m_localRotation.ToEuler(); }
			set { m_localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		/// <summary>Scale relative to the parent.</summary>
		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		/// <summary>World position.</summary>
		public Vector3 position
		{
			get
			{
				if ((object)m_parent == null)
					return m_localPosition;
				return m_parent.LocalToWorld.MultiplyPoint3x4(m_localPosition);
			}
			set
			{
				if ((object)m_parent == null)
					m_localPosition = value;
				else
					m_localPosition = m_parent.InverseTransformPoint(value);
			}
		}

		/// <summary>World rotation.</summary>
		public Quaternion rotation
		{
			get
			{
				if ((object)m_parent == null)
					return m_localRotation;
				return Quaternion.Multiply(m_parent.rotation, m_localRotation).Normalized();
			}
			set
			{
				if ((object)m_parent == null)
					m_localRotation = value.Normalized();
				else
					m_localRotation = Quaternion.Multiply(Quaternion.Inverse(m_parent.rotation), value).Normalized();
			}
		}

		/// <summary>
		/// World scale: the product of the local scales up the tree (exact while no rotated parent
		/// scales unevenly, as Unity's own value is an approximation there).
		/// </summary>
		public Vector3 lossyScale
		{
			get
			{
				if ((object)m_parent == null)
					return m_localScale;
				return Vector3.Scale(m_parent.lossyScale, m_localScale);
			}
		}

		/// <summary>Matrix from world space to this transform's local space.</summary>
		public Matrix4x4 worldToLocalMatrix
		{
			get { return LocalToWorld.InverseAffine(); }
		}

		internal Matrix4x4 LocalToWorld
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(m_localPosition, m_localRotation, m_localScale);
				if ((object)m_parent == null)
					return local;
				return Matrix4x4.Multiply(m_parent.LocalToWorld, local);
			}
		}

		/// <summary>The top of this transform's tree.</summary>
		internal Transform Root
		{
			get
			{
				Transform t = this;
				while ((object)t.m_parent != null)
					t = t.m_parent;
				return t;
			}
		}

		/// <summary>The parent; setting it keeps the world position, rotation and scale.</summary>
		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value); }
		}

		/// <summary>Same as setting parent: the world position, rotation and scale are kept.</summary>
		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		/// <summary>
		/// Puts this transform under parent (null: a root). With worldPositionStays the world
		/// position, rotation and scale are kept; without, the local values are.
		/// </summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if ((object)parent != null && parent.m_destroyed)
				parent = null;
			if (ReferenceEquals(parent, m_parent))
				return;
			// Refused without a message, as the engine does.
			if ((object)parent != null && parent.IsChildOf(this))
				return;
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			bool wasActive = m_gameObject.activeInHierarchy;

			if ((object)m_parent != null)
				m_parent.m_children.Remove(this);
			m_parent = parent;
			if ((object)parent != null)
				parent.m_children.Add(this);

			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = (object)parent == null ? Vector3.one : parent.lossyScale;
				m_localScale = new Vector3(
					parentScale.x == 0f ? 0f : worldScale.x / parentScale.x,
					parentScale.y == 0f ? 0f : worldScale.y / parentScale.y,
					parentScale.z == 0f ? 0f : worldScale.z / parentScale.z);
			}

			Lifetime.ActiveChanged(m_gameObject, wasActive);
		}

		/// <summary>Number of children.</summary>
		public int childCount
		{
			get { return m_children.Count; }
		}

		/// <summary>The child at index (in the order they were parented).</summary>
		public Transform GetChild(int index)
		{
			return m_children[index];
		}

		/// <summary>Enumerates the children (over a copy, so the tree may change meanwhile).</summary>
		public IEnumerator GetEnumerator()
		{
			return m_children.ToArray().GetEnumerator();
		}

		/// <summary>Unparents every child, keeping their world positions.</summary>
		public void DetachChildren()
		{
			foreach (Transform child in m_children.ToArray())
				child.SetParent(null);
		}

		/// <summary>True when parent is this transform or one of its ancestors.</summary>
		public bool IsChildOf(Transform parent)
		{
			if ((object)parent == null)
				return false;
			for (Transform t = this; (object)t != null; t = t.m_parent)
			{
				if (ReferenceEquals(t, parent))
					return true;
			}
			return false;
		}

		/// <summary>A world-space point in this transform's local space.</summary>
		public Vector3 InverseTransformPoint(Vector3 position)
		{
			return worldToLocalMatrix.MultiplyPoint3x4(position);
		}

		/// <summary>Takes over another transform's local values, parent and children (used when a RectTransform replaces it).</summary>
		internal void CopyFrom(Transform other)
		{
			CopyLocal(other);
			m_parent = other.m_parent;
			if ((object)m_parent != null)
				m_parent.m_children[m_parent.m_children.IndexOf(other)] = this;
			foreach (Transform child in other.m_children)
			{
				child.m_parent = this;
				m_children.Add(child);
			}
			other.m_children.Clear();
			other.m_parent = null;
		}

		/// <summary>Copies the local values only (Instantiate).</summary>
		internal void CopyLocal(Transform other)
		{
			m_localPosition = other.m_localPosition;
			m_localRotation = other.m_localRotation;
			m_localScale = other.m_localScale;
		}

		/// <summary>Puts this transform under parent without changing its local values (Instantiate).</summary>
		internal void AttachLocal(Transform parent)
		{
			m_parent = parent;
			parent.m_children.Add(this);
		}
	}

	/// <summary>
	/// The Transform of a UI object. Anchors and pivot are at the centre (0.5, 0.5), so anchoredPosition
	/// is the x and y of localPosition; sizeDelta is stored, and rect is centred on the pivot with that size.
	/// </summary>
	public sealed class RectTransform : Transform
	{
		Vector2 m_sizeDelta = new Vector2(100f, 100f);

		internal RectTransform()
		{
		}

		/// <summary>Position of the pivot relative to the anchors.</summary>
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		/// <summary>Size of the rectangle.</summary>
		public Vector2 sizeDelta
		{
			get { return m_sizeDelta; }
			set { m_sizeDelta = value; }
		}

		/// <summary>The rectangle in local space.</summary>
		public Rect rect
		{
			get { return new Rect(-m_sizeDelta.x * 0.5f, -m_sizeDelta.y * 0.5f, m_sizeDelta.x, m_sizeDelta.y); }
		}

		internal void CopyRect(RectTransform other)
		{
			m_sizeDelta = other.m_sizeDelta;
		}
	}
}
