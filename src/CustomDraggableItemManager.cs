/*
 * Lets the player put jewelry stickers on the stage from a tray, either by tapping a tray cell or
 * by dragging it and dropping it. The touch-begin override picks the tray cell under the finger
 * and keeps it in m_CurrentItem. The tap, drag and drop overrides act only while that cell is set,
 * and they clear it when they finish. Tap and drop both call AddSticker, which adds one sticker
 * per full-resolution piece of the item. A tap snaps each piece to a preset transform for its
 * jewelry type. A drop places the pieces near the finger and copies only the preset rotation.
 */
using UnityEngine;
using System.Collections.Generic;
using TelraTia.Sticker;

public class CustomDraggableItemManager : DraggableItemManager 
{
	/// <summary>
	/// Tray that holds the draggable cells; a tap, or the first drag movement, hides it when it is
	/// fully shown.
	/// </summary>
	public TrayController m_JewelryTray;

    /// <summary>
    /// Tray cell hit by the current touch, set in OnItemTouchBegin; tap, drag and drop do nothing
    /// while it is null.
    /// </summary>
    private JewelryScrollDataCellItem m_CurrentItem;
    
    /// <summary>
    /// Preset transforms for each jewelry type, indexed by piece number; a piece index past the end
    /// of a list falls back to element 0, so each list used needs at least one entry.
    /// </summary>
    public List<Transform> m_NecklaceDefaultPosition = new List<Transform>();
	public List<Transform> m_EarringsDefaultPosition = new List<Transform>();
	public List<Transform> m_HeadbandDefaultPosition = new List<Transform>();
	public List<Transform> m_BraceletDefaultPosition = new List<Transform>();

	/// <summary>
	/// Only the y components of these two offsets are read, as the random vertical range for extra
	/// dragged pieces; both are 0 here.
	/// </summary>
	private static Vector3 STICKER_MIN_OFFSET = new Vector3 (100f, 0f);
	private static Vector3 STICKER_MAX_OFFSET = new Vector3 (140f, 0f);

	/// <summary>
	/// Adds every piece of a creation item to the stage, reusing the same itemContainer for each
	/// piece. The item data comes from data when given, else from m_CurrentItem, so a caller
	/// passing no data needs a current cell. Each loop pass checks capacity again, and calls
	/// OnSceneFull for each piece that can't be added.
	/// </summary>
	public void AddSticker(ItemContainer itemContainer, bool fromTap, CreationItemData data=null)
	{
        CreationItemData cData;
        if (data == null)
        {
            cData = m_CurrentItem.CreationItem;
        }
        else
        {
            cData = data;
        }

		if (cData != null)
		{
			// One pass per full-resolution piece; with FullResNumbers of 0 nothing is added.
			for (int i = 0; i < cData.FullResNumbers; i++)
			{
                // Gives each piece its own id from item index and piece number, e.g. index 7 with
                // two pieces gives "7_0" then "7_1".
                itemContainer.m_ItemId = cData.ItemIndex + "_" + i;

				if (StickerOnStageManager.Instance.CanAddStickers ()) {
					if (fromTap) {
						Transform defaultPosition = null;

						switch (cData.Type) {
						case GameConstants.eActivityType.NECKLACE:
                            // Picks the preset for this piece, e.g. with two earring presets,
                            // piece 2 gets preset 0.
                            if (i >= m_NecklaceDefaultPosition.Count)
                            {
                                defaultPosition = m_NecklaceDefaultPosition[0];
                            }
                            else{
							    defaultPosition = m_NecklaceDefaultPosition[i];
                            }
							break;
						
						case GameConstants.eActivityType.HEADBAND:
						    if (i >= m_HeadbandDefaultPosition.Count)
						    {
						        defaultPosition = m_HeadbandDefaultPosition[0];
						    }
						    else
						    {
						        defaultPosition = m_HeadbandDefaultPosition[i];
						    }
							break;
						
						case GameConstants.eActivityType.EARRINGS:
                            if (i >= m_EarringsDefaultPosition.Count)
                            {
                                defaultPosition = m_EarringsDefaultPosition[0];
                            }
                            else
                            {
                                defaultPosition = m_EarringsDefaultPosition[i];
                            }
							break;
						
						case GameConstants.eActivityType.BRACELET:
                            if (i >= m_BraceletDefaultPosition.Count)
                            {
                                defaultPosition = m_BraceletDefaultPosition[0];
                            }
                            else
                            {
                                defaultPosition = m_BraceletDefaultPosition[i];
                            }
							break;
						}
						
						// The sticker is created first, then the tap is ended, and then the new
						// item is moved, scaled and rotated to match the preset.
						DroppedItem item = StickerOnStageManager.Instance.AddStickerFromTap (itemContainer);
						
						StickerGameManager.Instance.EndStickerTap (itemContainer.gameObject, itemContainer.CurrentTouchedPosition);
						
						Vector3 pos = defaultPosition.transform.position;
						// Keeps the new item's own z so that its depth order is unchanged; only x
						// and y come from the preset.
						pos.z = item.transform.position.z;
						
						item.transform.position = pos;
						item.transform.localScale = defaultPosition.transform.localScale;
                        item.transform.localEulerAngles = defaultPosition.transform.localEulerAngles;
					
					} else {
						if (!StickerGameManager.Instance.IsInDeletionArea (itemContainer.CurrentTouchedPosition)) 
						{
							// The first piece starts where the touched tray cell is, keeping the
							// container's z.
							if (i == 0) {
								if (m_CurrentItem != null) {
									Vector3 pos = m_CurrentItem.transform.position;
									pos.z = itemContainer.transform.position.z;
									itemContainer.transform.position = pos;
								}
							} 

							else {
								// Each extra piece moves the shared container a further 128 units
								// along x, so piece 1 lands at +128 and piece 2 at +256.
								// Random.Range(0, 2) returns 0 or 1 and so picks the sign. With
								// both y bounds at 0 the vertical term is 0.
								Vector3 offSetPos = new Vector3 (
									128f,
									Random.Range (STICKER_MIN_OFFSET.y, STICKER_MAX_OFFSET.y) * (Random.Range (0, 2) == 0 ? 1 : -1),
									0f);

								itemContainer.transform.position += offSetPos;
							}

							// Same per-type preset choice as the tap path; here only its rotation
							// is applied.
							Transform defaultPosition = null;

							switch (cData.Type) {
							case GameConstants.eActivityType.NECKLACE:
                                    if (i >= m_NecklaceDefaultPosition.Count)
                                    {
                                        defaultPosition = m_NecklaceDefaultPosition[0];
                                    }
                                    else
                                    {
                                        defaultPosition = m_NecklaceDefaultPosition[i];
                                    }
								break;
							
							case GameConstants.eActivityType.HEADBAND:
                                    if (i >= m_HeadbandDefaultPosition.Count)
                                    {
                                        defaultPosition = m_HeadbandDefaultPosition[0];
                                    }
                                    else
                                    {
                                        defaultPosition = m_HeadbandDefaultPosition[i];
                                    }
								break;
							
							case GameConstants.eActivityType.EARRINGS:
                                    if (i >= m_EarringsDefaultPosition.Count)
                                    {
                                        defaultPosition = m_EarringsDefaultPosition[0];
                                    }
                                    else
                                    {
                                        defaultPosition = m_EarringsDefaultPosition[i];
                                    }
								break;
							
							case GameConstants.eActivityType.BRACELET:
                                    if (i >= m_BraceletDefaultPosition.Count)
                                    {
                                        defaultPosition = m_BraceletDefaultPosition[0];
                                    }
                                    else
                                    {
                                        defaultPosition = m_BraceletDefaultPosition[i];
                                    }
								break;
							}

							DroppedItem item = StickerOnStageManager.Instance.AddStickerDragged (itemContainer);

							item.transform.localEulerAngles = defaultPosition.transform.localEulerAngles;
						}
						else {
							OnSceneFull();
						}

						// Ends the drag for every piece, whether or not one was added.
						StickerGameManager.Instance.EndStickerDrag(itemContainer.gameObject, itemContainer.CurrentTouchedPosition);
					}
				} 
				else 
				{
					OnSceneFull();
				}
			}
		}
	}
    
