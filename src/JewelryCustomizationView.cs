/*
 * Runs the extra customization step where the player puts decorations (stickers) onto a piece of
 * jewelry, either by tapping a tray item or by dragging one onto the jewelry. OnViewLoaded picks
 * the tray scroll data for the activity type, collects each necklace's decoration anchor and
 * subscribes to tray tap, drag and drop events; OnViewClosed unsubscribes them and destroys the
 * helper object it created. Drops go through PlaceSticker and taps through FindAvailableAnchor;
 * both end in SetStickerUnderTransform, which removes an earlier tracked sticker under the target
 * anchor before attaching the new one. Each placed sticker registers this view as an observer, so
 * its later drags and tap-ends come back through OnNotify. Drags are deferred to LateUpdate, and a
 * released sticker is either placed again or removed.
 */
using System.Collections.Generic;
using System.Linq;

using TelraTia;
using TelraTia.Extensions;

using UnityEngine;

using EvmevanJP_Necklace;

public class JewelryCustomizationView : BaseActivityView
{
	/// <summary>
	/// Resources paths of the tray scroll data prefab for each activity; OnViewLoaded picks one by
	/// ActivityType.
	/// </summary>
	private const string NECKLACE_CUSTOMIZATION_SCROLL_DATA_PATH = "Prefabs/GameScene/Customization/ScrollData/Necklace";
	private const string HEADBAND_CUSTOMIZATION_SCROLL_DATA_PATH = "Prefabs/GameScene/Customization/ScrollData/Headband";
	private const string EARRINGS_CUSTOMIZATION_SCROLL_DATA_PATH = "Prefabs/GameScene/Customization/ScrollData/Earrings";
	/// <summary>
	/// Base folder for sticker prefabs; OnViewLoaded appends the activity's asset name and a slash
	/// to it to form m_StickerPath.
	/// </summary>
	private const string FULL_SIZE_STICKER_PATH = "Prefabs/GameScene/Customization/Stickers/";

	private const string FIRST_ORNAMENT_PLACED_SFX = "EVMEVANJP_SFX_Ornaments_Being_Placed_For_The_First_Time";
	private const string ORNAMENT_REMOVED_SFX = "EVMEVANJP_Jewelry_SFX_BeadRemoved";
	/// <summary>
	/// Z coordinate that a dragged sticker or tray item is set to each time MoveSticker runs.
	/// </summary>
	private const float STICKER_DRAG_DEPTH = -30f;

	/// <summary>
	/// Anchor that last received a sticker; FindAvailableAnchor moves on from it once every anchor
	/// is occupied.
	/// </summary>
	private Transform m_LastAnchorUsed = null;
	/// <summary>
	/// Decoration anchors gathered from each necklace's chain at load, in necklace order.
	/// </summary>
	private List<Transform> m_AnchorPoints = new List<Transform>();
	/// <summary>
	/// Stickers created by InstantiateSticker that are still alive; each one is observed by this
	/// view and is taken out of the list before it is destroyed.
	/// </summary>
	private List<TransformableController> m_InstantiatedSticker = new List<TransformableController>();

	/// <summary>
	/// Set by OnNotify on a DRAG state, so that the move is applied in LateUpdate rather than
	/// inside the notification.
	/// </summary>
	private bool m_MoveSticker = false;
	private TransformableController m_StickerDragged = null;

	[SerializeField]
	private AudioClip m_StickerRemovedSFX = null;

	[SerializeField]
	private AudioClip m_StickerPlacedSFX = null;

	[SerializeField]
	private Bead m_EmptyNecklaceSpacerBead = null;

	/// <summary>
	/// Last item id passed to SetStickerUnderTransform, which OnViewClosedTelemetry reports; it is
	/// empty when the last call came from placing an existing sticker again.
	/// </summary>
	string m_SelectedItemId = "";

	/// <summary>
	/// Lets the headband's named first-placement sound play only once per view instance.
	/// </summary>
	bool m_HasAStickerBeenPlaced = false;

	/// <summary>
	/// Starts as the base sticker folder and gains the activity subfolder in OnViewLoaded;
	/// InstantiateSticker appends the item id to it.
	/// </summary>
	string m_StickerPath = FULL_SIZE_STICKER_PATH;

