using System.Collections.Generic;
using UnityEngine;

public class GalleryScrollDataCell : ScrollDataItem
{
	private List<GalleryScrollDataCellItem> m_CellItems = new List<GalleryScrollDataCellItem>();

	public IList<GalleryScrollDataCellItem> CellItems
	{
		get
		{
			return m_CellItems.AsReadOnly();
		}
	}

	public void LoadCellItems(int cellIndex, BoxCollider bounds, bool isTrayVertical,
	                          GameObject cellItemPrefab, int nbItems, bool fromLastToNewest)
	{
		UnloadCellItems();

		if (bounds != null)
		{
			for (int i = 0; i < nbItems; i++)
			{
				int itemIndex = cellIndex * nbItems + i;
				if (isTrayVertical)
				{
					float cellItemWidth = bounds.bounds.size.x / nbItems;
					Vector3 position = new Vector3(-bounds.bounds.extents.x + cellItemWidth * i + cellItemWidth * 0.5f, 0, 0);
					LoadCellItem(itemIndex, position, cellItemPrefab, fromLastToNewest);
				}
				else
				{
					float cellItemHeight = bounds.bounds.size.y / nbItems;
					Vector3 position = new Vector3(0, bounds.bounds.extents.y - cellItemHeight * i - cellItemHeight * 0.5f, 0);
					LoadCellItem(itemIndex, position, cellItemPrefab, fromLastToNewest);
				}
			}
		}
	}

	private void UnloadCellItems()
	{
		foreach (GalleryScrollDataCellItem cellItem in m_CellItems)
		{
			if (cellItem != null)
			{
				Destroy(cellItem.gameObject);
			}
		}
		m_CellItems.Clear();
	}

	private void LoadCellItem(int cellItemIndex, Vector3 cellItemPosition, GameObject cellItemPrefab, bool fromLastToNewest)
	{
		IList<GalleryItemData> galleryItems = GalleryItemManager.Instance.GalleryItems;

		if (fromLastToNewest)
		{
			cellItemIndex = galleryItems.Count - 1 - cellItemIndex;
		}

		if (cellItemIndex >= 0 && cellItemIndex < galleryItems.Count && galleryItems[cellItemIndex] != null)
		{
			GameObject cellItemGameObject = Instantiate(cellItemPrefab) as GameObject;
			GalleryScrollDataCellItem cellItem = cellItemGameObject.GetComponent<GalleryScrollDataCellItem>();
			if (cellItem != null)
			{
				cellItemGameObject.transform.parent = (m_ToBeDisplayed != null) ? m_ToBeDisplayed.transform : transform;
				cellItemGameObject.transform.localPosition = cellItemPosition;
				cellItemGameObject.name = "GalleryItem" + cellItemIndex.ToString();

				cellItem.SetGalleryItem(galleryItems[cellItemIndex]);
				FitThumbnail(cellItem);

				m_CellItems.Add(cellItem);
			}
			else
			{
				Destroy(cellItemGameObject);
			}
		}
	}

	// The thumbnail keeps its proportions and fits in the cell item's box
	private void FitThumbnail(GalleryScrollDataCellItem cellItem)
	{
		Texture2D thumbnail = cellItem.GalleryItem.Thumbnail;
		Vector3 box = ((BoxCollider)cellItem.collider).size;
		float factor = Mathf.Min(box.x / thumbnail.width, box.y / thumbnail.height);
		cellItem.m_ThumbnailAsset.transform.localScale = new Vector3(thumbnail.width * factor, thumbnail.height * factor, 1f);
	}
}
