using UnityEngine;

// An item container whose item is dragged out of the scroll: on the first drag move its manager copies it
// (the copy takes its place in the scroll), then it follows the touch until its release, the drop
public class DraggableItemContainer : ItemContainer
{
	//*************//
	// Variables
	//*************//
	#region Variables

	private bool m_HasBeenCloned;
	private DraggableItemContainerManager m_ItemContainersManager;
	private Vector3 m_DragOffset;

	#endregion

	//*************//
	// Properties
	//*************//
	#region Properties

	// True once this container was copied back into the scroll and dragged out of it
	public bool HasBeenCloned
	{
		get { return m_HasBeenCloned; }
	}

	public DraggableItemContainerManager ItemContainersManager
	{
		get { return m_ItemContainersManager; }
		set { m_ItemContainersManager = value; }
	}

	#endregion

	//*************//
	// Methods
	//*************//
	#region Methods

	protected override void StartDrag()
	{
		if (!m_HasBeenCloned && m_ItemContainersManager != null)
		{
			m_ItemContainersManager.Clone(gameObject);
			m_HasBeenCloned = true;
		}

		m_DragOffset = transform.position - (Vector3)CurrentTouchedPosition;
		m_DragOffset.z = 0f;
	}

	protected override void Drag()
	{
		Vector3 position = (Vector3)CurrentTouchedPosition + m_DragOffset;
		position.z = transform.position.z;
		transform.position = position;
	}

	protected override void Drop()
	{
		// Out of the scroll now: it takes no more touches
		if (m_HasBeenCloned)
		{
			UnregisterTouch();
		}
	}

	#endregion
}
