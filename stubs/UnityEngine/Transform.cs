// Stand-in for UnityEngine.Transform (Unity 4 API): position, rotation and scale, local to the parent, and the
// hierarchy (setting parent keeps the world position, rotation and scale, as Unity 4 does; enumerating a transform
// gives its children).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		//*************//
		// Variables
		//*************//
		#region Variables
		[NonSerialized] internal Transform m_Parent;
		[NonSerialized] internal List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition = Vector3.zero;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;
		#endregion

		internal Transform() { }

		//*************//
		// Hierarchy
		//*************//
		#region Hierarchy
		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				if (value == m_Parent)
				{
					return;
				}
				Vector3 position = this.position, scale = lossyScale;
				Quaternion rotation = this.rotation;
				bool asset = gameObject.IsAsset;
				if (m_Parent != null)
				{
					m_Parent.m_Children.Remove(this);
				}
				else
				{
					GameObject.m_Roots.Remove(gameObject);
				}
				m_Parent = value;
				if (value != null)
				{
					value.m_Children.Add(this);
				}
				else
				{
					gameObject.m_Asset = asset;
					if (!asset)
					{
						GameObject.m_Roots.Add(gameObject);
					}
				}
				this.position = position;
				this.rotation = rotation;
				Vector3 parentScale = value != null ? value.lossyScale : Vector3.one;
				m_LocalScale = new Vector3(Divide(scale.x, parentScale.x), Divide(scale.y, parentScale.y), Divide(scale.z, parentScale.z));
				gameObject.RefreshLive();
			}
		}

		public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t.m_Parent)
			{
				if (t == parent)
				{
					return true;
				}
			}
			return false;
		}

		// The child of that name, or the descendant at a path "a/b/c".
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.m_Children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}
		#endregion

		//*************//
		// Local and world values
		//*************//
		#region Local and world values
		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = m_Parent == null ? Vector3.one : m_Parent.lossyScale;
				return new Vector3(s.x * m_LocalScale.x, s.y * m_LocalScale.y, s.z * m_LocalScale.z);
			}
		}

		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set
			{
				// The rotation that takes the world's up to the value (Quaternion.FromToRotation(Vector3.up, value)).
				Vector3 v = value.normalized;
				rotation = v.y < -0.99999f ? new Quaternion(0f, 0f, 1f, 0f) : Normalized(new Quaternion(v.z, 0f, -v.x, 1f + v.y));
			}
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 local = m_LocalPosition + m_LocalRotation * new Vector3(point.x * m_LocalScale.x, point.y * m_LocalScale.y, point.z * m_LocalScale.z);
			return m_Parent == null ? local : m_Parent.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = Quaternion.Inverse(m_LocalRotation) * ((m_Parent == null ? point : m_Parent.InverseTransformPoint(point)) - m_LocalPosition);
			return new Vector3(Divide(p.x, m_LocalScale.x), Divide(p.y, m_LocalScale.y), Divide(p.z, m_LocalScale.z));
		}

		// The world box around a local box (the bounds of renderers and colliders).
		internal Bounds WorldBounds(Vector3 center, Vector3 size)
		{
			Bounds bounds = new Bounds(TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
				bounds.Encapsulate(TransformPoint(center + new Vector3(corner.x * size.x, corner.y * size.y, corner.z * size.z)));
			}
			return bounds;
		}

		private static float Divide(float value, float scale) { return scale == 0f ? 0f : value / scale; }

		private static Quaternion Normalized(Quaternion q)
		{
			float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}
		#endregion
	}
}