	private void LateUpdate()
	{
		// Applies at most one pending drag per frame and clears the flag before moving. If the
		// dragged sticker is null, the flag stays set until OnNotify assigns a sticker.
		if (m_MoveSticker)
		{
			if (m_StickerDragged != null)
			{
				m_MoveSticker = false;
				MoveSticker(m_StickerDragged.transform, m_StickerDragged);
			}
		}
	}


	protected override void OnDestroy()
	{
		base.OnDestroy();

		// VOController may already be gone during teardown, so the handler added in
		// PlayOnViewOpenedVO is removed only while an instance exists.
		if (!VOController.IsInstanceNull)
		{
			VOController.Instance.m_OnQueuedVOsEnded -= m_InactivityTimer.Start;
		}
	}

	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
		base.OnViewLoaded(parameters);
		OnViewLoadedTelemetry();
		// A drop places a new sticker at the release point, a drag shows placement feedback, and a
		// tap puts a sticker on the next free anchor; OnViewClosed removes these same three
		// handlers.
		m_MainTray.m_ItemTouchDropped += SetStickerFromDrag;
		m_MainTray.m_ItemTouchDragged += StickerDragged;
		m_MainTray.m_ItemTouchTap += SetStickerFromTap;

		string scrollDataPath = string.Empty;
		// Bracelet returns after the tray handlers are subscribed but before scroll data, anchors
		// and the helper object are set up.
		switch (PersistantObjetManager.Instance.ActivityType)
		{
		case GameConstants.eActivityType.NECKLACE:
		{
			scrollDataPath = NECKLACE_CUSTOMIZATION_SCROLL_DATA_PATH;
		}
		break;
		case GameConstants.eActivityType.HEADBAND:
		{
			scrollDataPath = HEADBAND_CUSTOMIZATION_SCROLL_DATA_PATH;
		}
		break;
		case GameConstants.eActivityType.EARRINGS:
		{
			scrollDataPath = EARRINGS_CUSTOMIZATION_SCROLL_DATA_PATH;
		}
		break;
		case GameConstants.eActivityType.BRACELET:
		{
			Debug.LogWarning("Bracelet activity should NOT get to this customization step!!");
			return;
		}
		}

		GameObject scrollDataPrefab = Resources.Load(scrollDataPath) as GameObject;

		if (null == scrollDataPrefab)
		{
			Debug.LogWarning("Chain scroll data prefab not found: " + scrollDataPath);
			m_MainTray.SetScrollData(null);
		}
		else
		{
			// The scroll data instance is parented under the tray after it is handed over, so it
			// is destroyed along with the tray.
			ScrollData scrollData = Object.Instantiate(scrollDataPrefab).GetComponent<ScrollData>();
			m_MainTray.SetScrollData(scrollData);
			scrollData.gameObject.transform.parent = m_MainTray.transform;
		}

		// Adds necklace to anchor point
		if (PersistantObjetManager.Instance.NecklaceController != null)
		{
			// Only chains that have a decoration anchor add an entry, so list indexes follow
			// necklace order, skipping chains without one.
			foreach (Necklace necklace in PersistantObjetManager.Instance.NecklaceController.Necklaces)
			{
				Transform anchor = necklace.m_Chain.m_DecorationAnchorPoint;
				if (anchor != null)
				{
					m_AnchorPoints.Add(anchor);
				}
			}
			PersistantObjetManager.Instance.NecklaceController.DisableAllBeads();
		}

		// Appends to the field's current value, so each call adds another subfolder segment.
		m_StickerPath = m_StickerPath + PersistantObjetManager.Instance.ActivityType.ToString().EnumToAssetName() + "/";

		// Helper holding a TransformableController under the persistent manager; OnViewClosed
		// looks it up by this exact name to destroy it.
		GameObject obj = new GameObject("DummyTransformableController");
		obj.transform.parent = PersistantObjetManager.Instance.gameObject.transform;
		obj.AddComponent<TransformableController>();

