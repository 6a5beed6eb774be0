using UnityEngine;

// Observes the scrolls in its children and their item containers, and turns their notifications into
// the item and scroll callbacks that the game's managers override
public class ItemManager : MonoBehaviour, IObserver
{
	//*************//
	// Methods
	//*************//
	#region Methods

	protected virtual void Awake()
	{
		foreach (ScrollItemController scrollItemController in GetComponentsInChildren<ScrollItemController>(true))
		{
			scrollItemController.RegisterObserver(this);
			foreach (GameObject itemContainer in scrollItemController.ScrollItemContainers)
			{
				itemContainer.GetComponent<ItemContainer>().RegisterObserver(this);
			}
		}
	}

	protected virtual void OnDestroy()
	{
		foreach (ScrollItemController scrollItemController in GetComponentsInChildren<ScrollItemController>(true))
		{
			scrollItemController.UnregisterObserver(this);
			foreach (GameObject itemContainer in scrollItemController.ScrollItemContainers)
			{
				if (itemContainer != null)
				{
					itemContainer.GetComponent<ItemContainer>().UnregisterObserver(this);
				}
			}
		}
	}

	public virtual void OnNotify(ISubject subject, object args)
	{
		if (args is ItemContainer.eItemContainerEvent)
		{
			ItemContainer itemContainer = (ItemContainer)subject;
			switch ((ItemContainer.eItemContainerEvent)args)
			{
			case ItemContainer.eItemContainerEvent.TOUCH_BEGIN:
				OnItemTouchBegin(itemContainer);
				break;
			case ItemContainer.eItemContainerEvent.TAP:
				OnItemTouchTap(itemContainer);
				break;
			case ItemContainer.eItemContainerEvent.DRAG:
				OnItemTouchDrag(itemContainer);
				break;
			case ItemContainer.eItemContainerEvent.DROP:
				OnItemTouchDrop(itemContainer);
				break;
			case ItemContainer.eItemContainerEvent.CANCEL:
				OnItemTouchCancel(itemContainer);
				break;
			}
		}
		else if (args is ScrollItemController.eScrollEvent)
		{
			ScrollItemController scrollItemController = (ScrollItemController)subject;
			switch ((ScrollItemController.eScrollEvent)args)
			{
			case ScrollItemController.eScrollEvent.TOUCH_BEGIN:
				OnScrollTouchBegin(scrollItemController.ScrollTouchController);
				break;
			case ScrollItemController.eScrollEvent.TOUCH_MOVE:
				OnScrollTouchMove(scrollItemController.ScrollTouchController);
				break;
			case ScrollItemController.eScrollEvent.SELECT_ITEM:
				OnScrollSelectItem(scrollItemController.SelectedDataItem);
				break;
			case ScrollItemController.eScrollEvent.ITEM_SNAP:
				OnItemSnap(scrollItemController.SelectedDataItem);
				break;
			case ScrollItemController.eScrollEvent.SCROLL_FINISHED:
				OnScrollFinished();
				break;
			}
		}
	}

	protected virtual void OnItemTouchBegin(ItemContainer itemContainer)
	{
	}

	protected virtual void OnItemTouchTap(ItemContainer itemContainer)
	{
	}

	// Called on each move of the drag
	protected virtual void OnItemTouchDrag(ItemContainer itemContainer)
	{
	}

	protected virtual void OnItemTouchDrop(ItemContainer itemContainer)
	{
	}

	// The touch of the item turned into a scroll
	protected virtual void OnItemTouchCancel(ItemContainer itemContainer)
	{
	}

	// The item nearest the scroll's anchor changed
	protected virtual void OnScrollSelectItem(ScrollDataItem dataItem)
	{
	}

	// The scroll came to rest on this item
	protected virtual void OnItemSnap(ScrollDataItem dataItem)
	{
	}

	protected virtual void OnScrollFinished()
	{
	}

	protected virtual void OnScrollTouchBegin(ScrollTouchController scrollTouchController)
	{
	}

	protected virtual void OnScrollTouchMove(ScrollTouchController scrollTouchController)
	{
	}

	#endregion
}
