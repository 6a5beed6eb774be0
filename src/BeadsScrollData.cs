// The beads tray's data (stock beads, rewards and the player's custom beads), built by BeadsView.LoadScrollData.
public class BeadsScrollData : ScrollData
{
	// The beads got their ids after their LockableItem woke up (custom beads are cloned from a template):
	// give each its pack and lock state again.
	public void RefreshBeads()
	{
		foreach (ScrollDataItem item in m_ComponentList)
		{
			LockableItem lockableItem = item.GetComponent<LockableItem>();
			if (lockableItem != null)
			{
				lockableItem.UpdatePackName();
				lockableItem.UpdateIcon();
			}
		}
	}
}
