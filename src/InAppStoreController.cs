// The studio's store controller: tells whether the user bought a paid pack or the bundle, as the billing service
// (InAppStore) knows it.
public class InAppStoreController
{
	private static InAppStoreController m_Instance = null;

	public static InAppStoreController Instance
	{
		get { if (m_Instance == null) { m_Instance = new InAppStoreController(); } return m_Instance; }
	}

	public bool HasUserPurchasedProducts()
	{
		foreach (PackDefinitionData pack in GameConstants.PAID_PACKS)
		{
			if (InAppStore.Instance.IsProductUnlocked(pack.ToString()))
			{
				return true;
			}
		}
		return InAppStore.Instance.IsProductUnlocked(GameConstants.ALL_PACKS);
	}
}
