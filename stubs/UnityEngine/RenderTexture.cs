// Stand-in for UnityEngine.RenderTexture (Unity 4 API): the target a camera renders into, its pixels held in a
// texture. Nothing is drawn: a camera's Render clears them to its background colour.
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		//*************//
		// Variables
		//*************//
		#region Variables
		private static RenderTexture m_Active = null;
		internal Texture2D m_Pixels;
		#endregion

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			m_Pixels = new Texture2D(width, height, TextureFormat.ARGB32, false);
		}

		// The target that Texture2D.ReadPixels reads.
		public static RenderTexture active { get { return m_Active; } set { m_Active = value; } }

		public override int width { get { return m_Pixels.width; } }
		public override int height { get { return m_Pixels.height; } }

		// Nothing is held outside this object: there is nothing to free.
		public void Release() { }
	}
}
