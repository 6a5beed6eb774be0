/*
 * Shows the player's photo, or a default image, with a jewelry tray whose items can be dragged
 * onto it. Opening can run a camera flash and a feedback voice line first. It then shows the tray,
 * and the base opening sequence runs only once the tray reports SHOWN while the view is still
 * opening. Three voice lines are chained through VOController's queue-end callback and two
 * 2-second timers. Closing toward the main menu first renders the screen at end of frame into the
 * gallery, and only then closes the view.
 */
using UnityEngine;
using System.Collections.Generic;
using TelraTia.Extensions;

public class JewelryBoxView : View
{	
	private const string JEWERLY_ITEM_PREFAB_PATH = "Prefabs/JewelryScrollDataItem";
    
    /// <summary>
    /// Thumbnails are rendered at a quarter of 768 by 1024, so 192 by 256.
    /// </summary>
    private const float THUMBNAIL_RESOLUTION_FACTOR = .25f;

    private const int THUMBNAIL_HEIGHT = 1024;
    private const int THUMBNAIL_WIDTH = 768;

    private const float VO_DELAY = 2f;

	/// <summary>
	/// Height of the tray button's box collider: 500 while the tray is shown, 100 while hidden.
	/// </summary>
	private const float TRAY_BUTTON_HIDDEN_COLLIDER_HEIGHT = 100f;
	private const float TRAY_BUTTON_SHOWN_COLLIDER_HEIGHT = 500f;
    
    public TrayController m_JewelryTray;
    public PictureContainer m_PictureContainer;
    public CameraFlash m_CameraFlash;
	public UIButton m_TrayButton;
    public UIButton m_TakePictureButton;
	public GameObject m_DefaultImage;
    public UIButton m_NextButton;
    public CustomDraggableItemManager m_ItemManager;

    protected Dictionary<string, object> m_CloseViewParameters;
    protected bool m_PlaceLatestJewelry = false;

    private bool m_NeedFlash = false;


    /// <summary>
    /// Feedback lines played in turn after each photo flash.
    /// </summary>
    private readonly List<string> PHOTO_FEEDBACK_VO = new List<string>{"In-game-Phototaking/EvmevanJP_Game_PhotoTaken01",
                                                                       "In-game-Phototaking/EvmevanJP_Game_PhotoTaken02",
                                                                       "In-game-Phototaking/EvmevanJP_Game_PhotoTaken03"};

    /// <summary>
    /// Static, so the feedback rotation carries across view instances: 0, 1, 2, then back to 0.
    /// </summary>
    private static int m_PhotoFeedbackVOIndex = 0;

    /// <summary>
    /// Each timer waits VO_DELAY seconds after the voice queue ends before the next line in the
    /// chain is played.
    /// </summary>
    private Timer m_SecondVOTimer = new Timer(VO_DELAY);
    private Timer m_ThirdVOTimer = new Timer(VO_DELAY);



    /// <summary>
    /// Static, so the main-menu intro line plays at most once while the process runs.
    /// </summary>
    protected static bool m_HasPlayedIntroFromMainMenu = false;

	protected override void Awake()
	{
		base.Awake();

		if(null != m_JewelryTray)
		{
			// Lets the view keep the Next button and the opening sequence in step with the tray's
			// state.
			m_JewelryTray.m_TrayStateChangeCallback = OnTrayStateChange;
		}
	}

    protected override void OnDestroy()
    {
        base.OnDestroy();
        JewelryCreationItemManager.Instance.CleanGallery();
    }

    /// <summary>
    /// Advances the voice-line timers only while the game is not paused, so pausing delays the
    /// chain.
    /// </summary>
    protected void Update()
    {
        if(PauseManager.Instance.IsPaused)
        {
            return;
        }

        m_SecondVOTimer.Update();
        m_ThirdVOTimer.Update();
    }
    
