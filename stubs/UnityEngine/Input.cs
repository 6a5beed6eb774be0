// Stand-in for UnityEngine.Input (Unity 4 API), fed by the host: one pointer, seen as the mouse (button 0) and as
// one touch, and keys. Each SetPointer call is one frame of input: Engine.Step applies the next one queued.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4,
	}

	public struct Touch
	{
		internal Vector2 m_Position;
		internal Vector2 m_DeltaPosition;
		internal TouchPhase m_Phase;

		public int fingerId { get { return 0; } }
		public Vector2 position { get { return m_Position; } }
		public Vector2 deltaPosition { get { return m_DeltaPosition; } }
		public float deltaTime { get { return Time.deltaTime; } }
		public int tapCount { get { return 1; } }
		public TouchPhase phase { get { return m_Phase; } }
	}

	public static class Input
	{
		//*************//
		// Variables
		//*************//
		#region Variables
		private static Queue<KeyValuePair<Vector3, bool>> m_Pointer = new Queue<KeyValuePair<Vector3, bool>>();
		private static Vector3 m_Position;
		private static Vector3 m_Delta;
		private static bool m_Pressed;
		private static bool m_Down;
		private static bool m_Up;
		private static HashSet<KeyCode> m_PressedKeys = new HashSet<KeyCode>();
		private static HashSet<KeyCode> m_KeysDown = new HashSet<KeyCode>();
		#endregion

		//*************//
		// Host
		//*************//
		#region Host
		// The pointer at a screen position (pixels, origin bottom left), pressed or not, for the next frame.
		public static void SetPointer(Vector3 screenPosition, bool pressed)
		{
			m_Pointer.Enqueue(new KeyValuePair<Vector3, bool>(screenPosition, pressed));
		}

		// GetKeyDown(key) is true during the next frame.
		public static void PressKey(KeyCode key)
		{
			m_PressedKeys.Add(key);
		}

		internal static void NextFrame()
		{
			m_Down = m_Up = false;
			m_Delta = Vector3.zero;
			if (m_Pointer.Count > 0)
			{
				KeyValuePair<Vector3, bool> next = m_Pointer.Dequeue();
				m_Delta = m_Pressed ? next.Key - m_Position : Vector3.zero;
				m_Position = next.Key;
				m_Down = next.Value && !m_Pressed;
				m_Up = !next.Value && m_Pressed;
				m_Pressed = next.Value;
			}
			m_KeysDown = m_PressedKeys;
			m_PressedKeys = new HashSet<KeyCode>();
		}

		internal static void Reset()
		{
			m_Pointer.Clear();
			m_Position = m_Delta = Vector3.zero;
			m_Pressed = m_Down = m_Up = false;
			m_PressedKeys.Clear();
			m_KeysDown.Clear();
		}
		#endregion

		public static Vector3 mousePosition { get { return m_Position; } }
		public static bool GetMouseButton(int button) { return button == 0 && m_Pressed; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && m_Down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && m_Up; }
		public static bool GetKeyDown(KeyCode key) { return m_KeysDown.Contains(key); }

		// The pointer as a touch while it is pressed, and in the frame it is released.
		public static int touchCount { get { return m_Pressed || m_Up ? 1 : 0; } }

		public static Touch GetTouch(int index)
		{
			Touch touch = new Touch();
			touch.m_Position = m_Position;
			touch.m_DeltaPosition = m_Delta;
			touch.m_Phase = m_Down ? TouchPhase.Began : m_Up ? TouchPhase.Ended : m_Delta != Vector3.zero ? TouchPhase.Moved : TouchPhase.Stationary;
			return touch;
		}
	}
}
