using UnityEngine;

// Follows the touch that drags a scroll
public class ScrollTouchController
{
	//*************//
	// Variables
	//*************//
	#region Variables

	private Vector3 m_TouchStartPosition;
	private Vector3 m_DragPositionOffSet;

	#endregion

	//*************//
	// Properties
	//*************//
	#region Properties

	// World offset of the touch from where it began
	public Vector3 DragPositionOffSet
	{
		get { return m_DragPositionOffSet; }
	}

	#endregion

	//*************//
	// Methods
	//*************//
	#region Methods

	public void TouchBegan(TouchEvent evt)
	{
		m_TouchStartPosition = TouchHandler.ScreenToWorld(evt.position);
		m_DragPositionOffSet = Vector3.zero;
	}

	public void TouchMoved(TouchEvent evt)
	{
		m_DragPositionOffSet = TouchHandler.ScreenToWorld(evt.position) - m_TouchStartPosition;
	}

	#endregion
}