    /// <summary>
    /// Reads the launch parameters: "FROM" must be present, because the dictionary indexer throws
    /// otherwise. A picture parameter, when a picture container exists, shows that picture instead
    /// of the default image. The camera flag is passed to SetTexture. Optional flags request the
    /// flash and the pulse on the latest jewelry.
    /// </summary>
    public override void OnViewLoaded (Dictionary<string, object> parameters)
    {
        base.OnViewLoaded (parameters);

        Telemetry.InGameTimer_JewelryBox_Start();

        string from = parameters["FROM"] as string;
        Telemetry.InGameResult_JewelryBox(from);
        
        if(parameters.ContainsKey(GameConstants.PHOTO_MODE_PICTURE_PARAMETER_KEY) && m_PictureContainer != null)
        {
            Texture2D pic = (Texture2D)parameters[GameConstants.PHOTO_MODE_PICTURE_PARAMETER_KEY];
            if(parameters.ContainsKey(GameConstants.PHOTO_MODE_DEVICE_CAMERA_KEY) && (bool)parameters[GameConstants.PHOTO_MODE_DEVICE_CAMERA_KEY])
            {
                // [CORE-314] Tracking 
                Telemetry.InGameResult_JewelryBox_PictureType("Camera");
                m_PictureContainer.SetTexture(pic, true);
            }
            else
            {
                // [CORE-314] Tracking 
                Telemetry.InGameResult_JewelryBox_PictureType("Album");
                m_PictureContainer.SetTexture(pic);
            }

            m_DefaultImage.gameObject.SetActive(false);
        }
        else
        {
            m_PictureContainer.gameObject.SetActive(false);
            m_DefaultImage.gameObject.SetActive(true);
        }

        if(parameters.ContainsKey(GameConstants.PHOTO_MODE_SHOW_FLASH_KEY) && (bool)parameters[GameConstants.PHOTO_MODE_SHOW_FLASH_KEY])
        {
            m_NeedFlash = true;
        }

        if(parameters.ContainsKey(GameConstants.JEWELRY_BOX_PLACE_LATEST_JEWELRY_KEY))
        {
            m_PlaceLatestJewelry = (bool)parameters[GameConstants.JEWELRY_BOX_PLACE_LATEST_JEWELRY_KEY];
        }

        if(m_JewelryTray != null)
        {
            m_JewelryTray.SyncBackgroundScrollable();
        }

        AudioManager.Instance.CustomPlayMusic(GameConstants.IN_GAME_MUSIC_PATH, true);

    }

    //// Save the sticker game render to the Jewerly Box
    public override void CloseView (Dictionary<string, object> parameters)
    {
        // only in the "GO_TO_MAIN_MENU" case, we save the current data
        if (parameters.ContainsKey("ACTION") && (string)parameters["ACTION"] == GameConstants.FLOW_ACTION_GO_TO_MAIN_MENU)
        {
            BaseCreationItemManager.RenderParameters renderParams = new BaseCreationItemManager.RenderParameters();
            renderParams.m_ObjectToRender = null;
            renderParams.m_FullResCameraPosition = Vector3.zero;
            // Full-res size is the camera's ortho view in world units, e.g. orthographicSize 384
            // and aspect 4/3 give 1024 by 768.
            renderParams.m_FullResObjectWidth = (int)(CameraManager.Instance.MainCamera.orthographicSize * 2f * CameraManager.Instance.MainCamera.aspect);
            renderParams.m_FullResObjectHeight = (int)(CameraManager.Instance.MainCamera.orthographicSize * 2f);
            renderParams.m_ThumbnailCameraPosition = renderParams.m_FullResCameraPosition;
            renderParams.m_ThumbnailObjectWidth = THUMBNAIL_WIDTH;
            renderParams.m_ThumbnailObjectHeight = THUMBNAIL_HEIGHT;
            
            renderParams.m_DoFullResRender = true;
            renderParams.m_FullResWidth = renderParams.m_FullResObjectWidth;
            renderParams.m_FullResHeight = renderParams.m_FullResObjectHeight;
            renderParams.m_ThumbnailWidth = (int)(THUMBNAIL_WIDTH * THUMBNAIL_RESOLUTION_FACTOR);
            renderParams.m_ThumbnailHeight = (int)(THUMBNAIL_HEIGHT * THUMBNAIL_RESOLUTION_FACTOR);
            
            // Stored so that RenderCallback can finish the close with the same parameters after
            // the render completes.
            m_CloseViewParameters = parameters;
            this.StartStoppableCoroutine(BaseCreationItemManager.RenderItemEndOfFrame(renderParams, RenderCallback), false);
        }
        else
        {
            base.CloseView (parameters);
        }
    }    

    protected override void OnViewClosed()
    {
        base.OnViewClosed ();
        
        Telemetry.InGameTimer_JewelryBox_End();
    }

    protected override void OnViewOpened()
    {
        base.OnViewOpened ();
        PlayFirstVO();
	}

