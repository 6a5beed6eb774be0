/*
 * Lifts an item container out of a scrolling tray for dragging. It duplicates the container,
 * leaves the copy in the tray at the same spot, and records the original as the current draggable.
 * Links from the scroll data item, buttons, scroll controller and container manager are carried
 * over to the copy. Each jewelry cell item in the copy gets its source's creation data and pulse
 * state. The original is then reparented to the current view and keeps only its active cell items.
 */
using UnityEngine;

public class JewelryDraggableItemContainerManager : DraggableItemContainerManager
{
    public override void Clone(GameObject objToClone)
    {
        if (objToClone != null)
        {
            ItemContainer itemContainer = objToClone.GetComponent<ItemContainer>();

            GameObject clone = Instantiate(objToClone) as GameObject;
            if (clone != null)
            {
                clone.name = objToClone.name;
                clone.transform.parent = this.transform;

                // Only when the source has a scroll data item is that item pointed at the copy's
                // Item and the copy wired to the same buttons and controller.
                if (itemContainer.ScrollDataItem != null)
                {
                    ItemContainer newItemContainer = clone.GetComponent<ItemContainer>();
                    itemContainer.ScrollDataItem.m_ToBeDisplayed = newItemContainer.Item;
                	newItemContainer.DetectButtons  = itemContainer.DetectButtons;
                	newItemContainer.ScrollController = itemContainer.ScrollController;

                    if (newItemContainer is DraggableItemContainer && itemContainer is DraggableItemContainer)
                    {
                        (newItemContainer as DraggableItemContainer).ItemContainersManager = (itemContainer as DraggableItemContainer).ItemContainersManager;
                    }
                }

                // The copy takes over the tray slot. The original moves by the offset along z, so
                // the two no longer share one depth.
                clone.transform.localPosition = objToClone.transform.localPosition;
                objToClone.transform.localPosition = new Vector3(objToClone.transform.localPosition.x, objToClone.transform.localPosition.y, objToClone.transform.localPosition.z - DRAGGABLE_ITEM_CONTAINER_ZOFFSET);

                if (m_ScrollController != null)
                {
                    // Both objects are passed by reference to the controller's container-list
                    // update before the original becomes the current draggable.
                    m_ScrollController.UpdateItemContainersList(ref clone, ref objToClone);
                }

                m_CurrentDraggableItemContainer = objToClone;
            }

            // The clone is an instantiated copy of the same hierarchy, so index i in both arrays
            // pairs each source item with its own copy.
            JewelryScrollDataCellItem[] scrollDataItemsToBeUpdated = itemContainer.GetComponentsInChildren<JewelryScrollDataCellItem>();
            JewelryScrollDataCellItem[] scrollDataItemsUpdated = clone.GetComponentsInChildren<JewelryScrollDataCellItem>();

            for (int i = 0; i < scrollDataItemsToBeUpdated.Length; i++)
            {
                scrollDataItemsUpdated[i].CreationItem = scrollDataItemsToBeUpdated[i].CreationItem;
                if (!scrollDataItemsToBeUpdated[i].IsActive)
                {
                    // Destroy takes effect at the end of the frame, so the source item's thumbnail
                    // can still be read below in this iteration. Inactive items are dropped from
                    // the dragged original only.
                    Destroy(scrollDataItemsToBeUpdated[i].gameObject);
                }

                PulseObject newPulseObject = scrollDataItemsUpdated[i].m_ThumbnailAsset.gameObject.GetComponent<PulseObject>();
                PulseObject oldPulseObject = scrollDataItemsToBeUpdated[i].m_ThumbnailAsset.gameObject.GetComponent<PulseObject>();

                if ( null != newPulseObject && null != oldPulseObject)
                {
                    oldPulseObject.Clone(ref newPulseObject);
                }
            }

            // The original leaves the tray last, after all links and per-item data have been
            // copied from it.
            objToClone.transform.parent = FlowManager.Instance.CurrentView.transform;
        }
    }
}
