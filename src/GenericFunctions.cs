using UnityEngine;
using System.Collections.Generic;

// Helpers shared by the views and managers of the game
public static class GenericFunctions
{
	//*************//
	// Variables
	//*************//
	#region Variables

	private const string CLONE_SUFFIX = "(Clone)";
	private const string NO_WIFI_LOC_KEY = "NO_WIFI_TEXT";

	#endregion

	//*************//
	// Flow
	//*************//
	#region Flow

	// Opens the message box popup through the given flow action, with the message and the type in its parameters
	public static void ShowMessageBox(string message, MessageBoxPopup.eMessageBoxType type, string action)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add(MessageBoxPopup.MESSAGE_PARAMETER_KEY, message);
		parameters.Add(MessageBoxPopup.TYPE_PARAMETER_KEY, type);
		FlowManager.Instance.TriggerAction(action, parameters);
	}

	public static void ShowNoWifiPopup()
	{
		ShowMessageBox(LocalizationManager.Instance.GetLocalizedString(NO_WIFI_LOC_KEY), MessageBoxPopup.eMessageBoxType.Ok, GameConstants.FLOW_ACTION_GO_TO_MESSAGE_BOX_POPUP);
	}

	// Opens the store for the pack of a locked item; returns whether it did
	public static bool GoToStoreIfLocked(string itemId)
	{
		if (LockableItem.IsItemUnlocked(itemId))
		{
			return false;
		}

		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add(GameConstants.FLOW_PRODUCT_PARAMETER_KEY, PackDefinition.Instance.GetPackForItem(itemId).ToString());
		parameters.Add(GameConstants.FLOW_STORE_ITEM_ID_KEY, itemId);
		FlowManager.Instance.TriggerAction(GameConstants.FLOW_ACTION_GO_TO_STORE_POPUP, parameters);
		return true;
	}

	// The parents page is disabled in this game (GameConstants.PARENTS_PAGE_ENABLED)
	public static void GoToParentPage()
	{
	}

	// Whether photo mode can get a picture: from a camera of the device or from its photo library
	public static bool PicturesAvailableOForPhotoMode()
	{
		return PhotoModule.GetNumberOfCamerasOnDevice() > 0 || !PhotoModule.IsDeviceLibraryResricted();
	}

	// The next reward of the current activity, null when all of them are unlocked
	public static string GetCurrentChallenge()
	{
		string rewardKey = GameConstants.REWARD_KEYS[PersistantObjetManager.Instance.ActivityType];
		int unlockedCount = RewardItemManager.Instance.GetRewardsUnlockedCount(rewardKey);
		if (unlockedCount >= RewardItemManager.Instance.GetRewardsCount(rewardKey))
		{
			return null;
		}
		return RewardItemManager.Instance.GetRewardID(rewardKey, unlockedCount);
	}

	#endregion

	//*************//
	// Objects
	//*************//
	#region Objects

	public static void SetLayerOnObjectAndAllChildren(GameObject obj, int layer)
	{
		foreach (Transform child in obj.GetComponentsInChildren<Transform>(true))
		{
			child.gameObject.layer = layer;
		}
	}

	public static string FixClonedObjectName(string name)
	{
		return name.Replace(CLONE_SUFFIX, string.Empty);
	}

	public static bool SpriteExistsInAtlas(BudgeSpriteAtlasData atlas, string spriteName)
	{
		return atlas != null && atlas.m_SpriteNames.Contains(spriteName);
	}

	#endregion
}
