using UnityEngine;

// Holds the item containers of a scroll (they are its children) and copies the one being dragged out:
// the copy takes its place in the scroll, the original is the one dragged
public class DraggableItemContainerManager : MonoBehaviour
{
	// How much nearer the camera the dragged container goes
	protected const float DRAGGABLE_ITEM_CONTAINER_ZOFFSET = 10f;

	//*************//
	// Variables
	//*************//
	#region Variables

	public ScrollItemController m_ScrollController;

	protected GameObject m_CurrentDraggableItemContainer;

	#endregion

	//*************//
	// Methods
	//*************//
	#region Methods

	public virtual void Clone(GameObject objToClone)
	{
		GameObject clone = Instantiate(objToClone) as GameObject;
		clone.name = objToClone.name;
		clone.transform.parent = transform;

		ItemContainer objToCloneItemContainer = objToClone.GetComponent<ItemContainer>();
		ItemContainer cloneItemContainer = clone.GetComponent<ItemContainer>();
		if (objToCloneItemContainer.ScrollDataItem != null)
		{
			objToCloneItemContainer.ScrollDataItem.m_ToBeDisplayed = cloneItemContainer.Item;
		}
		cloneItemContainer.DetectButtons = objToCloneItemContainer.DetectButtons;
		cloneItemContainer.ScrollController = objToCloneItemContainer.ScrollController;
		((DraggableItemContainer)cloneItemContainer).ItemContainersManager = this;

		clone.transform.localPosition = objToClone.transform.localPosition;
		Vector3 position = objToClone.transform.localPosition;
		objToClone.transform.localPosition = new Vector3(position.x, position.y, position.z - DRAGGABLE_ITEM_CONTAINER_ZOFFSET);

		if (m_ScrollController != null)
		{
			m_ScrollController.UpdateItemContainersList(ref clone, ref objToClone);
		}

		m_CurrentDraggableItemContainer = objToClone;
	}

	#endregion
}
