// Stand-in for UnityEngine.Camera (Unity 4 API): an orthographic camera over the whole Screen (768 x 1024) that
// converts between screen and world points. Nothing is drawn: Render clears the target texture to the background
// colour.
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
	}

	public class Camera : Behaviour
	{
		//*************//
		// Variables
		//*************//
		#region Variables
		private CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
		private Color m_BackgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);
		private bool m_Orthographic = true;
		private float m_OrthographicSize = 5f;
		private float m_Aspect = (float)Screen.width / Screen.height;
		private float m_NearClipPlane = 0.3f;
		private float m_FarClipPlane = 1000f;
		private int m_CullingMask = -1;
		private RenderTexture m_TargetTexture = null;
		#endregion

		public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
		public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public float aspect { get { return m_Aspect; } set { m_Aspect = value; } }
		public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
		public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
		public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
		public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }

		public void Render()
		{
			m_TargetTexture.m_Pixels.SetPixels(Enumerable.Repeat(m_BackgroundColor, m_TargetTexture.width * m_TargetTexture.height).ToArray());
		}

		// Screen pixels (origin bottom left; z = distance in front of the camera) to the world.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 view = new Vector3(
				(position.x / Screen.width * 2f - 1f) * m_OrthographicSize * m_Aspect,
				(position.y / Screen.height * 2f - 1f) * m_OrthographicSize,
				position.z);
			return transform.position + transform.rotation * view;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 view = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(
				(view.x / (m_OrthographicSize * m_Aspect) + 1f) * 0.5f * Screen.width,
				(view.y / m_OrthographicSize + 1f) * 0.5f * Screen.height,
				view.z);
		}
	}
}
