using UnityEngine;

namespace TelraTia.Sticker
{
	// An item manager whose items are dragged out of their scroll onto the sticker stage
	public class DraggableItemManager : ItemManager
	{
		//*************//
		// Variables
		//*************//
		#region Variables

		// Set on the first drag move of an item, cleared when the touch turns into a scroll
		protected bool m_IsItemDragged = false;

		#endregion

		//*************//
		// Methods
		//*************//
		#region Methods

		protected override void OnItemTouchDrag(ItemContainer itemContainer)
		{
			base.OnItemTouchDrag(itemContainer);
			m_IsItemDragged = true;
		}

		protected override void OnItemTouchCancel(ItemContainer itemContainer)
		{
			base.OnItemTouchCancel(itemContainer);
			m_IsItemDragged = false;
		}

		// The stage takes no more stickers (or the sticker was dropped on the deletion area)
		protected void OnSceneFull()
		{
			Debug.Log("DraggableItemManager: the sticker was not put on the stage");
		}

		#endregion
	}
}
