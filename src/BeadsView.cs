/*
 * Runs the beading step of a jewelry activity. It builds a scrolling tray of stock beads and
 * player-made beads, and the player can tap or drag those beads onto the necklace; a trash can
 * appears for deleting custom beads. The view observes the necklace controller and buttons, and
 * reacts to necklace events and states by playing sound effects and voice prompts, toggling the
 * Next button, and hiding or showing the tray. Timers ticked in Update schedule the delayed
 * prompts. OnViewLoaded builds tray data and hooks tray events, StartOpeningSequence plays reward
 * animations tracked by m_TransitionSequenceCount, and OnViewOpened starts pulses and timers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelraTia.Extensions;
using static GameConstants;

public class BeadsView : BaseActivityView
{
	/// <summary>
	/// Resources path of the prefab instantiated once per player-made bead in LoadScrollData. Its
	/// ScrollDataItem's displayed object must carry a CustomBead and a BoxCollider.
	/// </summary>
	private const string CUSTOM_BEAD_PREFAB_PATH = "Prefabs/GameScene/CustomBeadScrollItemTemplate";
	private const float TRASH_TRANSITION_DURATION = 0.1f;
	private const string DELETE_BEAD_LOC_KEY = "DELETE_BEAD_CONFIRMATION";
	private const string BEADS_TRAY_FULL_LOC_KEY = "BEAD_TRAY_FULL";
	/// <summary>
	/// Seconds after the view opens before the delete-bead hint may play. Even then, the hint waits
	/// until the player drags a custom bead.
	/// </summary>
	private const float DELETE_CUSTOM_BEAD_VO_DELAY = 15f;
	/// <summary>
	/// Shared threshold with two uses. It is the number of added beads between feedback clips, and
	/// the number of calls to PlayNextStepVO needed while the first necklace is empty. With 5,
	/// feedback plays on the 5th, 10th and 15th bead added.
	/// </summary>
	private const int VO_INTERVALS = 5;
	private const float PRESS_NEXT_PROMPT_DELAY = 20f;
	/// <summary>
	/// Delay after a full-necklace Next prompt before the "full" voice clip plays.
	/// </summary>
	private const float BEADING_FULL_VO_DELAY = 8f;
    /// <summary>
    /// A tapped tray item with no Bead whose id contains this text sends the player to the bead
    /// maker.
    /// </summary>
    private const string CREATE_BEADS_BUTTON_SCROLL_ITEM_ID = "CreateBeadsButton";

	public Trash m_Trash = null;
	/// <summary>
	/// The trash slides between the local positions of these two marker transforms.
	/// </summary>
	public Transform m_TrashShownLocalPosition = null;
	public Transform m_TrashHiddenLocalPosition = null;

	protected Timer m_DeleteCustomBeadVOTimer = new Timer(DELETE_CUSTOM_BEAD_VO_DELAY);
	/// <summary>
	/// Lets ShowTrash and HideTrash animate only when the state actually changes.
	/// </summary>
	protected bool m_TrashIsActivated = false;
	/// <summary>
	/// Scroll data built by LoadScrollData. Rewarded items are looked up in it by id.
	/// </summary>
	protected ScrollData m_MainScrollData = null;
	protected bool m_HasPlayedDeleteCustomBeadVO = false;
	/// <summary>
	/// Set on the first drag so that later drag events are ignored until a drop or a tap clears it.
	/// </summary>
	protected bool m_IsDragging = false;
	/// <summary>
	/// Number of NEW necklace events since the last feedback clip.
	/// </summary>
	protected int m_NumBeadsAdded = 0;
	protected int m_FeedbackVOIndex = 0;
    /// <summary>
    /// True only when the load parameters say the view was entered from the chain view. It gates
    /// the opening voice clips and the start telemetry.
    /// </summary>
    protected bool m_EnteredFromChainScene = false;

	/// <summary>
	/// Feedback clips played in order, wrapping around, starting from a random index.
	/// </summary>
	private readonly List<string> FEEDBACK_VOS = new List<string>()
	{
		"In-game/EvmevanJP_Feedback_EveryXItems1",
		"In-game/EvmevanJP_Feedback_EveryXItems2",
		"In-game/EvmevanJP_Feedback_EveryXItems3",
		"In-game/EvmevanJP_Feedback_EveryXItems4"
	};

	[SerializeField] private float m_SecondOnViewOpenedVODelay = 2f;
	/// <summary>
	/// Its duration is supplied at Start from m_SecondOnViewOpenedVODelay.
	/// </summary>
	private Timer m_SecondOnViewOpenedVOTimer = new Timer(0f);
	private Timer m_PressNextPromptTimer = new Timer(PRESS_NEXT_PROMPT_DELAY);
	private Timer m_BeadingFullVOTimer = new Timer(BEADING_FULL_VO_DELAY);

	[SerializeField] private NewCustomBeadAnimation m_NewCustomBeadAnimation = null;
	/// <summary>
	/// Read from the load parameters. It decides whether the opening waits for the new custom bead
	/// animation.
	/// </summary>
	private bool m_NewCustomBeadCreated = false;

	// PressNext VO queueing
	private int m_NextStepVOInterval = 0;

	#region SFX Variables
	[SerializeField] private AudioClip m_BeadInsertedSFX = null;
	[SerializeField] private AudioClip m_BeadRemovedSFX = null;
	[SerializeField] private List<AudioClip> m_BeadShiftSFX = null;
	[SerializeField] private List<AudioClip> m_BeadSlidingSFX = null;
	[SerializeField] private AudioClip m_BeadSlideEndSFX = null;
	/// <summary>
	/// Handle to the running sliding-sound sequence, so that a new slide or a slide end can stop
	/// it. It is null when no sequence is running.
	/// </summary>
	private StoppableCoroutine m_BeadSlidingCoroutine = null;
	#endregion

	#region Challenge Objective Variables
	[SerializeField] private BeadMakerButton m_BeadMakerButton = null;
	[SerializeField] private UIButton m_ChallengeTab = null;
	#endregion

	/// <summary>
	/// Copy of the rewarded item ids, taken before the manager's list is cleared. It stays
	/// available for the opening animations, the pulses and the snap.
	/// </summary>
	private IList<string> m_NewTrayRewardedItems = null;

	protected override void Awake()
	{
		base.Awake();

		// Register to events
		PersistantObjetManager.Instance.NecklaceController.RegisterObserver(this);
		// Picks a starting clip index in the range [0, Count).
		m_FeedbackVOIndex = Random.Range(0, FEEDBACK_VOS.Count);

		// Register to animation end callback for New Custom Bead, if any.
		if (null != m_NewCustomBeadAnimation)
		{
			m_NewCustomBeadAnimation.m_OnAnimationComplete += OnNewCustomBeadAnimationComplete;
		}

		// If challenge is not completed yet, show challenge tab.
		if (!PersistantObjetManager.Instance.HasCompletedChallenge && GenericFunctions.GetCurrentChallenge() != null)
		{
			// The challenge tab is visible only while a current challenge exists and has not been
			// completed.
			m_ChallengeTab.gameObject.SetActive(true);
		}
		else
		{
			m_ChallengeTab.gameObject.SetActive(false);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		// Unregister from events
		if (null != m_MainTray)
		{
			// Undoes the subscriptions made in OnViewLoaded and OnViewOpened.
			m_MainTray.m_ItemTouchDragged -= ItemDragged;
			m_MainTray.m_ItemTouchDropped -= ItemDropped;
			m_MainTray.m_ItemTouchTap -= ItemTap;

			m_PressNextPromptTimer.m_OnDone -= PlayNextStepVO;
		}

		// The manager singleton may already be gone during teardown, so it is checked before
		// unregistering.
		if (!PersistantObjetManager.IsInstanceNull && null != PersistantObjetManager.Instance.NecklaceController)
		{
			PersistantObjetManager.Instance.NecklaceController.UnregisterObserver(this);
		}

		if (null != m_NewCustomBeadAnimation)
		{
			m_NewCustomBeadAnimation.m_OnAnimationComplete -= OnNewCustomBeadAnimationComplete;
		}

		if (!VOController.IsInstanceNull)
		{
			// Removes the handlers that PlayOnViewOpenedVO and PlaySecondOnViewOpenedVO may have
			// left on the voice controller, so it does not call back into a destroyed view.
			VOController.Instance.m_OnQueuedVOsEnded -= StartSecondOnViewOpenedVOTimer;
			VOController.Instance.m_OnQueuedVOsEnded -= m_InactivityTimer.Start;
		}
	}

	protected override void Update()
	{
		base.Update();

		// These timers advance only here, so all four freeze while the game is paused.
		if (PauseManager.Instance.IsPaused)
		{
			return;
		}

		m_BeadingFullVOTimer.Update();
		m_DeleteCustomBeadVOTimer.Update();
		m_SecondOnViewOpenedVOTimer.Update();
		m_PressNextPromptTimer.Update();
	}

	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
		base.OnViewLoaded(parameters);

		//Load in new rewards & clear other views
		m_NewTrayRewardedItems = new List<string>(RewardItemManager.Instance.NewTrayRewardedItems);
		RewardItemManager.Instance.ClearNewTrayRewardedItems();

		// Handle updates with the new tray's data
		if (null != m_MainTray)
		{
			// Register to events
			m_MainTray.m_ItemTouchDragged += ItemDragged;
			m_MainTray.m_ItemTouchDropped += ItemDropped;
			m_MainTray.m_ItemTouchTap += ItemTap;
			// Must run before SnapToRewardItem, which reads indices from m_MainScrollData.
			LoadScrollData(m_MainTray);
			SnapToRewardItem(m_MainTray);
		}

		// Toggle next button on scene load
		PersistantObjetManager.Instance.UI.m_NextButton.gameObject.SetActive(!PersistantObjetManager.Instance.NecklaceController.AreAllNecklacesEmpty());

		// Setup callback for 'From chain view' telemetry
		if (parameters.ContainsKey("FROM") && (string)parameters["FROM"] == GameConstants.FLOW_VIEW_CHAIN)
		{
			m_EnteredFromChainScene = true;
			OnViewLoadedTelemetry();
		}

		// Subscribed here and removed in OnViewClosed.
		m_Trash.m_AnimationCallback += OnTrashAnimationComplete;

		if (parameters.ContainsKey(GameConstants.FLOW_NEW_CUSTOM_BEAD_CREATED_KEY))
		{
			m_NewCustomBeadCreated = (bool) parameters[GameConstants.FLOW_NEW_CUSTOM_BEAD_CREATED_KEY];
			if (m_NewCustomBeadCreated && null != m_NewCustomBeadAnimation)
			{
				// Chooses the first tray item, in list order, that carries a CustomBead as the
				// bead to animate.
				for (int i = 0; i < m_MainTray.ScrollItemController.ScrollData.m_ComponentList.Count; ++i)
				{
					if (null != m_MainTray.ScrollItemController.ScrollData.m_ComponentList[i].m_ToBeDisplayed.GetComponent<CustomBead>())
					{
						m_NewCustomBeadAnimation.NewCustomBead = m_MainTray.ScrollItemController.ScrollData.m_ComponentList[i].m_ToBeDisplayed;
						break;
					}
				}
			}
		}

		// Cache the width of the biggest bead to determine root angle for the circle layout at render view.
		SetBiggestBeadWidth();
	}

	protected override void StartOpeningSequence()
	{
		base.StartOpeningSequence();

		// Start new custom bead animation if any.
		if (m_NewCustomBeadCreated && null != m_NewCustomBeadAnimation)
		{
			// Each animation started adds one to m_TransitionSequenceCount, and
			// OnNewCustomBeadAnimationComplete subtracts one. For example, one custom bead plus
			// two rewarded items add 3, and FinishOpeningSequence runs when the count returns to
			// zero while the state is still OPENING.
			++m_TransitionSequenceCount;
			m_NewCustomBeadAnimation.PlayAnimation();
		}

		// Start new stock bead animations.
		if (null != m_NewTrayRewardedItems && m_NewTrayRewardedItems.Count > 0)
		{
			foreach (string itemId in m_NewTrayRewardedItems)
			{
				// Each rewarded id is matched against every tray item, and each matching item gets
				// its own animation.
				foreach (ScrollDataItem item in m_MainScrollData.m_ComponentList)
				{
					if (item.m_ItemId == itemId)
					{
						NewCustomBeadAnimation newAnimation = Instantiate(m_NewCustomBeadAnimation) as NewCustomBeadAnimation;
						newAnimation.NewCustomBead = item.m_ToBeDisplayed;
						// Assigning rather than adding makes this callback the clone's only
						// completion handler.
						newAnimation.m_OnAnimationComplete = OnNewCustomBeadAnimationComplete;

						++m_TransitionSequenceCount;
						newAnimation.PlayAnimation();
					}
				}
			}
		}
	}

	protected override void OnViewOpened()
	{
		base.OnViewOpened();

		if (null != m_NewTrayRewardedItems && m_NewTrayRewardedItems.Count > 0)
		{
			foreach (string itemId in m_NewTrayRewardedItems)
			{
				foreach (ScrollDataItem item in m_MainScrollData.m_ComponentList)
				{
					if (item.m_ItemId == itemId)
					{
						// Each rewarded bead pulses 5 times, without repeating.
						PulseObject pulse = item.m_ToBeDisplayed.gameObject.AddComponent<PulseObject>();
						pulse.m_IsRepeating = false;
						pulse.m_PulsesNumber = 5;
						pulse.StartPulse();
					}
				}
			}
		}

		// Starts the wait after which dragging a custom bead may play the delete hint.
		m_DeleteCustomBeadVOTimer.Start();

		// Enable "Next" prompts
		m_PressNextPromptTimer.m_OnDone += PlayNextStepVO;
		m_PressNextPromptTimer.Start();

		// More Apps button
		MoreAppsManager.Instance.ShowMoreAppsButton(MoreAppsManager.MoreAppsLocation.InGame, MoreAppsManager.PREFAB_LOCATION);
	}

	protected override void PlayOnViewOpenedVO()
	{
		base.PlayOnViewOpenedVO();

        if (m_EnteredFromChainScene)
        {
			// When the queued clips end, StartSecondOnViewOpenedVOTimer waits
			// m_SecondOnViewOpenedVODelay seconds before the second clip.
			VOController.Instance.m_OnQueuedVOsEnded += StartSecondOnViewOpenedVOTimer;

			// With no player-made beads, the bead-maker clip plays instead of part one.
			if (BeadCreationItemManager.Instance.CreationItems.Count == 0)
			{
				VOController.Instance.PlayVO(
				new VOController.sVOInfo("In-game-beadingstep/EvmevanJP_Beading_BeadMaker", false, false, 180f, null));
			}
			else
			{
				VOController.Instance.PlayVO(
				new VOController.sVOInfo("In-game-beadingstep/EvmevanJP_Beading_Part1", false, false, 180f, null));
			}
		}
	}

	protected override void OnViewClosed()
	{
		base.OnViewClosed();

		if (!m_HideGameOnViewClosed)
		{
			OnViewClosedTelemetry();
		}

		m_Trash.m_AnimationCallback -= OnTrashAnimationComplete;
	}

	public override void CloseView(Dictionary<string, object> parameters)
	{
		base.CloseView(parameters);

		// More Apps button
		MoreAppsManager.Instance.HideMoreAppsButton();
	}

	protected void LoadScrollData(TrayController tray)
	{
		// Load Scroll data from template
		Object l_BeadPrefab = Resources.Load(CUSTOM_BEAD_PREFAB_PATH);
		BeadsScrollData templateScrollData = gameObject.GetComponentInChildren<BeadsScrollData>();

		// The tray is rebuilt from scratch. This method also runs after a deletion in
		// HandleTrashButton.
		tray.ScrollItemController.ClearScrollController();

		// Clear the empty bead from the assets data.
		foreach (ScrollDataItem item in templateScrollData.m_ComponentList)
		{
			if (item != null && item.m_ToBeDisplayed != null)
			{
				if (item.m_ToBeDisplayed.GetComponentsInChildren<CustomBead>(true).Length > 0)
				{
					DestroyImmediate(item.m_ToBeDisplayed);
					DestroyImmediate(item.gameObject);
					continue;
				}
			}
		}

		// The list is rebuilt from the surviving child ScrollDataItems, including inactive ones.
		templateScrollData.m_ComponentList.Clear();

		foreach (ScrollDataItem item in templateScrollData.GetComponentsInChildren<ScrollDataItem>(true))
		{
			templateScrollData.m_ComponentList.Add(item);
		}

		// Building the trays
		foreach (CreationItemData itemData in BeadCreationItemManager.Instance.CreationItems)
		{
			// This name is used as the item id, the bead id, the object name and the key in
			// BeadIds. For example, ItemName "7" gives "CustomBead_7".
			string name = string.Format("CustomBead_{0}", itemData.ItemName);
			GameObject scrollPrefab = Instantiate(l_BeadPrefab) as GameObject;

			scrollPrefab.transform.parent = templateScrollData.transform;
			scrollPrefab.transform.position = new Vector3(0.0f, 4000.0f, 0.0f);
			scrollPrefab.name = name;

			ScrollDataItem item = scrollPrefab.GetComponent<ScrollDataItem>();

			item.m_ItemId = name;

			// The shape prefab path is the constant prefix followed by the item's shape name.
			string shapePrefabName = GameConstants.CUSTOM_BEAD_SHAPES_PREFAB_PATH + itemData.Shape;
			GameObject shapeObj = Resources.Load(shapePrefabName) as GameObject;

			CustomBead bead = item.m_ToBeDisplayed.GetComponent<CustomBead>();

			bead.m_Id = name;
			bead.SetTexture(itemData.Thumbnail);
			bead.CreationItemIndex = itemData.ItemIndex;

			// The shape overlay is instantiated, parented to the bead and centered at its local
			// origin.
			bead.Overlay = Instantiate(shapeObj) as GameObject;
			bead.Overlay.name = GenericFunctions.FixClonedObjectName(bead.Overlay.name);
			bead.Overlay.transform.parent = bead.transform;
			bead.Overlay.transform.localPosition = Vector3.zero;

			BeadShape shape = bead.Overlay.GetComponent<BeadShape>();

			((BoxCollider)bead.collider).size = shape.collider.bounds.size;

			if (!string.IsNullOrEmpty(itemData.IconName))
			{
				bead.m_IconOutline.gameObject.SetActive(true);
				// Looks for the icon in the outline's current atlas first, and falls back to the
				// bead's second atlas.
				if (GenericFunctions.SpriteExistsInAtlas(bead.m_IconOutline.AtlasData, itemData.IconName))
				{
					bead.m_IconOutline.SwitchSprite(itemData.IconName);
				}
				else
				{
					bead.m_IconOutline.SwitchCollectionAndSprite(bead.m_IconSpriteAtlas2, itemData.IconName);
				}

				// The icon is moved under the shape's center anchor and reset to local origin and
				// unit scale.
				bead.m_IconOutline.transform.parent = shape.m_CenterAnchor;
				bead.m_IconOutline.transform.localPosition = Vector3.zero;
				bead.m_IconOutline.transform.localScale = Vector3.one;
			}

			List<string> beadIds = PersistantObjetManager.Instance.BeadIds;
			// Only names not yet in the list are inserted, always at the front. Later creation
			// items therefore end up ahead of earlier ones, and a repeated name is not inserted
			// twice.
			if (templateScrollData.GetIndex(name) < 0)
			{
				// New creation item!
				templateScrollData.m_ComponentList.Insert(0, item);
			}

			// The persisted id list also gets new names at the front. A null list is left
			// untouched.
			if (null != beadIds && !beadIds.Contains(name))
			{
				// New creation item!
				beadIds.Insert(0, name);
			}

			// Writes the list back through the property.
			PersistantObjetManager.Instance.BeadIds = beadIds;
		}

		templateScrollData.RefreshBeads();

		// Assigned before the tray receives the data, so the snapping and animation lookups see
		// this build.
		m_MainScrollData = templateScrollData;
		tray.SetScrollData(templateScrollData);
		tray.ScrollItemController.ResetScrollController();
	}
	
	protected void ItemDragged(ItemContainer itemContainer)
	{
		// Ignored when there are no necklaces, or while a drag is already in progress.
		if ((PersistantObjetManager.Instance.NecklaceController == null) ||
			(PersistantObjetManager.Instance.NecklaceController.Necklaces.Count == 0) ||
			m_IsDragging)
		{
			return;
		}

		//get an instance of the dragged item to be added to the necklace		
		Bead newBead = itemContainer.Item.GetComponent<Bead>();
        
		if (newBead != null)
		{
            // Custom beads reveal the trash, which also hides the tray through ShowTrash. Stock
            // beads only hide the tray.
            if (newBead is CustomBead)
            {
                ShowTrash();

                // The delete hint plays at most once per view, and only after its timer has
                // finished.
                if (!m_HasPlayedDeleteCustomBeadVO && m_DeleteCustomBeadVOTimer.IsDone)
                {
                    VOController.Instance.PlayVO(new VOController.sVOInfo("In-game-beadingstep/EvmevanJP_Beading_DeleteBead"));
                    m_HasPlayedDeleteCustomBeadVO = true;
                }
            }
            else
            {
                HideTrays();
            }

			// The dragged bead is observed by the necklace controller so that the controller can
			// take it when it is dropped.
			newBead.RegisterObserver(PersistantObjetManager.Instance.NecklaceController);
			newBead.IsEnabled = true; //Enabled beads only interact with necklace

			// Moves the bead out of the tray hierarchy and under this view while it is dragged.
			newBead.transform.parent = transform;
		}

		// Set even when the dragged item has no Bead.
		m_IsDragging = true;
	}

	protected void ItemTap(ItemContainer itemContainer)
	{
		if (PersistantObjetManager.Instance.NecklaceController == null)
		{
			return;
		}

		//get an instance of the bead clicked to be added to the necklace
		if (null != itemContainer.Item)
		{
			Bead newBead = itemContainer.Item.GetComponent<Bead>();

			if (null != newBead)
			{
				// A tap adds a copy to the necklace, so the tray item stays in place.
				Bead beadToCreate = Instantiate(newBead) as Bead;

				//copy the shape and other customization from tray version to the Necklace version of the bead
				newBead.Clone(ref beadToCreate);

				//remove the tray customizations from the Necklace version of the bead
				beadToCreate.RemoveTrayCustomizations();
				beadToCreate.SetGameplayScale();

				//add the bead to the necklace
				PersistantObjetManager.Instance.NecklaceController.AddBead(beadToCreate);

				beadToCreate.RegisterObserver(PersistantObjetManager.Instance.NecklaceController);
				beadToCreate.IsEnabled = true;
			}
			else if (itemContainer.m_ItemId.Contains(CREATE_BEADS_BUTTON_SCROLL_ITEM_ID))
			{
				// Telemetry
				Telemetry.InGameResult_BeadCreator();

				// 'Create beads' tapped
				FlowManager.Instance.TriggerAction(GameConstants.FLOW_ACTION_GO_TO_BEAD_MAKER);
			}
		}

		// Clears the drag flag on every tap, including taps on an item with no Bead.
		m_IsDragging = false;
	}

	protected void ItemDropped(ItemContainer itemContainer)
	{
		if (PersistantObjetManager.Instance.NecklaceController == null)
		{
			// Without a necklace controller, the dropped container is destroyed.
			Destroy(itemContainer.gameObject);
			return;
		}

		//get an instance of the bead dropped to be added to the necklace
		CustomBead droppedBead = itemContainer.Item.GetComponent<CustomBead>();

		if (null != droppedBead)
		{
			// If custom bead is dropped onto trash can
			if (droppedBead.m_BeadNecklaceCollider.bounds.Intersects(m_Trash.collider.bounds))
			{
				m_Trash.PlayIdleAnimation();
				// The trash takes the dropped bead as the item to delete, and the appearance of
				// the dropped bead is then cloned onto the trash's copy.
				m_Trash.PlaceItemToDelete(droppedBead.gameObject);

				m_Trash.m_HomeButton.OnButtonFire();

				Bead beadToDelete = m_Trash.ItemToDelete.GetComponent<Bead>();
				droppedBead.Clone(ref beadToDelete);

				// Can't delete item while trash is open!
				droppedBead.transform.position = new Vector3(-9000.0f, -9000.0f, 9000.0f);
				// The dropped bead is moved far away and disabled rather than destroyed. The
				// confirm or cancel buttons decide what happens next.
				droppedBead.IsEnabled = false;

				// PLAY VO - Are you sure you want to delete this bead?
				VOController.Instance.PlayVO(new VOController.sVOInfo("In-game-beadingstep/EvmevanJP_Beading_DeleteConfirm1", false, true));
			}
			else
			{
				// Dropped outside the trash: hiding the trash also restores the tray through
				// HideTrash.
				HideTrash();
			}
		}
		else
		{
			// A stock bead drop brings the tray back, unless the necklace is full.
			ShowTrays();
		}

		m_IsDragging = false;
	}
	
	protected void ShowTrash()
	{
		if (m_TrashIsActivated)
			return;

		// The bead maker button hides while the trash slides to its shown position over 0.1 s,
		// keeping its rotation and scale.
		m_BeadMakerButton.Hide(TRASH_TRANSITION_DURATION);

		InterpolationAnimation ipAnimation = InterpolationAnimation.InterpolateObject(m_Trash.gameObject, m_TrashShownLocalPosition.localPosition,
				m_Trash.gameObject.transform.localEulerAngles, m_Trash.gameObject.transform.localScale, TRASH_TRANSITION_DURATION, InterpolationAnimation.EaseInOutType.Quad);
		ipAnimation.StartAnimation();

		m_TrashIsActivated = true;
		
		HideTrays();
	}

	protected void HideTrash()
	{
		if (!m_TrashIsActivated)
			return;

		// The reverse of ShowTrash: the button returns and the trash slides back to its hidden
		// position.
		m_BeadMakerButton.Show(TRASH_TRANSITION_DURATION);

		InterpolationAnimation ipAnimation = InterpolationAnimation.InterpolateObject(m_Trash.gameObject, m_TrashHiddenLocalPosition.localPosition,
				m_Trash.gameObject.transform.localEulerAngles, m_Trash.gameObject.transform.localScale, TRASH_TRANSITION_DURATION, InterpolationAnimation.EaseInOutType.Quad);
		ipAnimation.StartAnimation();

		m_TrashIsActivated = false;

		ShowTrays();
	}

	protected override void GoToNextScene()
	{
		// Bracelets skip straight to the jewelry render. Other activity types use the base flow.
		if (PersistantObjetManager.Instance.ActivityType == eActivityType.BRACELET)
		{
			FlowManager.Instance.TriggerAction(GameConstants.FLOW_ACTION_GO_TO_JEWELRY_RENDER);
		}
		else
		{
			base.GoToNextScene();
		}
	}

	protected void SnapToRewardItem(TrayController tray)
	{
		// Snaps the tray to the index of the first rewarded id. If the id is not found, no snap
		// happens.
		if (0 < m_NewTrayRewardedItems.Count)
		{
			for (int i = 0; i < m_MainScrollData.m_ComponentList.Count; i++)
			{
				if (m_MainScrollData.m_ComponentList[i].m_ItemId == m_NewTrayRewardedItems[0])
				{
					tray.SnapTo(i, false);
					break;
				}
			}
		}
	}

	protected override void OnInactivity()
	{
		base.OnInactivity();

		// Stop pulse next when game is inactive
		PersistantObjetManager.Instance.UI.StopPulseNextButton(false);
	}

	# region Tray Operations

	protected void ShowTrays()
	{
		// The tray stays hidden while the necklace is full, even after the trash closes or a bead
		// is dropped.
		if (!PersistantObjetManager.Instance.NecklaceController.NecklaceIsFull)
		{
			m_MainTray.Show();
		}
	}
	
	protected void HideTrays()
	{
		m_MainTray.Hide();
	}

	#endregion

	# region Animation Callbacks

	private void OnNewCustomBeadAnimationComplete()
	{
		// Shared by the scene's animation and every clone made in StartOpeningSequence.
		m_TransitionSequenceCount--;
		if (m_TransitionSequenceCount == 0 && m_StateId == eStateId.OPENING)
		{
			FinishOpeningSequence();
		}
	}

	#endregion

	# region Observer Functions

	private void HandleNecklaceEvent(NecklaceController.eNecklaceEvents necklaceEvent)
	{
		// The Next button is updated before the event-specific sounds and clips.
		CheckNextButtonState(necklaceEvent);

		// Bead added
		if (necklaceEvent == NecklaceController.eNecklaceEvents.NEW)
		{
			PlayBeadAddedFeedbackVO();
		}
		// Bead removed
		else if (necklaceEvent == NecklaceController.eNecklaceEvents.DELETED)
		{
			AudioManager.Instance.PlaySFX(m_BeadRemovedSFX);
		}
		// Bead shifted
		else if (necklaceEvent == NecklaceController.eNecklaceEvents.SHIFTED)
		{
			if (m_BeadShiftSFX.Count > 0)
			{
				// Plays a random shift sound from the list, and nothing if the list is empty.
				int soundIndex = Random.Range(0, m_BeadShiftSFX.Count);
				AudioManager.Instance.PlaySFX(m_BeadShiftSFX[soundIndex]);
			}
		}
		// Bead slide started
		else if (necklaceEvent == NecklaceController.eNecklaceEvents.SLIDE_STARTED)
		{
			if (null != m_BeadSlidingCoroutine)
			{
				// Stops any running sliding sequence so that two sequences do not overlap.
				m_BeadSlidingCoroutine.Stop();
			}

			m_BeadSlidingCoroutine = this.StartStoppableCoroutine(BeadSlidingSFXCoroutine());
		}
		// Bead slide ended
		else if (necklaceEvent == NecklaceController.eNecklaceEvents.SLIDE_ENDED)
		{
			if (null != m_BeadSlidingCoroutine)
			{
				m_BeadSlidingCoroutine.Stop();
				m_BeadSlidingCoroutine = null;
			}

			if (null != m_BeadSlideEndSFX)
			{
				AudioManager.Instance.PlaySFX(m_BeadSlideEndSFX);
			}
		}
		// Bead Inserted
		else if (necklaceEvent == NecklaceController.eNecklaceEvents.INSERTED)
		{
			AudioManager.Instance.PlaySFX(m_BeadInsertedSFX);
		}

		// Any necklace event restarts the Next prompt timer, which pushes the prompt back.
		m_PressNextPromptTimer.Start();
	}

	private IEnumerator BeadSlidingSFXCoroutine()
	{
		// Plays the clips one after another, waiting each clip's length. Null entries are skipped
		// without waiting.
		for (int i = 0; i < m_BeadSlidingSFX.Count; ++i)
		{
			if (null != m_BeadSlidingSFX[i])
			{
				AudioManager.Instance.PlaySFX(m_BeadSlidingSFX[i]);
				yield return new WaitForSeconds(m_BeadSlidingSFX[i].length);
			}
		}

		// Clears the handle when the sequence finishes on its own.
		m_BeadSlidingCoroutine = null;
	}

	private void HandleNecklaceState(NecklaceController.eNecklaceState necklaceState)
	{
		if (necklaceState == NecklaceController.eNecklaceState.FULL)
		{
			// A full necklace hides the tray and forces a Next prompt, which also schedules the
			// full-necklace clip.
			HideTrays();
			PlayNextStepVO(true);
		}
		else if (necklaceState == NecklaceController.eNecklaceState.NOT_FULL)
		{
			ShowTrays();
		}
	}

	/// <summary>
	/// The parameterless overload matches the timer's done handler and the subscriptions in
	/// OnViewOpened and OnDestroy.
	/// </summary>
	private void PlayNextStepVO() { PlayNextStepVO(false); }
	private void PlayNextStepVO(bool isNecklaceFull = false)
	{
		m_NextStepVOInterval++;
		// With beads on the first necklace, every call plays a prompt. Otherwise only the fifth
		// call since the last prompt does.
		if (m_NextStepVOInterval >= VO_INTERVALS || 0 < PersistantObjetManager.Instance.NecklaceController.Necklaces[0].Beads.Count)
		{
			m_NextStepVOInterval = 0;
			string nextButtonVO = string.Empty;
			switch (PersistantObjetManager.Instance.ActivityType)
			{
				case eActivityType.BRACELET:
					nextButtonVO = "In-game-beadingstep/EvmevanJP_Beading_Bracelet_Next";
					break;

				case eActivityType.NECKLACE:
					nextButtonVO = "In-game-beadingstep/EvmevanJP_Beading_Necklace_Next";
					break;

				case eActivityType.EARRINGS:
					nextButtonVO = "In-game-beadingstep/EvmevanJP_Beading_Earrings_Next";
					break;

				case eActivityType.HEADBAND:
					nextButtonVO = "In-game-beadingstep/EvmevanJP_Beading_headband_Next";
					break;

				default:
					break;
			}

			VOController.Instance.PlayVO(new VOController.sVOInfo(nextButtonVO, false, false, 180f, null));

			if (isNecklaceFull)
			{
				// When the necklace is full, the "full" clip follows 8 seconds later.
				m_BeadingFullVOTimer.m_OnDone = PlayOnBeadingFullVO;
				m_BeadingFullVOTimer.Start();
			}

			// Restarts the prompt timer so the prompt can come around again.
			m_PressNextPromptTimer.Start();
		}				
	}

	private void PlayBeadAddedFeedbackVO()
	{
		++m_NumBeadsAdded;
		// With VO_INTERVALS at 5, the fifth NEW event plays the clip at the current index and
		// resets the count. The index then advances and wraps, so from index 3 of 4 the next clip
		// is index 0.
		if (m_NumBeadsAdded >= VO_INTERVALS)
		{
			m_NumBeadsAdded = 0;

			VOController.Instance.PlayVO(new VOController.sVOInfo(FEEDBACK_VOS[m_FeedbackVOIndex], false, false, 0f, null));
			m_FeedbackVOIndex = (m_FeedbackVOIndex + 1) % FEEDBACK_VOS.Count;
		}
	}

	private void CheckNextButtonState(NecklaceController.eNecklaceEvents necklaceEvent)
	{
		// NEW or SLIDE_STARTED enables and pulses Next. DELETED that leaves every necklace empty
		// stops the pulse and hides Next.
		if (necklaceEvent == NecklaceController.eNecklaceEvents.NEW ||
			necklaceEvent == NecklaceController.eNecklaceEvents.SLIDE_STARTED)
		{
			PersistantObjetManager.Instance.UI.m_NextButton.gameObject.SetActive(true);
			PersistantObjetManager.Instance.UI.PulseNextButton();
		}
		else if (necklaceEvent == NecklaceController.eNecklaceEvents.DELETED &&
			PersistantObjetManager.Instance.NecklaceController.AreAllNecklacesEmpty())
		{
			PersistantObjetManager.Instance.UI.StopPulseNextButton(false);
			PersistantObjetManager.Instance.UI.m_NextButton.gameObject.SetActive(false);
		}
	}

	# endregion

	# region Button Callbacks

	private void HandleTrashButton(UIButton button)
	{
        // Nothing happens when the trash holds no custom bead.
        CustomBead item = m_Trash.ItemToDelete != null ? m_Trash.ItemToDelete.GetComponentInChildren<CustomBead>(): null;
		if (null != item)
		{
			// If ok is clicked
			if (button == m_Trash.m_OkButton)
			{
				m_Trash.PlayConfirmAnimation();
				// Must run before RemoveFromGallery, because it reads the creation item at this
				// index and shifts the necklace beads' indices.
				CloneCustomBeadsTexture(item.CreationItemIndex);
                BeadCreationItemManager.Instance.RemoveFromGallery(item.CreationItemIndex);

				// Remove from beadIds list
				List<string> beadIds = PersistantObjetManager.Instance.BeadIds;
				// Drops the bead's id from the persisted list and writes the list back.
				beadIds.Remove(item.m_Id);
				PersistantObjetManager.Instance.BeadIds = beadIds;

				// Rebuilds the tray so the deleted bead disappears.
				LoadScrollData(m_MainTray);
			}
			else
			{
				m_Trash.PlayCancelAnimation();
			}
		}
	}

	# endregion

	# region Bead CallBack
	private void OnTrashAnimationComplete()
	{
		// Raised by the trash's animation callback. It empties the trash and slides it away, and
		// HideTrash then restores the tray.
		m_Trash.RemoveItemToDelete();
		HideTrash();
	}
	# endregion

	private void CloneCustomBeadsTexture(int creationIndex)
    {
        // Copies the thumbnail so that beads already on the necklace keep their image once the
        // creation item is removed.
        Texture2D thumbnail = Instantiate(BeadCreationItemManager.Instance.CreationItems[creationIndex].Thumbnail) as Texture2D;

		if (null != m_Trash.ItemToDelete.GetComponent<CustomBead>())
		{
			m_Trash.ItemToDelete.GetComponent<CustomBead>().SetTexture(thumbnail);
		}

		foreach (Necklace necklace in PersistantObjetManager.Instance.NecklaceController.Necklaces)
		{
			foreach (Bead bead in necklace.Beads)
			{
				CustomBead customBead = bead as CustomBead;
				if (null != customBead)
				{
					// Beads made from the deleted item get the copied texture and index -1. Beads
					// with a higher index shift down by one. For example, deleting index 2 maps 2
					// to -1 and 3 to 2, and leaves 1 unchanged.
					if (customBead.CreationItemIndex == creationIndex)
					{
						customBead.SetTexture(thumbnail);
						customBead.CreationItemIndex = -1;
					}
					else if (customBead.CreationItemIndex > creationIndex)
					{
						--customBead.CreationItemIndex;
					}
				}
			}
		}
    }

	private void SetBiggestBeadWidth()
	{
		// If the tray has no Bead items, every necklace receives float.MinValue.
		float biggestWidth = float.MinValue;
		foreach (ScrollDataItem item in m_MainTray.ScrollItemController.ScrollData.m_ComponentList)
		{
			Bead bead = item.m_ToBeDisplayed.GetComponent<Bead>();
			if (null != bead)
			{
				// bead scale is hardcoded to 0.6f
				float width = bead.Width() * Bead.SCALE_SIZE_FACTOR_WHEN_DRAGGED;
				if (width > biggestWidth)
				{
					biggestWidth = width;
				}
			}
		}

		// The same width is written to every necklace.
		foreach (Necklace necklace in PersistantObjetManager.Instance.NecklaceController.Necklaces)
		{
			necklace.BiggestBeadWidth = biggestWidth;
		}
	}

	private int GetBeadCount()
	{
		int beadCount = 0;
		foreach (Necklace necklace in PersistantObjetManager.Instance.NecklaceController.Necklaces)
		{
			// Total number of beads across all necklaces.
			beadCount += necklace.Beads.Count;
		}

		return beadCount;
	}

	private int GetCustomBeadCount()
	{
		int customBeadCount = 0;
		foreach (Necklace necklace in PersistantObjetManager.Instance.NecklaceController.Necklaces)
		{
			foreach (Bead bead in necklace.Beads)
			{
				CustomBead customBead = bead as CustomBead;
				if (null != customBead)
				{
					++customBeadCount;
				}
			}
		}

		return customBeadCount;
	}

	private List<string> GetBeadTypes()
	{
		List<string> beadTypes = new List<string>();
		foreach (Necklace necklace in PersistantObjetManager.Instance.NecklaceController.Necklaces)
		{
			foreach (Bead bead in necklace.Beads)
			{
				CustomBead customBead = bead as CustomBead;
				if (null != customBead)
				{
					// Custom beads are reported as "Custom" and others by their id. There is one
					// entry per bead, so repeated types appear several times.
					beadTypes.Add("Custom");
				}
				else
				{
					beadTypes.Add(bead.m_Id);
				}
			}
		}

		return beadTypes;
	}

	private void OnViewClosedTelemetry()
	{
		// Ends the step timer, then logs the bead count and each bead's type for the current
		// activity. Other activity types log nothing.
		string beadCount = GetBeadCount().ToString();
		switch (PersistantObjetManager.Instance.ActivityType)
		{
			case eActivityType.BRACELET:
				Telemetry.InGameTimer_Bracelet_BeadType_End();
				Telemetry.InGameResult_Bracelet_BeadsUsed(beadCount);
				LogTelemetryBeadType();
				break;

			case eActivityType.EARRINGS:
				Telemetry.InGameTimer_Earring_BeadType_End();
				Telemetry.InGameResult_Earring_BeadsUsed(beadCount);
				LogTelemetryBeadType();
				break;

			case eActivityType.HEADBAND:
				Telemetry.InGameTimer_Headband_BeadType_End();
				Telemetry.InGameResult_Headband_BeadsUsed(beadCount);
				LogTelemetryBeadType();
				break;

			case eActivityType.NECKLACE:
				Telemetry.InGameTimer_Necklace_BeadType_End();
				Telemetry.InGameResult_Necklace_BeadsUsed(beadCount);
				LogTelemetryBeadType();
				break;
		}
	}
	
	private void OnViewLoadedTelemetry()
	{
		// Starts the step timer matching the current activity. It is called only when the view was
		// entered from the chain view.
		switch (PersistantObjetManager.Instance.ActivityType)
		{
			case eActivityType.BRACELET:
				Telemetry.InGameTimer_Bracelet_BeadType_Start();
				break;

			case eActivityType.EARRINGS:
				Telemetry.InGameTimer_Earring_BeadType_Start();
				break;

			case eActivityType.HEADBAND:
				Telemetry.InGameTimer_Headband_BeadType_Start();
				break;

			case eActivityType.NECKLACE:
				Telemetry.InGameTimer_Necklace_BeadType_Start();
				break;
		}
	}

	private void StartSecondOnViewOpenedVOTimer()
	{
		// Sets the handler on each call, then starts the timer with the serialized delay.
		m_SecondOnViewOpenedVOTimer.m_OnDone = PlaySecondOnViewOpenedVO;
		m_SecondOnViewOpenedVOTimer.Start(m_SecondOnViewOpenedVODelay);
	}

	private void PlaySecondOnViewOpenedVO()
	{
        if (m_EnteredFromChainScene)
        {
			// Assignment replaces every queued-end handler, including
			// StartSecondOnViewOpenedVOTimer, with the inactivity timer start, so the second clip
			// is not rescheduled.
			VOController.Instance.m_OnQueuedVOsEnded = m_InactivityTimer.Start;

			// Part two plays only when there are at least two creation items.
			if(BeadCreationItemManager.Instance.CreationItems.Count >= 2)
			{
				VOController.Instance.PlayVO(
				new VOController.sVOInfo("In-game-beadingstep/EvmevanJP_Beading_Part2", false, true));
			}
        }
	}

	private void PlayOnBeadingFullVO()
	{
		// Clearing the handler makes the clip play once per scheduling.
		m_BeadingFullVOTimer.m_OnDone = null;

		// PLAY VO - So many beads! Tap the check mark to continue!
		VOController.Instance.PlayVO(new VOController.sVOInfo("In-game-beadingstep/EvmevanJP_Beading_Full", true, false, 0f, null));
	}

	# region Observer Functions

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		// Necklace notifications are dispatched by the type of args, and each one restarts the
		// inactivity timer.
		if (subject is NecklaceController)
		{
			if (args is NecklaceController.eNecklaceEvents)
			{
				HandleNecklaceEvent((NecklaceController.eNecklaceEvents)args);
			}
			else if (args is NecklaceController.eNecklaceState)
			{
				HandleNecklaceState((NecklaceController.eNecklaceState)args);
			}

			m_InactivityTimer.Start();
		}
		else if (args is ButtonComponent.ButtonState)
		{
			ButtonComponent.ButtonState buttonState = (ButtonComponent.ButtonState)args;

			if (buttonState == ButtonComponent.ButtonState.Fire)
			{
				// Trash button callback
				if (subject is TrashCancelButton || subject is TrashConfirmButton)
				{
					HandleTrashButton((UIButton)subject);
				}

				// Bead maker button callback
				if (subject == m_BeadMakerButton || subject == m_ChallengeTab)
				{
					// The bead maker button and the challenge tab both lead to the bead maker,
					// unless the creation limit is reached.
					if (!BeadCreationItemManager.Instance.CanCreateNewItem())
					{
						// Limit reached - Show popup!
						string message = LocalizationManager.Instance.GetLocalizedString(BEADS_TRAY_FULL_LOC_KEY);
						GenericFunctions.ShowMessageBox(message, MessageBoxPopup.eMessageBoxType.Ok, GameConstants.FLOW_ACTION_GO_TO_MESSAGE_BOX_POPUP);
					}
					else
					{
                        // Telemetry
                        Telemetry.InGameResult_BeadCreator();

						// Was Bead Maker button pressed (or was in-game challenge pressed, which means player probably wants to go to bead maker)
						Dictionary<string, object> parameters = new Dictionary<string, object>();
						// True only when the challenge tab was pressed.
						parameters.Add(GameConstants.BEAD_MAKER_SHOW_CHALLENGE_POPUP, subject == m_ChallengeTab);

						// Go to bead maker scene
						FlowManager.Instance.TriggerAction(GameConstants.FLOW_ACTION_GO_TO_BEAD_MAKER, parameters);
					}
				}
			}
		}
	}

	# endregion

    #region Telemetry

    private void LogTelemetryBeadType()
    {
        // Makes one telemetry call per bead on the necklaces.
        List<string> beadsUsed = GetBeadTypes();
        foreach (string beadType in beadsUsed)
        {
            switch (PersistantObjetManager.Instance.ActivityType)
            {
                case eActivityType.BRACELET:
                    Telemetry.InGameResult_Bracelet_BeadType(beadType);
                    break;

                case eActivityType.EARRINGS:
                    Telemetry.InGameResult_Earring_BeadType(beadType);
                    break;

                case eActivityType.HEADBAND:
                    Telemetry.InGameResult_Headband_BeadType(beadType);
                    break;

                case eActivityType.NECKLACE:
                    Telemetry.InGameResult_Necklace_BeadType(beadType);
                    break;
            }
        }
    }

    #endregion
}
