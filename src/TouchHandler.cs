using UnityEngine;

// The dispatcher's record of one registered touchable
public class TouchHandler
{
	// Higher values are asked first
	public enum Priority
	{
		Interface4,
		Interface5,
		Interface6,
		Interface7,
		Interface8,
		Blocker,
	}

	//*************//
	// Variables
	//*************//
	#region Variables

	// A touchable that claims a touch and swallows it hides it from the touchables asked after it
	public bool m_swallowsTouches = true;
	public Priority m_Priority;
	public TouchableComponent m_TouchableComponent;

	#endregion

	//*************//
	// Methods
	//*************//
	#region Methods

	public TouchHandler(TouchableComponent touchableComponent)
	{
		m_TouchableComponent = touchableComponent;
	}

	public static Vector3 ScreenToWorld(Vector2 screenPosition)
	{
		return CameraManager.Instance.MainCamera.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 0f));
	}

	// Whether the collider of the touchable lies under the screen position (x/y only)
	public bool HitTest(Vector2 screenPosition)
	{
		Component component = m_TouchableComponent.m_Touchable as Component;
		if (component == null || !component.gameObject.activeInHierarchy)
		{
			return false;
		}

		Vector3 worldPosition = ScreenToWorld(screenPosition);

		Collider collider = component.collider;
		if (collider != null)
		{
			Bounds bounds = collider.bounds;
			return collider.enabled && worldPosition.x >= bounds.min.x && worldPosition.x <= bounds.max.x && worldPosition.y >= bounds.min.y && worldPosition.y <= bounds.max.y;
		}

		Collider2D collider2D = component.GetComponent<Collider2D>();
		return collider2D != null && collider2D.enabled && collider2D.OverlapPoint(new Vector2(worldPosition.x, worldPosition.y));
	}

	public float Depth()
	{
		return (m_TouchableComponent.m_Touchable as Component).transform.position.z;
	}

	#endregion
}
