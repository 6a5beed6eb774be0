using UnityEngine;

// The photo album's tray: a tap on one of its photos hands the photo's data to m_OnGalleryItemTapAction.
public class GalleryTray : ItemManager
{
	public delegate void OnGalleryItemTap(GalleryItemData galleryItem);

	public OnGalleryItemTap m_OnGalleryItemTapAction;

	protected override void OnItemTouchTap(ItemContainer itemContainer)
	{
		base.OnItemTouchTap(itemContainer);

		// A cell may hold several photos: take the one under the touch.
		foreach (GalleryScrollDataCellItem item in itemContainer.GetComponentsInChildren<GalleryScrollDataCellItem>())
		{
			Bounds bounds = item.collider.bounds;
			Vector3 touchedPosition = itemContainer.CurrentTouchedPosition;
			touchedPosition.z = bounds.center.z;
			if (bounds.Contains(touchedPosition))
			{
				if (m_OnGalleryItemTapAction != null)
				{
					m_OnGalleryItemTapAction(item.GalleryItem);
				}
				break;
			}
		}
	}
}
