using UnityEngine;

// Keeps an object at the same distance from a point of the screen's edge (m_ScreenAnchor, 0..1 of the width and
// height: (0, 1) is the top left corner) whatever the size of the camera's view
public class RepositionToResizeCam : MonoBehaviour
{
	//*************//
	// Variables
	//*************//
	#region Variables

	public Vector2 m_ScreenAnchor = new Vector2(0.5f, 0.5f);

	private Vector3 m_Offset;

	#endregion

	//*************//
	// Methods
	//*************//
	#region Methods

	private void Awake()
	{
		m_Offset = transform.position - AnchorPosition();
	}

	public void Refresh()
	{
		Vector3 position = AnchorPosition() + m_Offset;
		position.z = transform.position.z;
		transform.position = position;
	}

	private Vector3 AnchorPosition()
	{
		Camera camera = CameraManager.Instance.MainCamera;
		float halfHeight = camera.orthographicSize;
		float halfWidth = halfHeight * camera.aspect;
		Vector3 center = camera.transform.position;
		return new Vector3(center.x + (m_ScreenAnchor.x * 2f - 1f) * halfWidth, center.y + (m_ScreenAnchor.y * 2f - 1f) * halfHeight, 0f);
	}

	#endregion
}
