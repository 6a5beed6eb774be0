/*
 * Duplicates a bead item container when a drag starts. The copy takes the original's place in the
 * parent and in the scroll list, and the original moves by a z offset and becomes the current
 * draggable item. When the source has scroll data, the copy also receives the button,
 * scroll-controller and manager links, and the bead state is copied through Bead.Clone.
 */
using UnityEngine;

public class BeadDraggableItemContainerManager : DraggableItemContainerManager
{
	public override void Clone(GameObject objToClone)
	{
		if (objToClone != null)
		{
			GameObject clone = Instantiate(objToClone) as GameObject;

			if (clone != null)
			{
				// Keeps the source name so the copy is not named with the default clone suffix.
				clone.name = objToClone.name;
				clone.transform.parent = transform;

				ItemContainer objToCloneItemContainer = objToClone.GetComponent<ItemContainer>();

				// Assumes the source object has an ItemContainer; the links are copied only when
				// it carries scroll data.
				if (objToCloneItemContainer.ScrollDataItem != null)
				{
					ItemContainer cloneItemContainer = clone.GetComponent<ItemContainer>();

					// The scroll data entry now points at the copy's item, so the copy stands in
					// for the original in the list.
					objToCloneItemContainer.ScrollDataItem.m_ToBeDisplayed = cloneItemContainer.Item;

					cloneItemContainer.DetectButtons = objToCloneItemContainer.DetectButtons;
					cloneItemContainer.ScrollController = objToCloneItemContainer.ScrollController;

					Bead cloneBead = cloneItemContainer.Item.GetComponent<Bead>();
					Bead objToCloneBead = objToCloneItemContainer.Item.GetComponent<Bead>();

					if (null != cloneBead && null != objToCloneBead)
					{
						// Copies the enabled flag and initial scale, plus custom fields when both
						// beads are CustomBeads.
						objToCloneBead.Clone(ref cloneBead);
					}

					if (cloneItemContainer is DraggableItemContainer && objToCloneItemContainer is DraggableItemContainer)
					{
						(cloneItemContainer as DraggableItemContainer).ItemContainersManager = (objToCloneItemContainer as DraggableItemContainer).ItemContainersManager;
					}
				}

				clone.transform.localPosition = objToClone.transform.localPosition;
				// The original keeps its x and y, and its z drops by
				// DRAGGABLE_ITEM_CONTAINER_ZOFFSET, which separates it in depth from the copy that
				// now sits at its old position.
				objToClone.transform.localPosition = new Vector3(objToClone.transform.localPosition.x, objToClone.transform.localPosition.y, objToClone.transform.localPosition.z - DRAGGABLE_ITEM_CONTAINER_ZOFFSET);

				if (m_ScrollController != null)
				{
					m_ScrollController.UpdateItemContainersList(ref clone, ref objToClone);
				}

				// The original object, not the copy, becomes the container being dragged.
				m_CurrentDraggableItemContainer = objToClone;
			}
		}
	}
}
