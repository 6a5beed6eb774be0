using System.Collections.Generic;
using UnityEngine;

// Lays one item container per entry of its scroll data along its axis (left to right, or top to bottom) and scrolls
// them: dragging moves them, the release snaps to the nearest item. Its observers get eScrollEvent values; the item
// managers among them also observe the containers. The containers are children of the DraggableItemContainerManager
// found under it (then they are draggable out of the scroll), else of a child it makes; that object moves when scrolling.
// Put a BoxCollider on it: the touch area, whose size along the axis is the length of the view.
public class ScrollItemController : Subject, ITouchable
{
	public enum eScrollEvent
	{
		TOUCH_BEGIN,
		TOUCH_MOVE,
		SELECT_ITEM,
		ITEM_SNAP,
		SCROLL_FINISHED,
	}

	// World units per second of the snap after a release
	private const float SNAP_VELOCITY = 1500f;

	//*************//
	// Variables
	//*************//
	#region Variables

	public ScrollData m_InitialScrollData;

	[SerializeField]
	protected bool m_IsVertical = false;
	// The selected item sits at the begin of the view (left or top) rather than at its centre
	[SerializeField]
	protected bool m_FirstItemAtBegin = false;
	// Distance between two items
	[SerializeField]
	protected float m_ItemSpacing = 100f;
	[SerializeField]
	protected DraggableItemContainerManager m_ItemContainersManager;

	private ScrollData m_ScrollData;
	private List<GameObject> m_ScrollItemContainers = new List<GameObject>();
	private ScrollBehaviour m_ScrollBehaviour;
	private ScrollTouchController m_ScrollTouchController = new ScrollTouchController();
	private TouchableComponent m_TouchComponent;
	private Transform m_Content;
	private Vector3 m_ContentOrigin;
	private float m_ScrollPosition;
	private int m_SelectedIndex = -1;

	private bool m_IsMovingToTarget;
	private float m_TargetPosition;
	private int m_TargetIndex;
	private float m_TargetVelocity;
	private bool m_NotifySnap;

	#endregion

	//*************//
	// Properties
	//*************//
	#region Properties

	public ScrollData ScrollData
	{
		get { return m_ScrollData; }
		set
		{
			m_ScrollData = value;
			ResetScrollController();
		}
	}

	// The item containers, in the order of the scroll data
	public List<GameObject> ScrollItemContainers
	{
		get { return m_ScrollItemContainers; }
	}

	public bool IsVertical
	{
		get { return m_IsVertical; }
	}

	public bool FirstItemAtBegin
	{
		get { return m_FirstItemAtBegin; }
		set { m_FirstItemAtBegin = value; }
	}

	public ScrollBehaviour ScrollBehaviour
	{
		get { return m_ScrollBehaviour; }
		set { m_ScrollBehaviour = value; }
	}

	public ScrollTouchController ScrollTouchController
	{
		get { return m_ScrollTouchController; }
	}

	public ScrollDataItem SelectedDataItem
	{
		get { return m_SelectedIndex < 0 ? null : m_ScrollData.m_ComponentList[m_SelectedIndex]; }
	}

	private int Count
	{
		get { return m_ScrollData == null ? 0 : m_ScrollData.m_ComponentList.Count; }
	}

	private Transform Content
	{
		get
		{
			if (m_Content == null)
			{
				if (m_ItemContainersManager == null)
				{
					m_ItemContainersManager = GetComponentInChildren<DraggableItemContainerManager>();
				}

				if (m_ItemContainersManager != null)
				{
					m_ItemContainersManager.m_ScrollController = this;
					m_Content = m_ItemContainersManager.transform;
				}
				else
				{
					m_Content = new GameObject("ItemContainers").transform;
					m_Content.parent = transform;
					m_Content.localPosition = Vector3.zero;
					m_Content.localRotation = Quaternion.identity;
					m_Content.localScale = Vector3.one;
				}
				m_ContentOrigin = m_Content.localPosition;
			}
			return m_Content;
		}
	}

	// Scroll position that puts item 0 at the anchor (the centre, or the begin of the view)
	private float BeginOffset
	{
		get
		{
			BoxCollider area = collider as BoxCollider;
			float viewLength = area == null ? 0f : (m_IsVertical ? area.size.y : area.size.x);
			return m_FirstItemAtBegin ? Mathf.Max(0f, (viewLength - m_ItemSpacing) * 0.5f) : 0f;
		}
	}

	private float MaxPosition
	{
		get { return Mathf.Max(BeginOffset, (Count - 1) * m_ItemSpacing - (m_FirstItemAtBegin ? BeginOffset : 0f)); }
	}

	#endregion

	//*************//
	// Methods
	//*************//
	#region Methods