		// With 14 components the tray snaps to 4 (14 - 10); with 10 or fewer it snaps to 1.
		if (m_MainTray.ScrollItemController.ScrollData.m_ComponentList.Count > 10)
		{
			m_MainTray.SnapTo(m_MainTray.ScrollItemController.ScrollData.m_ComponentList.Count - 10, false);
		}
		else
		{
			m_MainTray.SnapTo(1, false);
		}

		// The spacer bead starts disabled; SetStickerUnderTransform inserts it on the first
		// necklace when a pendant is placed.
		if (null != m_EmptyNecklaceSpacerBead)
		{
			m_EmptyNecklaceSpacerBead.IsEnabled = false;
		}
	}

	protected override void OnViewOpened()
	{
		base.OnViewOpened();

		PersistantObjetManager.Instance.UI.PulseNextButton();
		m_MainTray.ScrollItemController.ScrollTo(GameConstants.TRAY_SCROLL_VELOCITY, 0, false);
	}

	protected override void OnViewClosed()
	{
		base.OnViewClosed();
		OnViewClosedTelemetry();

		if (null != m_MainTray)
		{
			m_MainTray.m_ItemTouchDropped -= SetStickerFromDrag;
			m_MainTray.m_ItemTouchTap -= SetStickerFromTap;
			m_MainTray.m_ItemTouchDragged -= StickerDragged;
		}

		// Depends on the helper created in OnViewLoaded, under the same parent and with the same
		// name.
		Object.Destroy(PersistantObjetManager.Instance.gameObject.transform.Find("DummyTransformableController").gameObject);
	}

	protected override void PlayOnViewOpenedVO()
	{
		base.PlayOnViewOpenedVO();

		string voPath = string.Empty;
		// Necklace, earrings and headband each map to their own VO path; any other activity type
		// keeps the empty path.
		switch (PersistantObjetManager.Instance.ActivityType)
		{
		case GameConstants.eActivityType.NECKLACE:
		{
			voPath = "In-game-extrastep-pendants/EvmevanJP_ExtraStep_Pendants";
		}
		break;
		case GameConstants.eActivityType.EARRINGS:
		{
			voPath = "In-game-extrastep-feathers/EvmevanJP_ExtraStep_Feathers";
		}
		break;
		case GameConstants.eActivityType.HEADBAND:
		{
			voPath = "In-game-extrastep-ornaments/EvmevanJP_ExtraStep_Ornaments";
		}
		break;
		}

		// The inactivity timer starts once the queued VOs end; OnDestroy removes this handler.
		VOController.Instance.m_OnQueuedVOsEnded += m_InactivityTimer.Start;
		VOController.Instance.PlayVO(new VOController.sVOInfo(voPath, false, true, 180f, null));
	}

	/// <summary>
	/// Occurs upon dragcontainer drag
	/// </summary>
	/// <param name="itemContainer">Item container.</param>
	private void StickerDragged(ItemContainer itemContainer)
	{
		// Without a necklace controller there is no necklace to test the position against, so no
		// drag feedback is given.
		if (PersistantObjetManager.Instance.NecklaceController == null)
		{
			return;
		}

		MoveSticker(itemContainer.transform);
	}

	/// <summary>
	/// Gives drag feedback: the container is fully opaque inside the closest necklace's safe zone
	/// and half transparent outside it. On a SnapToRail chain, a sticker that is already placed
	/// (non-null) is placed again along the rail as it moves, while tray items (sticker null) are
	/// only tinted. PlaceSticker reparents the sticker to the anchor at local zero, so the position
	/// read for the z change is then the anchor's position.
	/// </summary>
	private void MoveSticker(Transform container, TransformableController sticker = null)
	{
		Necklace necklace = PersistantObjetManager.Instance.NecklaceController.FindClosestNecklace(container.transform.position);
		if (necklace.IsInSafeZone(container.transform.position))
		{
			SetGameObjectOpacity(container.gameObject, 1f);
		}
		else
		{
			SetGameObjectOpacity(container.gameObject, .5f);
		}

		if (necklace.m_Chain.m_DecorationType == Chain.eDecorationType.SnapToRail && sticker != null)
		{
			PlaceSticker(container.transform.position, string.Empty, sticker);
		}

		Vector3 dragPosition = container.transform.position;
		dragPosition.z = STICKER_DRAG_DEPTH;
		container.transform.position = dragPosition;
	}

	/// <summary>
	/// Sets alpha on the material of every child renderer. Reading renderer.material gives each
	/// renderer its own material instance, so shared materials are left unchanged.
	/// </summary>
	private void SetGameObjectOpacity(GameObject obj, float opacity)
	{
		Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in renderers)
		{
			Color newColor = renderer.material.color;
			newColor.a = opacity;//Alpha max is 1
			renderer.material.color = newColor;
		}
	}

	private void PlayStickerVO()
	{
		// With no placed clip assigned nothing plays, including the headband's named sound. Only
		// the first headband placement uses the named SFX; every other placement uses
		// m_StickerPlacedSFX.
		if (null != m_StickerPlacedSFX)
		{
			if (!m_HasAStickerBeenPlaced)
			{
				m_HasAStickerBeenPlaced = true;

				if (PersistantObjetManager.Instance.ActivityType == GameConstants.eActivityType.HEADBAND)
				{
					AudioManager.Instance.PlaySFX(FIRST_ORNAMENT_PLACED_SFX, false);
				}
				else
				{
					AudioManager.Instance.PlaySFX(m_StickerPlacedSFX);
				}
			}
			else
			{
				AudioManager.Instance.PlaySFX(m_StickerPlacedSFX);
			}
		}
	}

	/// <summary>
	/// Occurs upon dragcontainer tap
	/// </summary>
	/// <param name="itemContainer">Item container.</param>
	private void SetStickerFromTap(ItemContainer itemContainer)
	{
		// A tap ignores its position. If there is no anchor at all, nothing is placed, but the id
		// is still recorded and the sound still plays.
		if (PersistantObjetManager.Instance.NecklaceController == null)
		{
			return;
		}

		SetStickerUnderTransform(FindAvailableAnchor(), itemContainer.m_ItemId);
		PlayStickerVO();
	}

	private void SetStickerFromDrag(ItemContainer itemContainer)
	{
		// The tray's dragged container is destroyed on both paths; only its release position and
		// item id are used.
		if (PersistantObjetManager.Instance.NecklaceController == null)
		{
			Object.Destroy(itemContainer.gameObject);
			return;
		}

		PlaceSticker(itemContainer.transform.position, itemContainer.m_ItemId);

		Object.Destroy(itemContainer.gameObject);

		PlayStickerVO();
	}

	/// <summary>
	/// Returns true after attaching when the position is inside the closest necklace's safe zone.
	/// Outside it, the anchor's up axis is reset to world up, nothing is attached and false is
	/// returned.
	/// </summary>
	private bool PlaceSticker(Vector3 position, string id, TransformableController sticker = null)
	{
		Necklace necklace = PersistantObjetManager.Instance.NecklaceController.FindClosestNecklace(position);
		Transform anchor = necklace.m_Chain.m_DecorationAnchorPoint;

		if (necklace.IsInSafeZone(position))
		{
			// For a rail chain, the anchor moves to the nearest rail point and keeps its own z.
			// Its up axis is set from the rail-to-touch direction flattened to XY, with the sign
			// chosen so that up never points downward: a touch at (0,2) over rail point (0,0)
			// gives (0,-1), which is flipped to (0,1), and a touch at (0,-2) gives (0,1)
			// unchanged.
			if (necklace.m_Chain.m_DecorationType == Chain.eDecorationType.SnapToRail && necklace.m_Chain.m_DecorationRailBezier != null && anchor != null)
			{
				CubicBezier bezier = necklace.m_Chain.m_DecorationRailBezier;
				Vector3 bezierPos = bezier.ClosestPointOnBezier(position);
				Vector3 newPos = new Vector3(bezierPos.x, bezierPos.y, anchor.position.z);
				anchor.transform.position = newPos;

				Vector3 newUp = (bezierPos - position).normalized;
				newUp.z = 0;

				if (bezierPos.y < position.y)
				{
					newUp *= -1;
				}

				// A touch exactly on the rail normalizes to zero, which is not a usable direction,
				// so the rotation is left as it is.
				if (newUp != Vector3.zero)
				{
					anchor.transform.up = newUp;
				}
			}

			// A chain without an anchor passes null here; SetStickerUnderTransform then only
			// records the id, yet true is still returned.
			SetStickerUnderTransform(anchor, id, sticker);
			return true;
		}
		else
		{
			if (anchor != null)
			{
				anchor.transform.up = Vector3.up;
			}
		}

		return false;
	}

	/// <summary>
	/// Attaches either the given sticker or a new one loaded from itemId under anchor, at zero
	/// local position and rotation. Another tracked sticker under that anchor is removed first; the
	/// passed sticker is excluded from removal so it can be placed over its own anchor again. With
	/// a null anchor only the id changes. When there is neither a sticker nor a loadable id, the
	/// old sticker is still removed and no observers are notified.
	/// </summary>
	private void SetStickerUnderTransform(Transform anchor, string itemId, TransformableController sticker = null)
	{
		m_SelectedItemId = itemId;

		if (anchor != null)
		{
			DeleteStickerUnderTransform(anchor, sticker);

			if (sticker == null)
			{
				if (string.IsNullOrEmpty(itemId) == false)
				{
					sticker = InstantiateSticker(itemId, anchor);
				}
			}

			if (sticker == null)
			{
				return;
			}

			sticker.transform.parent = anchor;
			sticker.transform.localPosition = Vector3.zero;
			sticker.transform.localEulerAngles = Vector3.zero;

			m_LastAnchorUsed = anchor;

			// Inserts the centered spacer bead when a necklace pendant is placed
			if (PersistantObjetManager.Instance.ActivityType == GameConstants.eActivityType.NECKLACE && null != m_EmptyNecklaceSpacerBead && null != PersistantObjetManager.Instance.NecklaceController && PersistantObjetManager.Instance.NecklaceController.Necklaces.Count > 0)
			{
				// Runs on every placement, including placing the same pendant again, and only the
				// first necklace gets the spacer.
				PersistantObjetManager.Instance.NecklaceController.Necklaces[0].InsertCenteredSpacer(m_EmptyNecklaceSpacerBead);
				PersistantObjetManager.Instance.NecklaceController.DisableAllBeads();
			}

			NotifyObservers();
		}
	}

	/// <summary>
	/// Removes and destroys at most one tracked sticker under parent, other than currentSticker.
	/// The break right after Remove is needed because continuing a foreach over a modified List
	/// throws.
	/// </summary>
	private void DeleteStickerUnderTransform(Transform parent, TransformableController currentSticker)
	{
		foreach (TransformableController sticker in m_InstantiatedSticker)
		{
			if (sticker.transform.IsChildOf(parent) && sticker != currentSticker)
			{
				sticker.UnregisterObserver(this);
				m_InstantiatedSticker.Remove(sticker);

				Object.Destroy(sticker.gameObject);
				break;
			}
		}
	}

	/// <summary>
	/// Loads m_StickerPath plus id from Resources, so the id must match a prefab name in the
	/// activity's sticker folder. It returns null with a warning when the load fails, and the
	/// caller does the parenting.
	/// </summary>
	private TransformableController InstantiateSticker(string id, Transform parent)
	{
		string path = m_StickerPath + id;
		Object resource = Resources.Load(path);

		if (resource != null)
		{
			TransformableController sticker = (Object.Instantiate(resource) as GameObject).GetComponent<TransformableController>();

			m_InstantiatedSticker.Add(sticker);
			sticker.RegisterObserver(this);

			return sticker;
		}

		Debug.LogWarning("Could not load sticker at path " + path);
		return null;
	}

	/// <summary>
	/// Returns the first anchor, in list order, with no tracked sticker under it. When all anchors
	/// are occupied, it returns the one after m_LastAnchorUsed and wraps around: with 3 anchors and
	/// index 2 last used, the result is index 0. An anchor not in the list gives IndexOf -1, so
	/// index 0 is chosen. With no anchors and none used yet, it returns null.
	/// </summary>
	private Transform FindAvailableAnchor()
	{
		foreach (Transform anchor in m_AnchorPoints)
		{
			bool isAvailable = true;
			foreach (TransformableController sticker in m_InstantiatedSticker)
			{
				if (sticker.transform.IsChildOf(anchor))
				{
					isAvailable = false;
					break;
				}
			}

			if (isAvailable)
			{
				return anchor;
			}
		}

		if (m_LastAnchorUsed != null)
		{
			int anchorIndex = m_AnchorPoints.IndexOf(m_LastAnchorUsed) + 1;
			if (anchorIndex >= m_AnchorPoints.Count)
			{
				anchorIndex = 0;
			}

			return m_AnchorPoints[anchorIndex];
		}

		return m_AnchorPoints.Count > 0 ? m_AnchorPoints[0] : null;
	}

	/// <summary>
	/// Handles a released sticker. If the release point is in a safe zone it is attached there
	/// again; otherwise it is untracked, destroyed and the removal sound plays. Observers are
	/// notified in both cases.
	/// </summary>
	private void ReplaceInstantiatedSticker(TransformableController sticker)
	{
		if (PlaceSticker(sticker.transform.position, string.Empty, sticker) == false)
		{
			sticker.UnregisterObserver(this);
			m_InstantiatedSticker.Remove(sticker);

			Object.Destroy(sticker.gameObject);

			// Removes the centered spacer bead once the last necklace pendant is removed
			if (PersistantObjetManager.Instance.ActivityType == GameConstants.eActivityType.NECKLACE && null != m_EmptyNecklaceSpacerBead && null != PersistantObjetManager.Instance.NecklaceController && PersistantObjetManager.Instance.NecklaceController.Necklaces.Count > 0 && m_InstantiatedSticker.Count == 0)
			{
				PersistantObjetManager.Instance.NecklaceController.Necklaces[0].RemoveCenteredSpacer();
				PersistantObjetManager.Instance.NecklaceController.DisableAllBeads();
			}

			AudioManager.Instance.PlaySFX(m_StickerRemovedSFX);
		}
		else
		{
			if (null != m_StickerPlacedSFX)
			{
				AudioManager.Instance.PlaySFX(m_StickerPlacedSFX);
			}
		}

		NotifyObservers();
	}

	/// <summary>
	/// Reports m_SelectedItemId and ends the timer that OnViewLoadedTelemetry started for the same
	/// activity type.
	/// </summary>
	private void OnViewClosedTelemetry()
	{
		switch (PersistantObjetManager.Instance.ActivityType)
		{
		case GameConstants.eActivityType.EARRINGS:
		{
			Telemetry.InGameResult_Earring_Accessories(m_SelectedItemId);
			Telemetry.InGameTimer_Earring_Accessories_End();
		}
		break;
		case GameConstants.eActivityType.HEADBAND:
		{
			Telemetry.InGameResult_Headband_Bow(m_SelectedItemId);
			Telemetry.InGameTimer_Headband_Bow_End();
		}
		break;
		case GameConstants.eActivityType.NECKLACE:
		{
			Telemetry.InGameResult_Necklace_Pendant(m_SelectedItemId);
			Telemetry.InGameTimer_Necklace_Pendant_End();
		}
		break;
		}
	}

	private void OnViewLoadedTelemetry()
	{
		switch (PersistantObjetManager.Instance.ActivityType)
		{
		case GameConstants.eActivityType.EARRINGS:
		{
			Telemetry.InGameTimer_Earring_Accessories_Start();
		}
		break;
		case GameConstants.eActivityType.HEADBAND:
		{
			Telemetry.InGameTimer_Headband_Bow_Start();
		}
		break;
		case GameConstants.eActivityType.NECKLACE:
		{
			Telemetry.InGameTimer_Necklace_Pendant_Start();
		}
		break;
		}
	}

	/// <summary>
	/// Only TouchStates from TransformableControllers are handled. TAP_END places or removes the
	/// sticker at once, while DRAG only records which sticker moved so that LateUpdate moves it.
	/// </summary>
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		if (subject is TransformableController
		    && args is TransformableController.TouchStates)
		{
			if ((TransformableController.TouchStates)args == TransformableController.TouchStates.TAP_END)
			{
				ReplaceInstantiatedSticker(subject as TransformableController);
			}
			else if ((TransformableController.TouchStates)args == TransformableController.TouchStates.DRAG)
			{
				m_MoveSticker = true;
				m_StickerDragged = subject as TransformableController;
			}
		}
	}
}
