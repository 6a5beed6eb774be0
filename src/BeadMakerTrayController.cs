/*
 * Tray variant for the bead maker that exposes two callbacks and a store-popup arrow. Selecting an
 * item by scrolling highlights it in custom scroll data and shows the arrow only for locked items.
 * Tapping an unlocked item scrolls to it when m_ScrollOnTap is set, and dragging does nothing.
 * m_OnFinishedScrolling fires after each finished scroll, while m_OnItemSnapped fires only when an
 * unlocked item snaps while the current view is not opening.
 */
using UnityEngine;

public class BeadMakerTrayController : TrayController 
{
	public delegate void OnFinishedScrolling();
	/// <summary>
	/// Invoked after the base scroll-finished handling, with no item information.
	/// </summary>
	public OnFinishedScrolling		m_OnFinishedScrolling = null;
	
	public delegate void OnItemSnapped();
	public OnItemSnapped			m_OnItemSnapped = null;

	public GameObject StorePopupArrow
	{
		get
		{
			return m_StorePopupArrow;	
		}
	}
	
	public Transform PopupAnchor
	{
		get
		{
			return m_PopupAnchor;			
		}
	}
	
	[SerializeField]
	protected GameObject		m_StorePopupArrow = null;
	[SerializeField]
	protected bool				m_ScrollOnTap = false;
	[SerializeField]
	protected Transform			m_PopupAnchor = null;
	
	protected override void OnItemTouchTap (ItemContainer itemContainer)
	{
		if (LockableItem.IsItemUnlocked(itemContainer.m_ItemId))
		{
			if(m_ScrollOnTap)
			{
				m_ScrollItemController.ScrollTo(GameConstants.TRAY_SCROLL_VELOCITY, m_ScrollItemController.GetItemIndexByItemId(itemContainer.m_ItemId), true, false);
			}
		}
	}

	/// <summary>
	/// Empty override, so drags on items have no effect in this tray.
	/// </summary>
	protected override void OnItemTouchDrag (ItemContainer itemContainer)
	{
	}
	
	protected override void OnScrollSelectItem(ScrollDataItem dataItem)
	{
		// Clearing the old highlight first leaves only the selected item highlighted; other scroll
		// data types get no highlight.
		if(m_ScrollItemController.ScrollData is CustomScrollData)
		{
			((CustomScrollData)m_ScrollItemController.ScrollData).UnHighlightItem();
			((CustomScrollData)m_ScrollItemController.ScrollData).HighlightItem(dataItem.m_ItemId);
		}
		
		if(null != m_StorePopupArrow)
		{
			if(!LockableItem.IsItemUnlocked(dataItem.m_ItemId))
			{
				m_StorePopupArrow.SetActive(true);
			}
			else
			{
				m_StorePopupArrow.SetActive(false);
			}
		}
		
		base.OnScrollSelectItem(dataItem);
	}
	
	protected override void OnScrollFinished()
	{
		base.OnScrollFinished();
		
		if(m_OnFinishedScrolling != null)
		{
			m_OnFinishedScrolling();
		}
	}
	
	protected override void OnItemSnap (ScrollDataItem dataItem)
	{
		base.OnItemSnap(dataItem);
		
		// Snaps that happen while the current flow view is still in its OPENING state are not
		// reported.
		if(!FlowManager.IsInstanceNull && FlowManager.Instance.CurrentView != null && FlowManager.Instance.CurrentView.State == View.eStateId.OPENING)
		{
			return;
		}
		
		if(!LockableItem.IsItemUnlocked(dataItem.m_ItemId))
		{
			return;
		}
		
		if(m_OnItemSnapped != null)
		{
			m_OnItemSnapped();
		}
	}
}
