// Stand-in for UnityEngine.GameObject (Unity 4 API): a named object with a Transform and components, active or
// not. A new GameObject is a root of the scene, unless Engine.AssetMode is on (then it is an asset, as a prefab is:
// outside the scene, no lifecycle; Resources.Register makes a registered GameObject one too).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		//*************//
		// Variables
		//*************//
		#region Variables
		internal static List<GameObject> m_Roots = new List<GameObject>();

		private Transform m_Transform;
		internal List<Component> m_Components = new List<Component>();
		private bool m_ActiveSelf = true;
		private int m_Layer;
		internal bool m_Asset;
		internal bool m_Live;
		#endregion

		public GameObject(string name) : this(name, Engine.AssetMode)
		{
			if (!m_Asset)
			{
				m_Roots.Add(this);
				m_Live = true;
			}
		}

		private GameObject(string name, bool asset)
		{
			this.name = name;
			m_Asset = asset;
			m_Transform = new Transform();
			Attach(m_Transform);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_Transform; } }
		public int layer { get { return m_Layer; } set { m_Layer = value; } }

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		//*************//
		// Activity
		//*************//
		#region Activity
		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get { return m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf != value)
			{
				m_ActiveSelf = value;
				RefreshLive();
			}
		}

		internal bool IsAsset { get { return m_Transform.root.gameObject.m_Asset; } }

		// Live objects get the lifecycle calls: active in the scene, not destroyed. Called after every change that
		// may make this object or its children (not) live: Awake/OnEnable or OnDisable (and coroutines stop) follow.
		internal void RefreshLive()
		{
			bool live = !m_Destroyed && !m_Destroying && activeInHierarchy && !IsAsset;
			if (live != m_Live)
			{
				m_Live = live;
				foreach (Component component in m_Components.ToArray())
				{
					if (m_Live != live)
					{
						break;
					}
					MonoBehaviour behaviour = component as MonoBehaviour;
					if (behaviour != null && !behaviour.m_Destroying)
					{
						if (live)
						{
							behaviour.Activate();
						}
						else
						{
							behaviour.Deactivate();
						}
					}
				}
			}
			foreach (Transform child in m_Transform.m_Children.ToArray())
			{
				child.gameObject.RefreshLive();
			}
		}
		#endregion

		//*************//
		// Components
		//*************//
		#region Components
		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(require.m_Type) == null)
				{
					AddComponent(require.m_Type);
				}
			}
			Component component = (Component)Activator.CreateInstance(componentType, true);
			FillSerializedFields(component, 0);
			Attach(component);
			if (m_Live && component is MonoBehaviour)
			{
				((MonoBehaviour)component).Activate();
			}
			return component;
		}

		private void Attach(Component component)
		{
			component.m_GameObject = this;
			m_Components.Add(component);
			if (component is MonoBehaviour)
			{
				Engine.m_Behaviours.Add((MonoBehaviour)component);
			}
		}

		public T GetComponent<T>()
		{
			foreach (Component component in m_Components)
			{
				if (component is T)
				{
					return (T)(object)component;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component component in m_Components)
			{
				if (type.IsInstanceOfType(component))
				{
					return component;
				}
			}
			return null;
		}

		// Depth first, this object first; inactive objects only when asked.
		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>(false);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}

		private void CollectInChildren<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return;
			}
			foreach (Component component in m_Components)
			{
				if (component is T)
				{
					list.Add((T)(object)component);
				}
			}
			foreach (Transform child in m_Transform.m_Children)
			{
				child.gameObject.CollectInChildren(list, includeInactive);
			}
		}

		// Object.FindObjectsOfType: this active object and its components, then its active children's.
		internal void CollectObjects(Type type, List<Object> found)
		{
			if (!m_ActiveSelf)
			{
				return;
			}
			if (type.IsInstanceOfType(this))
			{
				found.Add(this);
			}
			foreach (Component component in m_Components)
			{
				if (type.IsInstanceOfType(component))
				{
					found.Add(component);
				}
			}
			foreach (Transform child in m_Transform.m_Children)
			{
				child.gameObject.CollectObjects(type, found);
			}
		}
		#endregion

		//*************//
		// Messages
		//*************//
		#region Messages
		// Calls the method of that name (private too) on every MonoBehaviour of this object, as Unity does; not on an
		// inactive object.
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (Component component in m_Components.ToArray())
				{
					if (component is MonoBehaviour && !component.m_Destroyed)
					{
						received |= Engine.Send(component, methodName, value);
					}
				}
			}
			if (!received)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
			}
		}

		// The active object of that name (or path "a/b"), searching the scene.
		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject root in m_Roots.ToArray())
			{
				GameObject found = root.FindInTree(path);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		private GameObject FindInTree(string[] path)
		{
			if (!activeSelf)
			{
				return null;
			}
			if (this.name == path[0])
			{
				Transform found = path.Length == 1 ? m_Transform : m_Transform.Find(string.Join("/", path, 1, path.Length - 1));
				if (found != null && found.gameObject.activeInHierarchy)
				{
					return found.gameObject;
				}
			}
			foreach (Transform child in m_Transform.m_Children)
			{
				GameObject found = child.gameObject.FindInTree(path);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}
		#endregion

		//*************//
		// Instantiate and destroy
		//*************//
		#region Instantiate and destroy
		// Builds the copy of a hierarchy (not live yet); components get their fields later (Object.Instantiate).
		internal static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
		{
			GameObject clone = new GameObject(source.name, true);
			clone.m_ActiveSelf = source.m_ActiveSelf;
			clone.m_Layer = source.m_Layer;
			map[source] = clone;
			map[source.m_Transform] = clone.m_Transform;
			clone.m_Transform.m_LocalPosition = source.m_Transform.m_LocalPosition;
			clone.m_Transform.m_LocalRotation = source.m_Transform.m_LocalRotation;
			clone.m_Transform.m_LocalScale = source.m_Transform.m_LocalScale;
			if (parent != null)
			{
				clone.m_Asset = false;
				clone.m_Transform.m_Parent = parent;
				parent.m_Children.Add(clone.m_Transform);
			}
			foreach (Component component in source.m_Components)
			{
				if (!(component is Transform))
				{
					Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
					clone.Attach(copy);
					map[component] = copy;
					sources.Add(component);
				}
			}
			foreach (Transform child in source.m_Transform.m_Children)
			{
				CloneTree(child.gameObject, clone.m_Transform, map, sources);
			}
			return clone;
		}

		// The clone is complete: it joins the scene (or the assets, in asset mode) and its active objects awake.
		internal void FinishClone()
		{
			m_Asset = Engine.AssetMode;
			if (!m_Asset)
			{
				m_Roots.Add(this);
			}
			RefreshLive();
		}

		// Takes a scene root out of the scene, as a prefab asset.
		internal void MakeAsset()
		{
			m_Asset = true;
			m_Roots.Remove(this);
			RefreshLive();
		}

		internal override void DestroyNow()
		{
			if (m_Destroying)
			{
				return;
			}
			List<Object> destroyed = new List<Object>();
			TearDown(destroyed);
			if (m_Transform.m_Parent != null)
			{
				m_Transform.m_Parent.m_Children.Remove(m_Transform);
			}
			m_Roots.Remove(this);
			foreach (Object obj in destroyed)
			{
				obj.m_Destroyed = true;
			}
		}

		// OnDisable/OnDestroy of this object's components, then of its children's.
		private void TearDown(List<Object> destroyed)
		{
			m_Destroying = true;
			m_Live = false;
			destroyed.Add(this);
			foreach (Component component in m_Components.ToArray())
			{
				if (!component.m_Destroying)
				{
					component.TearDown();
					destroyed.Add(component);
				}
			}
			foreach (Transform child in m_Transform.m_Children.ToArray())
			{
				if (!child.gameObject.m_Destroying)
				{
					child.gameObject.TearDown(destroyed);
				}
			}
		}
		#endregion
	}
}
