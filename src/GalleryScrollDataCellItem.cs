using UnityEngine;

public class GalleryScrollDataCellItem : MonoBehaviour
{
	public Renderer m_ThumbnailAsset;

	protected GalleryItemData m_GalleryItem;

	public GalleryItemData GalleryItem
	{
		get
		{
			return m_GalleryItem;
		}
	}

	public virtual void SetGalleryItem(GalleryItemData galleryItem)
	{
		m_GalleryItem = galleryItem;

		if (m_GalleryItem != null && m_ThumbnailAsset != null)
		{
			m_ThumbnailAsset.material.mainTexture = m_GalleryItem.Thumbnail;
		}
	}
}
