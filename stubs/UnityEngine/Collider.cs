// Stand-in for UnityEngine.Collider, BoxCollider, Collider2D and BoxCollider2D (Unity 4.3 API). No physics: their
// world bounds come from the transform and the box's size and center, so that touches can hit them. A disabled
// collider, or one on an inactive object, has empty bounds and overlaps nothing.
namespace UnityEngine
{
	public class Collider : Component
	{
		private bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		public Bounds bounds
		{
			get { return m_Enabled && gameObject.activeInHierarchy ? LocalBounds() : new Bounds(Vector3.zero, Vector3.zero); }
		}

		internal virtual Bounds LocalBounds() { return new Bounds(transform.position, Vector3.zero); }
	}

	public class BoxCollider : Collider
	{
		private Vector3 m_Size = Vector3.one;
		private Vector3 m_Center = Vector3.zero;

		public Vector3 size { get { return m_Size; } set { m_Size = value; } }
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }

		internal override Bounds LocalBounds() { return transform.WorldBounds(m_Center, m_Size); }
	}

	public class Collider2D : Behaviour
	{
		public Bounds bounds
		{
			get { return enabled && gameObject.activeInHierarchy ? LocalBounds() : new Bounds(Vector3.zero, Vector3.zero); }
		}

		public bool OverlapPoint(Vector2 point)
		{
			return enabled && gameObject.activeInHierarchy && Overlaps(point);
		}

		internal virtual Bounds LocalBounds() { return new Bounds(transform.position, Vector3.zero); }
		internal virtual bool Overlaps(Vector2 point) { return false; }
	}

	public class BoxCollider2D : Collider2D
	{
		private Vector2 m_Size = Vector2.one;

		public Vector2 size { get { return m_Size; } set { m_Size = value; } }

		internal override Bounds LocalBounds() { return transform.WorldBounds(Vector3.zero, new Vector3(m_Size.x, m_Size.y, 0f)); }

		internal override bool Overlaps(Vector2 point)
		{
			Vector3 local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
			return Mathf.Abs(local.x) <= m_Size.x * 0.5f && Mathf.Abs(local.y) <= m_Size.y * 0.5f;
		}
	}
}
