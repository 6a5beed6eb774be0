/*
 * Fills one scroll cell with instances of a cell-item prefab, spread evenly across the bounds
 * collider. Slot i of cell c reads creation item c * nbItems + i. When fromLastToNewest is set,
 * that index is counted back from the end of the list. Slots that land outside the list, or on a
 * null item, are left empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class JewelryScrollDataCell : DraggableScrollDataItem
{
	private List<JewelryScrollDataCellItem> m_CellItems = new List<JewelryScrollDataCellItem>();
	
	public IList<JewelryScrollDataCellItem> CellItems 
	{
		get
		{
			return m_CellItems.AsReadOnly();
		}
	}
	
	public void LoadCellItems(int cellIndex, BoxCollider bounds, bool isTrayVertical,
	                          GameObject cellItemPrefab, int nbItems, bool fromLastToNewest)
	{
		// Earlier items are destroyed first, so a repeated call replaces the cell's contents
		// instead of adding to them.
		UnloadCellItems();
	
		if (bounds != null)
		{
			for (int i = 0; i < nbItems; i++)
			{
				int itemIndex = cellIndex * nbItems + i;
				if (isTrayVertical)
				{
					// In a vertical tray a cell's items sit side by side in x. For example, bounds
					// 6 wide with 3 items give a width of 2 and centers at -2, 0 and 2.
					float cellItemWidth = bounds.bounds.size.x / nbItems;
					Vector3 position = new Vector3(-bounds.bounds.extents.x + cellItemWidth * i + cellItemWidth*0.5f, 0, 0);
					LoadCellItem(cellIndex, itemIndex, position, cellItemPrefab, fromLastToNewest);
				}
				else
				{
					float cellItemHeight = bounds.bounds.size.y / nbItems;
					// In a horizontal tray the items stack top-down in y, each centered in its
					// band, starting from the top edge.
					Vector3 position = new Vector3(0, bounds.bounds.extents.y - cellItemHeight * i - cellItemHeight*0.5f, 0);
					LoadCellItem(cellIndex, itemIndex, position, cellItemPrefab, fromLastToNewest);
				}
			}
		}
	}
	private void UnloadCellItems()
	{
		if (m_CellItems != null)
		{
			foreach(JewelryScrollDataCellItem cellItem in m_CellItems)
			{
				if (cellItem != null)
				{
					Destroy(cellItem.gameObject);
				}
			}
			m_CellItems.Clear();
		}
	}

	private void LoadCellItem(int cellIndex, int cellItemIndex, Vector3 cellItemPosition, GameObject cellItemPrefab, bool fromLastToNewest)
	{	
		IList<CreationItemData> creationItems = JewelryCreationItemManager.Instance.CreationItems;
		
		if (fromLastToNewest)
		{
			// With 7 items, slot 0 maps to item 6 and slot 6 to item 0. Slots 7 and 8 map to -1
			// and -2 and fail the range check below.
			cellItemIndex = creationItems.Count - 1 - cellItemIndex;
		}

		if (cellItemIndex >= 0 && cellItemIndex < creationItems.Count)
		{
			CreationItemData creationItem = creationItems[cellItemIndex];
			if (creationItem != null)
			{
				GameObject cellItemGameObject = Instantiate(cellItemPrefab) as GameObject;
				JewelryScrollDataCellItem scrollDataCellItem = cellItemGameObject.GetComponent<JewelryScrollDataCellItem>();
				if (scrollDataCellItem != null)
				{
					// Items go under the displayed object when one exists, so they move with it.
					cellItemGameObject.transform.parent = (m_ToBeDisplayed != null)  ? m_ToBeDisplayed.transform : this.transform;
					cellItemGameObject.transform.localPosition = cellItemPosition;
					cellItemGameObject.name = "JewelryItem" + cellItemIndex.ToString();
					
					scrollDataCellItem.SetGalleryItem(creationItem);

					m_CellItems.Add(scrollDataCellItem);
				}
				else
				{
					Destroy(cellItemGameObject);
					cellItemGameObject = null;
				}
			}
		}
	}

}
