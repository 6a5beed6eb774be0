// Stand-in for UnityEngine.Texture (Unity 4 API) and the texture format enums. Nothing is drawn: a texture
// is its size (and, for Texture2D, its pixels). GetNativeTextureID gives each texture a stable id, by which a
// native-plugin stand-in can find it again (Texture.FindByNativeTextureID).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
		ARGB32 = 5,
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		Default = 7,
	}

	public class Texture : Object
	{
		//*************//
		// Variables
		//*************//
		#region Variables
		private static int m_LastNativeId = 0;
		private static Dictionary<int, System.WeakReference<Texture>> m_ByNativeId = new Dictionary<int, System.WeakReference<Texture>>();
		private int m_NativeId;
		#endregion

		public virtual int width { get { return 0; } }
		public virtual int height { get { return 0; } }

		public int GetNativeTextureID()
		{
			if (m_NativeId == 0)
			{
				m_NativeId = ++m_LastNativeId;
				m_ByNativeId[m_NativeId] = new System.WeakReference<Texture>(this);
			}
			return m_NativeId;
		}

		// Stand-in only: the texture that GetNativeTextureID gave this id to (null when gone).
		public static Texture FindByNativeTextureID(int id)
		{
			System.WeakReference<Texture> reference;
			Texture texture;
			return m_ByNativeId.TryGetValue(id, out reference) && reference.TryGetTarget(out texture) ? texture : null;
		}
	}
}
