/*
 * Shows one creation item's thumbnail on a renderer. The thumbnail is scaled to fit inside this
 * object's 2D collider while keeping the texture's aspect ratio. The class also carries an active
 * flag, which the drag manager reads to decide which items to destroy.
 */
using UnityEngine;

public class JewelryScrollDataCellItem : Observer
{	
	public Renderer m_ThumbnailAsset;
	
	protected CreationItemData m_CreationItem;
	protected bool m_IsActive;
    private static readonly Vector3 m_BraceletRotation = new Vector3(0.0f, 0.0f, 250.0f);
	public CreationItemData CreationItem
	{
		get
		{
			return m_CreationItem;
		}
		set
		{
			m_CreationItem = value;
		}
	}

	public bool IsActive
	{
		get
		{
			return m_IsActive;
		}
		set
		{
			m_IsActive = value;
		}
	}

	public virtual void SetGalleryItem(CreationItemData creationItem)
	{	
		m_CreationItem = creationItem;

		if (m_CreationItem != null && m_ThumbnailAsset != null && m_ThumbnailAsset.material != null )
		{
			// The thumbnail is loaded before its width and height are read for scaling.
			m_CreationItem.LoadThumbnail(false);

			var collider = this.GetComponent<Collider2D>();

			//Let's update the ratio using the texture dimensions but modifying the collider proportion to keep all the picture simple
			float newRatioX = m_CreationItem.Thumbnail.width;
			float newRatioY = m_CreationItem.Thumbnail.height;
			float realRatioX = collider.bounds.size.x;
			float realRatioY = collider.bounds.size.y;
			
			// Each pass shrinks both axes in proportion to one axis's overflow. A 400x200
			// thumbnail in a 100x100 collider becomes 100x50 after the x pass, and the y pass
			// leaves it alone because 50 fits. Mathf.Sign(0) is 1, so an exact fit enters the
			// branch but subtracts nothing.
			float excess = newRatioX - realRatioX;
			if(Mathf.Sign(excess)>0)
			{
				newRatioY -= ((excess*newRatioY)/newRatioX);
				newRatioX -= excess;
			}
			
			excess = newRatioY - realRatioY;
			if(Mathf.Sign(excess)>0)
			{
				newRatioX -= ((excess*newRatioX)/newRatioY);
				newRatioY -= excess;
			}
			
			Vector3 newScale = new Vector3(newRatioX, newRatioY, 1);
			
			m_ThumbnailAsset.transform.localScale = newScale;
			// Renderer.material gives this renderer its own material instance, so the texture
			// change does not reach other items.
			m_ThumbnailAsset.material.mainTexture = m_CreationItem.Thumbnail;

	        if (m_CreationItem.Type == GameConstants.eActivityType.BRACELET)
	        {
	            this.m_ThumbnailAsset.transform.localEulerAngles = m_BraceletRotation;
	        }
		}
	}
}
