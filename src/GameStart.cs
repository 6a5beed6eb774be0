using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The start of the game, held by the first scene: creates the managers, registers the store's products,
/// initialises analytics, rewards and saved state, then opens the first view (INTRO_VIDEO).
/// </summary>
public class GameStart : MonoBehaviour
{
	//*************//
	// Variables
	//*************//
	#region Variables

	private const string FLURRY_KEY = "YOUR_FLURRY_KEY";
	private const string START_ACTION = "START";

	#endregion

	//*************//
	// Methods
	//*************//
	#region Methods

	private void Start()
	{
		CameraManager camera = CameraManager.Instance;
		FlowManager flow = FlowManager.Instance;
		PersistantObjetManager persistant = PersistantObjetManager.Instance;
		AudioManager audio = AudioManager.Instance;
		VOController vo = VOController.Instance;

		List<string> paidPacks = GameConstants.PAID_PACKS.ConvertAll(pack => pack.ToString());
		foreach (string packName in paidPacks)
		{
			InAppStore.Instance.RegisterProduct(packName);
		}
		InAppStore.Instance.RegisterProduct(GameConstants.ALL_PACKS, paidPacks);

		FlurryTracking_Android.Initialize(FLURRY_KEY);
		RewardItemManager.Instance.Initialize();
		GalleryItemManager gallery = GalleryItemManager.Instance;
		JewelryCreationItemManager jewelry = JewelryCreationItemManager.Instance;
		BeadCreationItemManager beads = BeadCreationItemManager.Instance;

		flow.TriggerAction(START_ACTION);
	}

	private void OnApplicationPause(bool pause)
	{
		FlurryTracking_Android.OnApplicationPause(pause);
	}

	private void OnApplicationQuit()
	{
		FlurryTracking_Android.OnApplicationQuit();
	}

	private void OnDestroy()
	{
		FlurryTracking_Android.Cleanup();
	}

	#endregion
}