	/// <summary>
	/// With a flash pending, this method only starts the flash; CameraFlashEnded clears the flag
	/// and calls it again, which then takes the tray branch. The base opening sequence is not
	/// called here; OnTrayStateChange calls it once the tray is shown.
	/// </summary>
	protected override void StartOpeningSequence()
    {
        if(m_NeedFlash && m_CameraFlash != null)
        {
            m_CameraFlash.m_FlashCompleted = CameraFlashEnded;
            m_CameraFlash.CameraFlashEnd();
        }
        else
        {
            if(null != m_JewelryTray)
            {
				ResizeTrayButtonColliderHeight(TRAY_BUTTON_SHOWN_COLLIDER_HEIGHT);

                m_NextButton.SetEnabled(false);
                m_JewelryTray.Show();
            }

            if(m_PlaceLatestJewelry)
            {
                PulseLatestJewelry();
            }
        }
    }
    
    
    /// <summary>
    /// Adds the thumbnail to the gallery with the full-res texture under "Full_Texture", then
    /// performs the close that CloseView held back.
    /// </summary>
    protected void RenderCallback(Texture2D thumbnail, Texture2D fullRes)
    {
        Dictionary<string, object> newParams = new Dictionary<string, object>();
        newParams.Add("Full_Texture", fullRes);
        GalleryItemManager.Instance.AddToGallery(thumbnail, newParams);

        base.CloseView (m_CloseViewParameters);
    }

    /// <summary>
    /// Next is disabled while the tray is showing or shown and enabled while it is hiding or
    /// hidden. The first SHOWN during the OPENING state resumes the base opening sequence.
    /// </summary>
    private void OnTrayStateChange(TrayController.eTrayState state)
    {
        if(state == TrayController.eTrayState.SHOWN || state == TrayController.eTrayState.SHOWING)
        {
            m_NextButton.SetEnabled(false);
        }
        
        if(state == TrayController.eTrayState.HIDDEN || state == TrayController.eTrayState.HIDING)
        {
            m_NextButton.SetEnabled(true);
        }
        
        if(state == TrayController.eTrayState.SHOWN && m_StateId == View.eStateId.OPENING)
        {
            base.StartOpeningSequence();    
        }
    }
    
    
    /// <summary>
    /// Plays the next feedback line in rotation, advances the static index with wraparound, and
    /// reruns the opening sequence now that the flash flag is false.
    /// </summary>
    private void CameraFlashEnded()
    {
        m_NeedFlash = false;
        VOController.Instance.PlayVO(new VOController.sVOInfo(PHOTO_FEEDBACK_VO[m_PhotoFeedbackVOIndex]));
        m_PhotoFeedbackVOIndex = (m_PhotoFeedbackVOIndex + 1) % PHOTO_FEEDBACK_VO.Count;
        StartOpeningSequence();
    }

    /// <summary>
    /// Adds a 6-pulse effect to the first cell of the tray's scroll list, which is taken to hold
    /// the latest jewelry. Nothing happens when there are no creation items. The pulse stops when
    /// the cell is touched.
    /// </summary>
    private void PulseLatestJewelry()
    {
        if(JewelryCreationItemManager.Instance.CreationItems.Count == 0)
        {
            return;
        }
        ItemContainer latestJewelry = m_JewelryTray.ScrollItemController.ScrollItemContainers[0].GetComponent<ItemContainer>();
        JewelryScrollDataCellItem draggable = latestJewelry.GetComponentsInChildren<JewelryScrollDataCellItem>()[0];
        PulseObject pulse = draggable.m_ThumbnailAsset.gameObject.AddComponent<PulseObject>();
        pulse.m_PulsesNumber = 6;
        pulse.m_Amplitude = 1.1f;
        pulse.m_PulseSpeed = 8f;
        pulse.StartPulse(0f);
    }

	/// <summary>
	/// Changes only the y size of the tray button's 3D box collider and keeps x and z.
	/// </summary>
	private void ResizeTrayButtonColliderHeight(float size)
	{
		if(null != m_TrayButton)
		{
			BoxCollider collider = m_TrayButton.GetComponent<BoxCollider>();
			Vector3 colliderSize = collider.size;
			colliderSize.y = size;
			collider.size = colliderSize;
		}
	}

