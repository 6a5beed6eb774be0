using UnityEngine;

/// <summary>
/// Keeps the scene's main camera: orthographic, one world unit a screen pixel (768 x 1024 screen, centred on the origin).
/// Put it on the scene's camera object, or it creates one.
/// </summary>
public class CameraManager : MonoBehaviour
{
	private const float SCREEN_WIDTH = 768f;
	private const float SCREEN_HEIGHT = 1024f;

	//*************//
	// Variables
	//*************//
	#region Variables

	private static CameraManager m_Instance = null;
	private Camera m_MainCamera;

	#endregion

	//*************//
	// Properties
	//*************//
	#region Properties

	public static CameraManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				new GameObject("MainCamera").AddComponent<CameraManager>();
			}
			return m_Instance;
		}
	}

	public Camera MainCamera
	{
		get { return m_MainCamera; }
	}

	#endregion

	//*************//
	// Methods
	//*************//
	#region Methods

	private void Awake()
	{
		m_Instance = this;
		m_MainCamera = GetComponent<Camera>();
		if (m_MainCamera == null)
		{
			m_MainCamera = gameObject.AddComponent<Camera>();
			transform.position = new Vector3(0f, 0f, -10f);
		}
		m_MainCamera.orthographic = true;
		m_MainCamera.orthographicSize = SCREEN_HEIGHT * 0.5f;
		m_MainCamera.aspect = SCREEN_WIDTH / SCREEN_HEIGHT;
	}

	#endregion
}
