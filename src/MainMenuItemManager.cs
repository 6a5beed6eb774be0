/*
 * Handles main menu scroll input. A tap routes the flow to jewelry creation, the photo album, or
 * photo mode or the jewelry box. A snap reports to the payoff component, and each drag gesture
 * plays one random scroll sound. Every flow action triggered here is preceded by a voice line and
 * carries the wait-for-voice flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainMenuItemManager : ItemManager
{
	private const string CREATION_SCENE_FLOW_ACTION = "GO_TO_CHAIN_VIEW";
	private const string PHOTO_ALBUM_FLOW_ACTION = "GO_TO_GALLERY";
	
	public ScrollDataItem m_NecklaceActivity;
	public ScrollDataItem m_HeadbandActivity;
	public ScrollDataItem m_EarringsActivity;
	public ScrollDataItem m_BraceletActivity;
	public ScrollDataItem m_PhotoAlbumActivity;

	[SerializeField]
	private List<AudioClip> m_ScrollSFX;
	private bool m_CanPlayScrollSFX;

	protected override void OnItemTouchTap(ItemContainer itemContainer)
	{
		base.OnItemTouchTap(itemContainer);

		Dictionary<string, object> data = new Dictionary<string, object>();

		// The scroll data item's id is checked before any activity comparison. A pane with this id
		// goes to photo mode even if its item matches an activity field.
		if(itemContainer.ScrollDataItem.m_ItemId == "PhotoDressUp")
		{
			GoToPhotoMode();
		}
		else if (itemContainer.Item == m_NecklaceActivity.m_ToBeDisplayed || itemContainer.Item == m_HeadbandActivity.m_ToBeDisplayed || itemContainer.Item == m_EarringsActivity.m_ToBeDisplayed || itemContainer.Item == m_BraceletActivity.m_ToBeDisplayed)
		{
			// Nothing below runs when this returns true. Otherwise the chosen activity type is
			// stored on the persistent manager, and then the chain view action fires.
			if(!GenericFunctions.GoToStoreIfLocked(itemContainer.m_ItemId))
			{
				if(itemContainer.Item == m_NecklaceActivity.m_ToBeDisplayed)
				{
					Telemetry.InGameResult_Necklace();
					PersistantObjetManager.Instance.ActivityType = GameConstants.eActivityType.NECKLACE;
					VOController.Instance.PlayVO(new VOController.sVOInfo("Mainmenu/EvmevanJP_MainMenu_Necklace"));
				}
				else if(itemContainer.Item == m_HeadbandActivity.m_ToBeDisplayed)
				{
					Telemetry.InGameResult_Headband();
					PersistantObjetManager.Instance.ActivityType = GameConstants.eActivityType.HEADBAND;
					VOController.Instance.PlayVO(new VOController.sVOInfo("Mainmenu/EvmevanJP_MainMenu_Headband"));
				}
				else if(itemContainer.Item == m_EarringsActivity.m_ToBeDisplayed)
				{
					Telemetry.InGameResult_Earrings();
					PersistantObjetManager.Instance.ActivityType = GameConstants.eActivityType.EARRINGS;
					VOController.Instance.PlayVO(new VOController.sVOInfo("Mainmenu/EvmevanJP_MainMenu_Earrings"));
				}
				else if(itemContainer.Item == m_BraceletActivity.m_ToBeDisplayed)
				{
					Telemetry.InGameResult_Bracelet();
					// Only the bracelet also logs a step-one telemetry event alongside its result
					// event.
					Telemetry.InGameStep01_Bracelet();
					PersistantObjetManager.Instance.ActivityType = GameConstants.eActivityType.BRACELET;
					VOController.Instance.PlayVO(new VOController.sVOInfo("Mainmenu/EvmevanJP_MainMenu_Bracelet"));
				}
				// This flag is added after whichever of the four activity branches ran, so all
				// four share one flow action.
				data.Add(GameConstants.FLOW_MAIN_MENU_WAIT_FOR_VO_KEY, true);
				FlowManager.Instance.TriggerAction(CREATION_SCENE_FLOW_ACTION, data);
			}
		}
		else if (itemContainer.Item == m_PhotoAlbumActivity.m_ToBeDisplayed)
		{
			VOController.Instance.PlayVO(new VOController.sVOInfo("Mainmenu/EvmevanJP_MainMenu_PhotoAlbum"));
			data.Add(GameConstants.FLOW_MAIN_MENU_WAIT_FOR_VO_KEY, true);
			FlowManager.Instance.TriggerAction(PHOTO_ALBUM_FLOW_ACTION, data);
		}
	}

	protected override void OnItemSnap(ScrollDataItem dataItem)
	{
		base.OnItemSnap(dataItem);

		// This needs a MainMenuPayoff on the same object. That component ignores the call unless a
		// payoff sequence is running.
		GetComponent<MainMenuPayoff>().SlidingToCreatePanelDone();
	}

	protected override void OnScrollTouchBegin(ScrollTouchController scrollTouchController)
	{
		base.OnScrollTouchBegin (scrollTouchController);

		// Arms the scroll sound for this gesture. The first move plays it and disarms it, so each
		// touch plays at most one clip.
		m_CanPlayScrollSFX = true;
	}

	protected override void OnScrollTouchMove(ScrollTouchController scrollTouchController)
	{
		base.OnScrollTouchMove (scrollTouchController);

		if (m_CanPlayScrollSFX && (m_ScrollSFX.Count > 0))
		{
			// The int overload excludes the maximum, so 3 clips give indexes 0 to 2.
			int randomIdx = Random.Range(0, m_ScrollSFX.Count);
			AudioManager.Instance.PlaySFX(m_ScrollSFX[randomIdx]);

			m_CanPlayScrollSFX = false;
		}
	}

	private void GoToPhotoMode()
	{
		//always trigger vo for Jewelry Box
		VOController.Instance.PlayVO(new VOController.sVOInfo("Mainmenu/EvmevanJP_MainMenu_JewelryBox"));
		
		Dictionary<string, object> data = new Dictionary<string, object>(); 
		data.Add(GameConstants.FLOW_MAIN_MENU_WAIT_FOR_VO_KEY, true);
		
		// The voice line plays either way. Only the destination depends on whether pictures are
		// available.
		if(GenericFunctions.PicturesAvailableOForPhotoMode())
		{
			FlowManager.Instance.TriggerAction(GameConstants.FLOW_ACTION_GO_TO_PHOTO_MODE, data);
		}
		else
		{
			FlowManager.Instance.TriggerAction(GameConstants.FLOW_ACTION_GO_TO_JEWELRY_BOX, data);
		}
	}
}
