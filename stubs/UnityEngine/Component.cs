// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (Unity 4 API): a part of a GameObject, with the
// Unity 4 shortcuts (renderer, collider, animation) and the GetComponent family of its GameObject.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

		public Renderer renderer { get { return m_GameObject.GetComponent<Renderer>(); } }
		public Collider collider { get { return m_GameObject.GetComponent<Collider>(); } }
		public Animation animation { get { return m_GameObject.GetComponent<Animation>(); } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

		// Destroy(component): the component alone (a Transform goes only with its GameObject).
		internal override void DestroyNow()
		{
			if (!m_Destroying && !(this is Transform))
			{
				TearDown();
				m_GameObject.m_Components.Remove(this);
				m_Destroyed = true;
			}
		}

		// The calls a component gets when it goes (MonoBehaviour: OnDisable, OnDestroy).
		internal virtual void TearDown() { m_Destroying = true; }
	}

	public class Behaviour : Component
	{
		private bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled != value)
				{
					m_Enabled = value;
					OnEnabledChanged();
				}
			}
		}

		internal virtual void OnEnabledChanged() { }
	}
}
