// Stand-in for the studio's cross-promotion service (MoreAppsManager): the "more apps" button is not shown,
// its showing and hiding are printed.
using UnityEngine;

public class MoreAppsManager
{
	public const string PREFAB_LOCATION = "Prefabs/MoreApps/MoreAppsButtonInGame";

	public static class MoreAppsLocation
	{
		public const string InGame = "InGame";
	}

	private static MoreAppsManager m_Instance = null;

	public static MoreAppsManager Instance
	{
		get { if (m_Instance == null) { m_Instance = new MoreAppsManager(); } return m_Instance; }
	}

	public void ShowMoreAppsButton(string location, string prefabPath, int buttonVariant = 0)
	{
		Debug.Log("MoreApps: show button at " + location + " (" + prefabPath + ")");
	}

	public void HideMoreAppsButton()
	{
		Debug.Log("MoreApps: hide button");
	}
}
