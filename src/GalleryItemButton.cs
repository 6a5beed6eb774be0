/*
 * A UI button that holds a reference to one gallery cell item.
 */
using UnityEngine;

public class GalleryItemButton : UIButton
{	
	public GalleryScrollDataCellItem m_CellItem;
}
