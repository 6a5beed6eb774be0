using UnityEngine;

// How a scroll follows the touch that drags it: the content moves with the touch along the scroll's axis
// and, on release, the scroll snaps to the nearest item
public class ScrollBehaviour
{
	//*************//
	// Variables
	//*************//
	#region Variables

	protected ScrollItemController m_ScrollItemController;
	protected bool m_IsScrolling;
	protected Vector3 m_LastDragPosition;

	private bool m_IsScrollable = true;

	#endregion

	//*************//
	// Properties
	//*************//
	#region Properties

	// Whether touches move the scroll
	public bool IsScrollable
	{
		get { return m_IsScrollable; }
		set { m_IsScrollable = value; }
	}

	#endregion

	//*************//
	// Methods
	//*************//
	#region Methods

	public ScrollBehaviour(ScrollItemController scrollItemController)
	{
		m_ScrollItemController = scrollItemController;
	}

	public virtual void OnScrollTouchBegan(ScrollTouchController scrollTouchCtrl)
	{
		m_IsScrolling = true;
		m_LastDragPosition = scrollTouchCtrl.DragPositionOffSet;
	}

	public virtual void OnScrollTouchMoved(ScrollTouchController scrollTouchCtrl)
	{
		float move = AxisValue(scrollTouchCtrl.DragPositionOffSet - m_LastDragPosition);
		m_LastDragPosition = scrollTouchCtrl.DragPositionOffSet;
		if (m_IsScrollable)
		{
			m_ScrollItemController.MoveContent(move);
		}
	}

	public virtual void OnScrollTouchEnded(ScrollTouchController scrollTouchCtrl)
	{
		m_IsScrolling = false;
		m_ScrollItemController.SnapToNearestItem();
	}

	// Called each frame by the scroll
	public virtual void Update()
	{
	}

	// Stops any move of its own
	public virtual void Stop()
	{
		m_IsScrolling = false;
	}

	protected float AxisValue(Vector3 vector)
	{
		return m_ScrollItemController.IsVertical ? vector.y : vector.x;
	}

	#endregion
}
