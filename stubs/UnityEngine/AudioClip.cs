// Stand-in for UnityEngine.AudioClip (Unity 4 API): a named clip with a length; nothing sounds.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		private float m_Length;

		// Stand-in only: how the host makes clips.
		public AudioClip(string name, float length)
		{
			this.name = name;
			m_Length = length;
		}

		public float length { get { return m_Length; } }
	}
}
