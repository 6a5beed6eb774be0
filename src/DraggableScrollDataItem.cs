using UnityEngine;

// A scroll entry whose item can be dragged out of the scroll
public class DraggableScrollDataItem : ScrollDataItem
{
	//*************//
	// Variables
	//*************//
	#region Variables

	// Shape of the collider of the container that shows this item
	public BoxCollider m_ItemCollider;

	#endregion
}