    //// Starts the VO after a fix delay (VO delay)
    private void PlayFirstVO()
    {
        // Chain setup: when the voice queue empties, the second timer starts, and 2 seconds later
        // PlaySecondVO runs. Which opening line plays depends on the latest-jewelry flag and on
        // the static intro flag.
        m_SecondVOTimer.m_OnDone = PlaySecondVO;
        VOController.Instance.m_OnQueuedVOsEnded = m_SecondVOTimer.Start;

        if(m_PlaceLatestJewelry)
        {
            VOController.Instance.PlayVO(new VOController.sVOInfo("In-game-JewelryBox/EvmevanJP_JewelryBox_TryOn", true, false, float.MaxValue, null));
        }
        else if(!m_HasPlayedIntroFromMainMenu)
        {
             m_HasPlayedIntroFromMainMenu = true;
             VOController.Instance.PlayVO(new VOController.sVOInfo("JewelryBox/EvmevanJPJewelryBox_Intro", true, false, float.MaxValue, null));
        }

    }

    //// Starts the third VO (check 3 VO strategy)
    private void PlaySecondVO()
    {
        // Sets up the same queue-end chain for the third timer, which leads to PlayThirdVO.
        m_ThirdVOTimer.m_OnDone = PlayThirdVO;
        VOController.Instance.m_OnQueuedVOsEnded = m_ThirdVOTimer.Start;

        if(m_PlaceLatestJewelry)
        {
            VOController.Instance.PlayVO(new VOController.sVOInfo("In-game-JewelryBox/EvmevanJP_Photo_JewelryPlacement", true, false, float.MaxValue, null));
        }
    }

    //// Plays the instructions VO
    private void PlayThirdVO()
    {
         VOController.Instance.PlayVO(new VOController.sVOInfo("In-game-JewelryBox/EvmevanJP_JewelryBox_Inactivity", false, false, float.MaxValue, null));
    }
    
    #region SubjectObserver implementation
    public override void OnNotify (ISubject subject, object args)
    {
        base.OnNotify (subject, args);
        // The tray button toggles the tray and swaps collider height and Next state. SHOWING
        // counts as shown and HIDING counts as hidden. Take Picture opens photo mode when pictures
        // are available and passes the latest-jewelry flag on, or else shows a message box. Next
        // goes to the main menu with the payoff flag.
        if(m_TrayButton.IsFired(subject, args))
        {
			if(null != m_JewelryTray)
			{
                if(m_JewelryTray.State == TrayController.eTrayState.SHOWN || m_JewelryTray.State == TrayController.eTrayState.SHOWING)
				{
					ResizeTrayButtonColliderHeight(TRAY_BUTTON_HIDDEN_COLLIDER_HEIGHT);

                    m_NextButton.SetEnabled(true);

					m_JewelryTray.Hide();
				}
                else if(m_JewelryTray.State == TrayController.eTrayState.HIDDEN ||  m_JewelryTray.State == TrayController.eTrayState.HIDING)
                {
					ResizeTrayButtonColliderHeight(TRAY_BUTTON_SHOWN_COLLIDER_HEIGHT);

                    m_NextButton.SetEnabled(false);

                    m_JewelryTray.Show();
                }
            }
        }
        else if(m_TakePictureButton.IsFired(subject, args))
        {
            if(GenericFunctions.PicturesAvailableOForPhotoMode())
            {
                Dictionary<string, object> newParams = new Dictionary<string, object>();
                newParams.Add(GameConstants.JEWELRY_BOX_PLACE_LATEST_JEWELRY_KEY, m_PlaceLatestJewelry);
                FlowManager.Instance.TriggerAction(GameConstants.FLOW_ACTION_GO_TO_PHOTO_MODE, newParams);
            }
            else
            {
                GenericFunctions.ShowMessageBox(LocalizationManager.Instance.GetLocalizedString("PHOTOS_RESTRICTION_TEXT"), MessageBoxPopup.eMessageBoxType.Ok, GameConstants.FLOW_ACTION_GO_TO_MESSAGE_BOX_POPUP);
            }
        }
        else if(m_NextButton.IsFired(subject, args))
        {
            Telemetry.InGameStep04_Bracelet_Picture();
            Dictionary<string, object> newParams = new Dictionary<string, object>();
			newParams.Add(MainMenuView.PAYOFF_PARAM, true);
            FlowManager.Instance.TriggerAction(GameConstants.FLOW_ACTION_GO_TO_MAIN_MENU, newParams);
        }
    }
    #endregion    
}
