// Stand-in for UnityEngine.Object (Unity 4 API): the base of every engine object. A destroyed object compares
// equal to null and is false as a bool; Destroy takes effect at the end of the frame (Engine.Step), DestroyImmediate
// at once. Instantiate is in Object.Instantiate.cs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Object
	{
		//*************//
		// Variables
		//*************//
		#region Variables
		private static int m_LastInstanceID = 0;

		[NonSerialized] private int m_InstanceID;
		[NonSerialized] private string m_Name = string.Empty;
		[NonSerialized] internal bool m_Destroyed;
		[NonSerialized] internal bool m_Destroying;
		#endregion

		public Object() { m_InstanceID = ++m_LastInstanceID; }

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		//*************//
		// Null semantics
		//*************//
		#region Null semantics
		private static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			return aNull || bNull ? aNull && bNull : (object)a == (object)b;
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

		public override int GetHashCode() { return m_InstanceID; }
		#endregion

		// The active objects of the scene (GameObjects, or components on active GameObjects) of that type; no assets.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject root in GameObject.m_Roots.ToArray())
			{
				root.CollectObjects(type, found);
			}
			return found.ToArray();
		}

		//*************//
		// Destroy
		//*************//
		#region Destroy
		// At the end of the frame (Engine.Step), as Unity does.
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj))
			{
				Engine.ScheduleDestroy(obj);
			}
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj))
			{
				obj.DestroyNow();
			}
		}

		// Overridden by GameObject and Component to take themselves out of the scene.
		internal virtual void DestroyNow() { m_Destroyed = true; }
		#endregion
	}
}