	private void Awake()
	{
		if (m_ScrollBehaviour == null)
		{
			m_ScrollBehaviour = new MomentumScrollBehaviour(this);
		}

		m_TouchComponent = new TouchableComponent(this);
		m_TouchComponent.RegisterTouchComponent(TouchHandler.Priority.Interface4);

		if (m_ScrollData == null && m_InitialScrollData != null)
		{
			m_InitialScrollData.Initialization(false);
			ScrollData = m_InitialScrollData;
		}
	}

	protected override void OnDestroy()
	{
		m_TouchComponent.UnregisterTouchComponent();
		base.OnDestroy();
	}

	private void Update()
	{
		m_ScrollBehaviour.Update();

		if (m_IsMovingToTarget)
		{
			float step = m_TargetVelocity > 0f ? m_TargetVelocity * Time.deltaTime : Mathf.Infinity;
			float distance = m_TargetPosition - m_ScrollPosition;
			if (Mathf.Abs(distance) > step)
			{
				SetScrollPosition(m_ScrollPosition + Mathf.Sign(distance) * step, true);
				return;
			}

			m_IsMovingToTarget = false;
			SetScrollPosition(m_TargetPosition, false);
			SelectIndex(m_TargetIndex);
			if (m_NotifySnap)
			{
				NotifyObservers(eScrollEvent.ITEM_SNAP);
				NotifyObservers(eScrollEvent.SCROLL_FINISHED);
			}
		}
	}

	// Removes the item containers (their items go back under their data items)
	public void ClearScrollController()
	{
		StopScrolling();
		foreach (GameObject containerObject in m_ScrollItemContainers)
		{
			if (containerObject == null)
			{
				continue;
			}

			ItemContainer itemContainer = containerObject.GetComponent<ItemContainer>();
			if (itemContainer.ScrollDataItem != null && itemContainer.Item != null && itemContainer.ScrollDataItem.m_ToBeDisplayed == itemContainer.Item)
			{
				Transform item = itemContainer.Item.transform;
				Vector3 position = item.localPosition;
				Quaternion rotation = item.localRotation;
				Vector3 scale = item.localScale;
				item.parent = itemContainer.ScrollDataItem.transform;
				item.localPosition = position;
				item.localRotation = rotation;
				item.localScale = scale;
			}
			Destroy(containerObject);
		}
		m_ScrollItemContainers.Clear();
		m_SelectedIndex = -1;
	}

	// Lays out the containers of the current scroll data again and goes back to the first item
	public void ResetScrollController()
	{
		ClearScrollController();

		for (int i = 0; i < Count; ++i)
		{
			AddItemContainer(m_ScrollData.m_ComponentList[i], i);
		}

		m_ScrollPosition = BeginOffset;
		m_SelectedIndex = Count > 0 ? 0 : -1;
		UpdateContentPosition();
	}

	// The container that took the place of another one in the scroll (the dragged one is copied)
	public void UpdateItemContainersList(ref GameObject newItemContainer, ref GameObject oldItemContainer)
	{
		int index = m_ScrollItemContainers.IndexOf(oldItemContainer);
		if (index >= 0)
		{
			m_ScrollItemContainers[index] = newItemContainer;
			RegisterItemManagers(newItemContainer.GetComponent<ItemContainer>());
		}
	}

	public int GetItemIndexByItemId(string itemId)
	{
		return m_ScrollData == null ? -1 : m_ScrollData.GetIndex(itemId);
	}

	public int GetSelectedComponentIndex()
	{
		return m_SelectedIndex;
	}

	// Index in ScrollItemContainers of the container of a scroll data entry
	public int GetItemContainerIndex(int componentIndex)
	{
		return componentIndex;
	}

	// Moves at the given speed (world units per second) to an item, then tells the snap when notifySnap is set
	public void ScrollTo(float velocity, int index, bool notifySnap = true, bool forceCenter = false)
	{
		if (index < 0 || index >= Count)
		{
			return;
		}

		m_TargetPosition = ClampPosition(index * m_ItemSpacing + BeginOffset);

		StopScrolling();
		m_TargetIndex = index;
		m_TargetVelocity = Mathf.Abs(velocity);
		m_NotifySnap = notifySnap;
		m_IsMovingToTarget = true;
	}

	// Goes to an item at once
	public void SnapToItem(int index)
	{
		if (Count == 0)
		{
			return;
		}

		index = Mathf.Clamp(index, 0, Count - 1);
		StopScrolling();
		SetScrollPosition(index * m_ItemSpacing + BeginOffset, false);
		SelectIndex(index);
	}

	public void SnapToItem(string itemId)
	{
		int index = GetItemIndexByItemId(itemId);
		if (index >= 0)
		{
			SnapToItem(index);
		}
	}

	public void SnapToNearestItem()
	{
		ScrollTo(SNAP_VELOCITY, NearestIndex());
	}