    /// <summary>
    /// Runs the base handling first, then finds which child cell's 2D box collider holds the touch
    /// point. That cell becomes m_CurrentItem and is marked active, and every other cell is marked
    /// inactive. If several colliders overlap the point, the last one found wins. If none does,
    /// m_CurrentItem stays null.
    /// </summary>
    protected override void OnItemTouchBegin(ItemContainer itemContainer)
    {
        base.OnItemTouchBegin(itemContainer);
        
        JewelryScrollDataCellItem[] items = itemContainer.GetComponentsInChildren<JewelryScrollDataCellItem>();
        m_CurrentItem = null;
        foreach (JewelryScrollDataCellItem item in items)
        {   
            BoxCollider2D bc2D = item.GetComponent<BoxCollider2D>();
                                    
            if (bc2D.OverlapPoint(itemContainer.CurrentTouchedPosition)) 
            { 
                item.IsActive = true;
                m_CurrentItem = item;
                // Stops any attention pulse on the touched cell's thumbnail, such as the one
                // JewelryBoxView adds to the latest jewelry.
                PulseObject pulse = item.m_ThumbnailAsset.gameObject.GetComponent<PulseObject>();
                if(pulse != null)
                {
                    pulse.StopPulse(false);
                }
            }
            else
            {
                item.IsActive = false;
            }
        
        }
    }
    
    /// <summary>
    /// A tap on a cell adds its pieces at the preset transforms and clears the drag flag. It also
    /// closes the tray if it is fully shown. The current cell is always cleared afterwards.
    /// </summary>
    protected override void OnItemTouchTap (ItemContainer itemContainer)
    {
        if (m_CurrentItem != null)
        {
            AddSticker (itemContainer, true);
            m_IsItemDragged = false;
            
            if(m_JewelryTray != null && m_JewelryTray.State == TrayController.eTrayState.SHOWN)
            {
                m_JewelryTray.Hide();
            }
        }
        
        m_CurrentItem = null;
    }
    
    /// <summary>
    /// Drags that began outside any cell are ignored, and the base drag handling is skipped for
    /// them. The tray is hidden while m_IsItemDragged is still false.
    /// </summary>
    protected override void OnItemTouchDrag (ItemContainer itemContainer)
    {
        if (m_CurrentItem != null)
        {
            if (!m_IsItemDragged && m_JewelryTray != null && m_JewelryTray.State == TrayController.eTrayState.SHOWN)
            {
                m_JewelryTray.Hide();
            }

            base.OnItemTouchDrag(itemContainer);
        }
    }
    
    protected override void OnItemTouchCancel (ItemContainer itemContainer)
    {
        base.OnItemTouchCancel (itemContainer);
        m_CurrentItem = null;
    }
    
    /// <summary>
    /// A drop adds the pieces at the drop point using the drag placement rules, then clears the
    /// current cell.
    /// </summary>
    protected override void OnItemTouchDrop (ItemContainer itemContainer)
    {
        if (m_CurrentItem != null)
        {
            AddSticker (itemContainer, false);
            m_IsItemDragged = false;
        }

        m_CurrentItem = null;
    }
}
