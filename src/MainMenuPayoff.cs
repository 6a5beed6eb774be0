/*
 * Stages a payoff for the newest gallery photo. The photo is shown large with confetti, then after
 * an optional flash it moves, scales and turns onto its gallery thumbnail. The menu then scrolls
 * to the pane tied to the first new reward. StartPayoffSequence blocks touches and hides menu
 * buttons. OutroPayoffSequence, TransitionPhotoOut and SlideToCreatePane follow in turn, with
 * FlashComplete in between when a flash exists. FinishSequence ends the sequence, either directly
 * when no pane matches or through SlidingToCreatePanelDone on the next snap, which also plays
 * reward animations.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TelraTia.Extensions;
using ChartboostSDK;
 
public class MainMenuPayoff : Observer
{
	private const string CONFETTI_PREFAB = "Prefabs/Confetti/Payoff/ConfettiMaker"; 	//this prefab is only for the Rewards we get from the photo mode
	private const float TRANSITION_OUT_SECONDS = 0.8f;
	private const float CONFETTI_DURATION = 2f;
    private const string PHOTOBOOK_PANE_ID = "PhotoBook";
	private const float AUTO_SCROLL_VELOCITY = 1500f;
	private const float WAIT_TIME_BEFORE_AUTO_SCROLL = 1f;

	private bool m_IsPayoffPlaying;

	public GameObject m_ParentsCorner;
    public GameObject m_PrivacyPolicy;
    public GameObject m_SettingsButton;
    public TouchBlocker m_PayoffTouchBlocker;
    public ScrollItemController m_ScrollItemController;
	public AudioClip RewardAnimationSFX;
	public AudioClip m_ConfettiAmbiance;
	public Renderer m_Photo;
	private GalleryScrollDataCellItem m_TargetItem;
	private ConfettiMaker m_Confetti;

	[SerializeField]
	private CameraFlash m_Flash;

	private readonly List<string> PHOTO_FEEDBACK_VOS = new List<string> {
		"FriendshipAlbum/EvmevanJP_JewelryBox_PhotoComplete1", 
		"FriendshipAlbum/EvmevanJP_JewelryBox_PhotoComplete2", 
		"FriendshipAlbum/EvmevanJP_JewelryBox_PhotoComplete3"
	};
	private static Vector3 PHOTO_PAYOFF_POSITION = new Vector3(0f, 0f, -20f);
	/// <summary>
	/// This index is static, so the feedback voice rotation continues across instances: 0, 1, 2,
	/// then back to 0.
	/// </summary>
	private static int m_FeedbackVOIndex = 0;

	public bool EnableTouchBlocker { 
		set {
			m_PayoffTouchBlocker.gameObject.SetActive(value);
		}
	}

	public void StartPayoffSequence(GalleryScrollDataCellItem targetItem)
	{
		m_IsPayoffPlaying = true;
		EnableTouchBlocker = true;
		m_TargetItem = targetItem;
		VOController.Instance.StopVO();

		// The photo comes from the last stored gallery item. targetItem only serves as the object
		// hidden meanwhile and as the destination of the flight out.
		int lastItemIndex = GalleryItemManager.Instance.GalleryItems.Count - 1;
		GalleryItemData lastStoredGalleryItem = GalleryItemManager.Instance.GetGalleryItem(lastItemIndex);
		// The copy outlives the full-resolution texture released just below, and TimedDestroy
		// destroys it at the end.
		var texCopy = Instantiate(lastStoredGalleryItem.FullRes) as Texture2D;

		//Properly dispose off memory used by this sprite
		GalleryItemManager.Instance.GetGalleryItem(lastItemIndex).CleanFullRes();
		
		m_Photo.gameObject.SetActive(true);
		m_Photo.material.mainTexture = texCopy;
		m_Photo.transform.position = PHOTO_PAYOFF_POSITION;
		m_Photo.transform.localEulerAngles = Vector3.zero;
		m_Photo.transform.localScale = new Vector3(texCopy.width, texCopy.height, 1.0f);
		
		int layerGUI = LayerMask.NameToLayer("GUI");
		// Passing true includes inactive children, so they are already on the GUI layer when they
		// are shown.
		Transform[] trans = m_Photo.GetComponentsInChildren<Transform>(true);
		foreach(Transform t in trans) {
			t.gameObject.layer = layerGUI; //set all the children the same layer
		}

		m_TargetItem.gameObject.SetActive(false);

		InstantiateConfetti(CONFETTI_PREFAB);

		m_ParentsCorner.SetActive(false);
		m_PrivacyPolicy.SetActive(false);
		m_SettingsButton.SetActive(false);

		MoreAppsManager.Instance.HideMoreAppsButton();
		
		if (null != m_Flash)
		{
			// When the flash ends, FlashComplete starts the transition. Without a flash,
			// OutroPayoffSequence starts it itself.
			m_Flash.m_FlashCompleted += FlashComplete;
		}
		this.StartStoppableCoroutine(OutroPayoffSequence());
	}

	public void SlidingToCreatePanelDone()
	{
		// OnItemSnap calls this on every snap, so the flag limits the work to snaps while a payoff
		// is running.
		if (m_IsPayoffPlaying)
		{
			// This is read before AnimatedRewards calls ClearNewMainMenuRewardedItems, so the
			// check below still sees rewards from this payoff.
			bool hasNewRewards = RewardItemManager.Instance.NewMainMenuRewardedItems.Count > 0;
			FinishSequence();
			AnimatedRewards();
			if (RewardItemManager.Instance.AllItemsRewarded)
			{
				// If the player has completed the game, show confetti after the animated reward items shimmer/glow.
				if (hasNewRewards)
				{
					InstantiateConfetti(CONFETTI_PREFAB);
					ConfettiPayoff();
				}
			}
		}
	}

	private void FinishSequence()
	{
		m_IsPayoffPlaying = false;
		EnableTouchBlocker = false;

		m_ParentsCorner.SetActive(true);
         m_PrivacyPolicy.SetActive(true);
         m_SettingsButton.SetActive(true);

        MoreAppsManager.Instance.ShowMoreAppsButton(GameConstants.MORE_APPS_LOCATION_MAIN_MENU, GameConstants.MORE_APPS_BUTTON_MAIN_MENU_PREFAB_PATH, 0);

        AudioManager.Instance.CustomPlayMusic(GameConstants.MAIN_MENU_MUSIC_PATH, true);
        
        // Requests an interstitial ad for the main-menu location each time a payoff finishes.
        Chartboost.showInterstitial(GameConstants.CHARTBOOST_LOCATION_MAIN_MENU);
   }
	
	private void FlashComplete()
	{
		this.StartStoppableCoroutine(TransitionPhotoOut(TRANSITION_OUT_SECONDS));
	}

	public void AnimatedRewards()
	{
		// for reward anim in main menu, child of animated reward item can call Play on rewardanim
		foreach (string rewardID in RewardItemManager.Instance.NewMainMenuRewardedItems)
		{
			// Each new reward ID is checked against every active reward item under the scroll
			// controller. A reward shown on several items animates on all of them.
			foreach (MainMenuRewardItem menuRewardItem in m_ScrollItemController.GetComponentsInChildren<MainMenuRewardItem>())
			{
				if (RewardItemManager.Instance.GetRewardID(menuRewardItem.m_RewardKey, menuRewardItem.m_RewardIndex) == rewardID)
				{
					menuRewardItem.PlayRewardAnimation();
				}
			}
		}

		// once menu rewards are played, clear them
		RewardItemManager.Instance.ClearNewMainMenuRewardedItems();
	}

	// coroutines

	private IEnumerator OutroPayoffSequence()
	{
		// Confetti runs for CONFETTI_DURATION, the same 2 seconds the photo stays up before the
		// flash.
		ConfettiPayoff();
		if (m_ConfettiAmbiance != null)
		{
			AudioManager.Instance.PlaySFX(m_ConfettiAmbiance);
		}

		// Leave the payed-off photo up for a spell before moving again...
		yield return new WaitForSeconds(CONFETTI_DURATION);

		if ( null != m_Flash )
		{
			m_Flash.CameraFlashStart();
			AudioManager.Instance.PlaySFX(GameConstants.CAMERA_FLASH_SFX_PATH, false, 0.0f);
		}
		else
		{
			this.StartStoppableCoroutine(TransitionPhotoOut(TRANSITION_OUT_SECONDS));
		}
	}

	private IEnumerator TransitionPhotoOut(float seconds) 
	{
		// Move, scale, rotate and destroy share one duration. The photo reaches the target just as
		// it is destroyed and the thumbnail is shown again.
		StartCoroutine(Reposition(m_Photo.transform.position, m_TargetItem.transform.position, seconds));

		this.StartStoppableCoroutine(Scale(m_Photo.transform.localScale, m_TargetItem.transform.localScale, seconds));
		
		this.StartStoppableCoroutine(Rotate(m_Photo.transform.localEulerAngles, m_TargetItem.transform.localEulerAngles, seconds));
		StartCoroutine(TimedDestroy(m_Photo.gameObject, seconds));

		VOController.Instance.PlayVO(new VOController.sVOInfo(PHOTO_FEEDBACK_VOS[m_FeedbackVOIndex]));
		m_FeedbackVOIndex = (m_FeedbackVOIndex + 1) % PHOTO_FEEDBACK_VOS.Count;

		yield return new WaitForSeconds(TRANSITION_OUT_SECONDS);

		StartCoroutine(SlideToCreatePane());
	}

	private void ConfettiPayoff()
	{
		this.StartStoppableCoroutine(TimedConfetti(0f, CONFETTI_DURATION));
	}

	private IEnumerator TimedConfetti(float delay, float duration)
	{
		yield return new WaitForSeconds(delay);
		// m_Confetti is read when the coroutine runs, so it acts on whatever InstantiateConfetti
		// created last.
		m_Confetti.Begin();
		yield return new WaitForSeconds(duration);
		m_Confetti.End();
	}

	private IEnumerator Scale(Vector3 from, Vector3 to, float duration) 
	{
		float elapsed = 0f;
		while (elapsed < duration) 
		{
			elapsed += Time.deltaTime;
			float progress = (elapsed / duration);
			// Quadratic ease-in: halfway through, the scale has covered only a quarter of the
			// distance. Vector3.Lerp clamps t, so a final frame past the duration still lands on
			// the target scale.
			Vector3 size = Vector3.Lerp(from, to, (progress * progress)); // progress QUAD
			m_Photo.transform.localScale = size;
			yield return null;
		}
	}

	private IEnumerator Reposition(Vector3 from, Vector3 to, float duration) 
	{
		float elapsed = 0f;

		while (elapsed < duration) 
		{
			elapsed += Time.deltaTime;
			float ratio = InterpolationAnimation.GetInterpolationRatio(0f, duration, elapsed, InterpolationAnimation.EaseInOutType.Quad);
			Vector3 newPosition = Vector3.Lerp(from, to, ratio);
			// The photo keeps its starting depth while moving. The target z is applied only by the
			// assignment after the loop.
			newPosition.z = from.z;
			m_Photo.transform.position = newPosition;
			yield return null;
		}

		m_Photo.transform.position = to;
	}

	private IEnumerator Rotate(Vector3 from, Vector3 to, float duration) 
	{
		float elapsed = 0f;
		while (elapsed < duration) 
		{
			elapsed += Time.deltaTime;
			float ratio = InterpolationAnimation.GetInterpolationRatio(0f, duration, elapsed, InterpolationAnimation.EaseInOutType.Quad);
			Vector3 newRotation = Vector3.Lerp(from, to, ratio);
			m_Photo.transform.localEulerAngles = newRotation;
			yield return null;
		}
	}

	private IEnumerator TimedDestroy(GameObject go, float seconds) {
		yield return new WaitForSeconds(seconds);
		m_TargetItem.gameObject.SetActive(true);
		// The texture is the runtime copy, and the material is the per-renderer instance from
		// Renderer.material. Both are Unity objects that destroying the GameObject does not
		// release, so each is destroyed here.
		Destroy(m_Photo.material.mainTexture);
		Destroy(m_Photo.material);
		Destroy(go);
	}

	private IEnumerator SlideToCreatePane()
	{
        // scroll to photo book right away
        for (int i = 0; i < m_ScrollItemController.ScrollData.m_ComponentList.Count; ++i)
        {
            if (m_ScrollItemController.ScrollData.m_ComponentList[i].m_ItemId == PHOTOBOOK_PANE_ID)
            {
                m_ScrollItemController.SnapToItem(i);
                break;
            }
        }

		// wait a bit first so it's not immediate
		yield return new WaitForSeconds(WAIT_TIME_BEFORE_AUTO_SCROLL);

		int createPaneIndex = -1;
		string createPaneName = string.Empty;
		if (RewardItemManager.Instance.NewMainMenuRewardedItems.Count > 0)
		{
			// reward item name (ex: Necklace) and pane name (ex: NecklaceActivity) begin the same... we want to scroll to that pane
			createPaneName = RewardItemManager.Instance.GetRewardKey(RewardItemManager.Instance.NewMainMenuRewardedItems[0]) + "Activity";
		}

		for (int i = 0; i < m_ScrollItemController.ScrollData.m_ComponentList.Count; ++i)
		{
			 if (m_ScrollItemController.ScrollData.m_ComponentList[i].m_ItemId == createPaneName)
			{
				createPaneIndex = i;
				break;
			}
		}

		// if we should scroll, great, otherwise make sure touch blocker is removed
		if (createPaneIndex != -1)
		{
			// FinishSequence is left to SlidingToCreatePanelDone, which OnItemSnap calls once the
			// scroll snaps.
			m_ScrollItemController.ScrollTo(AUTO_SCROLL_VELOCITY, createPaneIndex, true, false);
		}
		else
		{
			// No scroll toward a pane was started, so touches and menu buttons are restored here
			// instead.
			FinishSequence();
		}
	}

	// Confetti
	private void InstantiateConfetti(string confettiPrefabPath)
	{
		// destroy confetti of another type if it exists
		if (m_Confetti != null)
		{
			// DestroyImmediate removes the old confetti now rather than at frame end, so this
			// object never holds two ConfettiMakers made here.
			DestroyImmediate(m_Confetti.gameObject);
			m_Confetti = null;
		}

		ConfettiMaker confettiPrefab = Resources.Load<ConfettiMaker>(confettiPrefabPath);
		m_Confetti = Instantiate(confettiPrefab) as ConfettiMaker;
		m_Confetti.transform.parent = transform;

		// The confetti sits 10 units further along negative z than the photo, at z -30.
		m_Confetti.transform.position = PHOTO_PAYOFF_POSITION + new Vector3(0f, 0f, -10f);
	}
}