	// Moves the content by a world distance along the axis; false when it is already at its end
	public bool MoveContent(float distance)
	{
		float previousPosition = m_ScrollPosition;
		SetScrollPosition(m_ScrollPosition + (m_IsVertical ? distance : -distance), true);
		return m_ScrollPosition != previousPosition;
	}

	public bool OnTouchBegan(TouchEvent evt)
	{
		m_IsMovingToTarget = false;
		m_ScrollTouchController.TouchBegan(evt);
		m_ScrollBehaviour.OnScrollTouchBegan(m_ScrollTouchController);
		NotifyObservers(eScrollEvent.TOUCH_BEGIN);
		return true;
	}

	public void OnTouchMoved(TouchEvent evt)
	{
		m_ScrollTouchController.TouchMoved(evt);
		m_ScrollBehaviour.OnScrollTouchMoved(m_ScrollTouchController);
		NotifyObservers(eScrollEvent.TOUCH_MOVE);
	}

	public void OnTouchEnded(TouchEvent evt)
	{
		m_ScrollBehaviour.OnScrollTouchEnded(m_ScrollTouchController);
	}

	private void AddItemContainer(ScrollDataItem dataItem, int index)
	{
		GameObject containerObject = new GameObject("ItemContainer_" + dataItem.m_ItemId);
		containerObject.layer = gameObject.layer;
		Transform containerTransform = containerObject.transform;
		containerTransform.parent = Content;
		containerTransform.localPosition = m_IsVertical ? new Vector3(0f, -index * m_ItemSpacing, 0f) : new Vector3(index * m_ItemSpacing, 0f, 0f);
		containerTransform.localRotation = Quaternion.identity;
		containerTransform.localScale = Vector3.one;

		// The container's touch area: the data item's collider shape, else one spacing along the axis and the view across
		BoxCollider box = containerObject.AddComponent<BoxCollider>();
		DraggableScrollDataItem draggableDataItem = dataItem as DraggableScrollDataItem;
		if (draggableDataItem != null && draggableDataItem.m_ItemCollider != null)
		{
			box.size = draggableDataItem.m_ItemCollider.size;
			box.center = draggableDataItem.m_ItemCollider.center;
		}
		else
		{
			BoxCollider area = collider as BoxCollider;
			float across = area == null ? m_ItemSpacing : (m_IsVertical ? area.size.x : area.size.y);
			box.size = m_IsVertical ? new Vector3(across, m_ItemSpacing, 1f) : new Vector3(m_ItemSpacing, across, 1f);
		}

		ItemContainer itemContainer;
		if (m_ItemContainersManager != null)
		{
			DraggableItemContainer draggableItemContainer = containerObject.AddComponent<DraggableItemContainer>();
			draggableItemContainer.ItemContainersManager = m_ItemContainersManager;
			itemContainer = draggableItemContainer;
		}
		else
		{
			itemContainer = containerObject.AddComponent<ItemContainer>();
		}
		itemContainer.ScrollController = this;
		itemContainer.SetScrollDataItem(dataItem);
		RegisterItemManagers(itemContainer);

		m_ScrollItemContainers.Add(containerObject);
	}

	// The item managers that observe this scroll observe its containers
	private void RegisterItemManagers(ItemContainer itemContainer)
	{
		foreach (MonoBehaviour observer in m_Observers)
		{
			if (observer is ItemManager)
			{
				itemContainer.RegisterObserver((ItemManager)observer);
			}
		}
	}

	private void StopScrolling()
	{
		m_IsMovingToTarget = false;
		// The scroll data may be set before Awake
		if (m_ScrollBehaviour != null)
		{
			m_ScrollBehaviour.Stop();
		}
	}

	private float ClampPosition(float position)
	{
		return Mathf.Clamp(position, BeginOffset, MaxPosition);
	}

	private int NearestIndex()
	{
		return Mathf.Clamp(Mathf.RoundToInt((m_ScrollPosition - BeginOffset) / m_ItemSpacing), 0, Mathf.Max(0, Count - 1));
	}

	private void SetScrollPosition(float position, bool updateSelection)
	{
		m_ScrollPosition = ClampPosition(position);
		UpdateContentPosition();
		if (updateSelection && Count > 0)
		{
			SelectIndex(NearestIndex());
		}
	}

	private void SelectIndex(int index)
	{
		if (index != m_SelectedIndex)
		{
			m_SelectedIndex = index;
			NotifyObservers(eScrollEvent.SELECT_ITEM);
		}
	}

	private void UpdateContentPosition()
	{
		Content.localPosition = m_ContentOrigin + (m_IsVertical ? new Vector3(0f, m_ScrollPosition, 0f) : new Vector3(-m_ScrollPosition, 0f, 0f));
	}

	#endregion
}
