using UnityEngine;
using System.Collections.Generic;

// The bead maker: the player picks a bead shape in the tray (a snapped, unlocked shape) and an icon, sees the bead in
// the preview and confirms: the bead is rendered and saved as a custom bead, then the beads view opens again with it
// (Confirm on a locked shape opens the store instead).
// While the activity's challenge is current, the challenge icon shows its reward; making a bead completes it: the
// popup shows the payoff, then the reward is unlocked.
public class BeadMakerView : View
{
	//*************//
	// Variables
	//*************//
	#region Variables

	private const int BEAD_RENDER_SIZE = 128;

	public BeadMakerTrayController m_ShapeTray;
	public PreviewBead m_PreviewBead;
	public BudgeSprite m_PreviewIcon;
	// Each button picks the icon named by its m_IconEnableSpriteName
	public List<UIButton> m_IconButtons = new List<UIButton>();
	public UIButton m_ConfirmButton;
	public UIButton m_BackButton;
	public ChallengeIcon m_ChallengeIcon;

	private string m_Shape;
	private string m_IconName;
	private BeadShape m_ShapeObject;
	private bool m_IsChallengeCurrent;
	private bool m_IsSaving;

	#endregion

	//*************//
	// View Functions
	//*************//
	#region View Functions

	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
		base.OnViewLoaded(parameters);

		m_ShapeTray.m_OnItemSnapped = OnShapeSnapped;
		SetShape(m_ShapeTray.ScrollItemController.SelectedDataItem.m_ItemId);
		m_PreviewIcon.gameObject.SetActive(false);

		// The challenge icon shows the reward of a challenge not yet completed for this piece of jewelry
		m_IsChallengeCurrent = !PersistantObjetManager.Instance.HasCompletedChallenge && GenericFunctions.GetCurrentChallenge() != null;
		m_ChallengeIcon.gameObject.SetActive(m_IsChallengeCurrent);
		if (m_IsChallengeCurrent && parameters.ContainsKey(GameConstants.BEAD_MAKER_SHOW_CHALLENGE_POPUP) && (bool)parameters[GameConstants.BEAD_MAKER_SHOW_CHALLENGE_POPUP])
		{
			m_ChallengeIcon.ShowChallengePopup();
		}
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		UIButton button = subject as UIButton;
		if (button == null || !button.IsFired(subject, args) || m_IsSaving)
		{
			return;
		}

		// A locked shape (the store arrow is up) goes to the store, by the arrow as by Confirm; an unlocked one is saved
		if (button == m_ConfirmButton || button.gameObject == m_ShapeTray.StorePopupArrow)
		{
			if (!GenericFunctions.GoToStoreIfLocked(m_ShapeTray.ScrollItemController.SelectedDataItem.m_ItemId) && button == m_ConfirmButton)
			{
				SaveBead();
			}
		}
		else if (button == m_BackButton)
		{
			FlowManager.Instance.TriggerAction(GameConstants.FLOW_ACTION_CLOSE);
		}
		else if (m_IconButtons.Contains(button))
		{
			m_IconName = button.m_IconEnableSpriteName;
			m_PreviewIcon.gameObject.SetActive(true);
			m_PreviewIcon.SwitchSprite(m_IconName);
		}
	}

	#endregion

	//*************//
	// Bead
	//*************//
	#region Bead

	private void OnShapeSnapped()
	{
		SetShape(m_ShapeTray.ScrollItemController.SelectedDataItem.m_ItemId);
	}

	// Shows the shape in the preview, the icon on its centre
	private void SetShape(string shape)
	{
		m_PreviewIcon.transform.parent = m_PreviewBead.transform;
		if (m_ShapeObject != null)
		{
			Destroy(m_ShapeObject.gameObject);
		}

		m_Shape = shape;
		m_ShapeObject = (Instantiate(Resources.Load(GameConstants.CUSTOM_BEAD_SHAPES_PREFAB_PATH + shape)) as GameObject).GetComponent<BeadShape>();
		m_ShapeObject.transform.parent = m_PreviewBead.transform;
		m_ShapeObject.transform.localPosition = Vector3.zero;
		m_PreviewIcon.transform.parent = m_ShapeObject.m_CenterAnchor;
		m_PreviewIcon.transform.localPosition = Vector3.zero;
	}

	// Renders the preview (the bead's image), then saves it
	private void SaveBead()
	{
		m_IsSaving = true;

		Vector3 size = m_ShapeObject.collider.bounds.size;
		BaseCreationItemManager.RenderParameters parameters = new BaseCreationItemManager.RenderParameters();
		parameters.m_ObjectToRender = m_PreviewBead.gameObject;
		parameters.m_FullResCameraPosition = m_PreviewBead.transform.position;
		parameters.m_FullResObjectWidth = (int)size.x;
		parameters.m_FullResObjectHeight = (int)size.y;
		parameters.m_ThumbnailCameraPosition = m_PreviewBead.transform.position;
		parameters.m_ThumbnailObjectWidth = (int)size.x;
		parameters.m_ThumbnailObjectHeight = (int)size.y;
		parameters.m_ThumbnailWidth = BEAD_RENDER_SIZE;
		parameters.m_ThumbnailHeight = BEAD_RENDER_SIZE;
		parameters.m_BackgroundColor = Color.clear;
		StartCoroutine(BaseCreationItemManager.RenderItemEndOfFrame(parameters, OnBeadRendered));
	}

	private void OnBeadRendered(Texture2D thumbnail, Texture2D fullRes)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add(CreationItemData.SHAPE_PARAM, m_Shape);
		if (!string.IsNullOrEmpty(m_IconName))
		{
			parameters.Add(CreationItemData.ICON_PARAM, m_IconName);
		}
		BeadCreationItemManager.Instance.AddToGallery(thumbnail, parameters);

		if (m_IsChallengeCurrent)
		{
			// The popup opens (the confirm button can't be reached while it is open), then plays the payoff
			m_ChallengeIcon.m_OnShowPopupComplete = m_ChallengeIcon.PlayPayoffAnimation;
			m_ChallengeIcon.m_OnPayoffComplete = OnChallengePayoffComplete;
			m_ChallengeIcon.ShowChallengePopup();
		}
		else
		{
			GoBackWithNewBead();
		}
	}

	private void OnChallengePayoffComplete()
	{
		RewardItemManager.Instance.UnlockNextReward(GameConstants.REWARD_KEYS[PersistantObjetManager.Instance.ActivityType]);
		PersistantObjetManager.Instance.HasCompletedChallenge = true;
		GoBackWithNewBead();
	}

	private void GoBackWithNewBead()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add(GameConstants.FLOW_NEW_CUSTOM_BEAD_CREATED_KEY, true);
		FlowManager.Instance.TriggerAction(GameConstants.FLOW_ACTION_CLOSE, parameters);
	}

	#endregion
}
