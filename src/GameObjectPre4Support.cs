using UnityEngine;

/// <summary>
/// Activation that works the same before and after Unity 4's SetActive.
/// </summary>
public static class GameObjectPre4Support
{
	public static void SetActivePre4(this GameObject gameObject, bool active)
	{
		gameObject.SetActive(active);
	}
}
