// Stand-in for UnityEngine.Input (Unity 4 API), fed by the host: one pointer, seen as the mouse (button 0), and
// keys. Each SetPointer call is one frame of input: Engine.Step applies the next one queued.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
	}

	public static class Input
	{
		//*************//
		// Variables
		//*************//
		#region Variables
		private static Queue<KeyValuePair<Vector3, bool>> m_Pointer = new Queue<KeyValuePair<Vector3, bool>>();
		private static Vector3 m_Position;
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
			if (m_Pointer.Count > 0)
			{
				KeyValuePair<Vector3, bool> next = m_Pointer.Dequeue();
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
			m_Position = Vector3.zero;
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
	}
}
