using UnityEngine;

// Shows one item of a scroll and turns the touches on it into item events for its observers (the item managers):
// a touch that ends without moving is a tap; one that moves across the scroll's axis drags the item
// (a drag event on each move, then a drop on release); one that moves along the axis is cancelled and scrolls the scroll
public class ItemContainer : Subject, ITouchable
{
	public enum eItemContainerEvent
	{
		TOUCH_BEGIN,
		TAP,
		DRAG,
		DROP,
		CANCEL,
	}

	private enum eTouchState
	{
		NONE,
		PENDING,
		DRAGGING,
		SCROLLING,
	}

	// Screen pixels a touch moves before it is a drag or a scroll
	private const float MOVE_THRESHOLD = 10f;

	//*************//
	// Variables
	//*************//
	#region Variables

	public string m_ItemId;

	[SerializeField]
	private ScrollDataItem m_ScrollDataItem;
	[SerializeField]
	private GameObject m_Item;

	private bool m_DetectButtons;
	private ScrollItemController m_ScrollController;
	private TouchableComponent m_TouchComponent;
	private eTouchState m_TouchState = eTouchState.NONE;
	private Vector2 m_TouchStartPosition;
	private Vector2 m_CurrentTouchedPosition;

	#endregion

	//*************//
	// Properties
	//*************//
	#region Properties

	public ScrollDataItem ScrollDataItem
	{
		get { return m_ScrollDataItem; }
	}

	// The object shown (the data item's m_ToBeDisplayed when laid out)
	public GameObject Item
	{
		get { return m_Item; }
	}

	public bool DetectButtons
	{
		get { return m_DetectButtons; }
		set { m_DetectButtons = value; }
	}

	public ScrollItemController ScrollController
	{
		get { return m_ScrollController; }
		set { m_ScrollController = value; }
	}

	// World position of the current (or last) touch
	public Vector2 CurrentTouchedPosition
	{
		get { return m_CurrentTouchedPosition; }
	}

	#endregion

	//*************//
	// Methods
	//*************//
	#region Methods

	private void Awake()
	{
		m_TouchComponent = new TouchableComponent(this);
		m_TouchComponent.RegisterTouchComponent(TouchHandler.Priority.Interface5);
	}

	protected override void OnDestroy()
	{
		m_TouchComponent.UnregisterTouchComponent();
		base.OnDestroy();
	}

	// Shows the data item's object in this container, keeping its local placement
	public void SetScrollDataItem(ScrollDataItem dataItem)
	{
		m_ScrollDataItem = dataItem;
		m_ItemId = dataItem.m_ItemId;
		m_Item = dataItem.m_ToBeDisplayed;
		if (m_Item != null)
		{
			Transform item = m_Item.transform;
			Vector3 position = item.localPosition;
			Quaternion rotation = item.localRotation;
			Vector3 scale = item.localScale;
			item.parent = transform;
			item.localPosition = position;
			item.localRotation = rotation;
			item.localScale = scale;
		}
	}

	public bool OnTouchBegan(TouchEvent evt)
	{
		m_TouchStartPosition = evt.position;
		m_CurrentTouchedPosition = TouchHandler.ScreenToWorld(evt.position);
		m_TouchState = eTouchState.PENDING;
		NotifyObservers(eItemContainerEvent.TOUCH_BEGIN);
		return true;
	}

	public void OnTouchMoved(TouchEvent evt)
	{
		m_CurrentTouchedPosition = TouchHandler.ScreenToWorld(evt.position);

		if (m_TouchState == eTouchState.PENDING)
		{
			Vector2 move = evt.position - m_TouchStartPosition;
			if (move.magnitude < MOVE_THRESHOLD)
			{
				return;
			}

			bool alongAxis = m_ScrollController != null &&
				(m_ScrollController.IsVertical ? Mathf.Abs(move.y) >= Mathf.Abs(move.x) : Mathf.Abs(move.x) >= Mathf.Abs(move.y));
			if (alongAxis)
			{
				m_TouchState = eTouchState.SCROLLING;
				NotifyObservers(eItemContainerEvent.CANCEL);
				m_ScrollController.OnTouchBegan(new TouchEvent(m_TouchStartPosition));
			}
			else
			{
				m_TouchState = eTouchState.DRAGGING;
				StartDrag();
			}
		}

		if (m_TouchState == eTouchState.DRAGGING)
		{
			Drag();
			NotifyObservers(eItemContainerEvent.DRAG);
		}
		else if (m_TouchState == eTouchState.SCROLLING)
		{
			m_ScrollController.OnTouchMoved(evt);
		}
	}

	public void OnTouchEnded(TouchEvent evt)
	{
		eTouchState touchState = m_TouchState;
		m_TouchState = eTouchState.NONE;
		m_CurrentTouchedPosition = TouchHandler.ScreenToWorld(evt.position);

		if (touchState == eTouchState.PENDING)
		{
			NotifyObservers(eItemContainerEvent.TAP);
		}
		else if (touchState == eTouchState.DRAGGING)
		{
			NotifyObservers(eItemContainerEvent.DROP);
			Drop();
		}
		else if (touchState == eTouchState.SCROLLING)
		{
			m_ScrollController.OnTouchEnded(evt);
		}
	}

	// The touch became a drag of the item
	protected virtual void StartDrag()
	{
	}

	// The dragged touch moved (CurrentTouchedPosition is up to date)
	protected virtual void Drag()
	{
	}

	// The dragged touch was released
	protected virtual void Drop()
	{
	}

	// Stops taking touches
	protected void UnregisterTouch()
	{
		m_TouchComponent.UnregisterTouchComponent();
	}

	#endregion
}
