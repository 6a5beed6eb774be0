/*
 * Runs the photo-taking screen for a jewelry activity. It shows the outline that matches the
 * current activity and lets the user cycle through the outlines. It dims, hides or shows the
 * camera and album buttons according to the camera count and whether the photo library is
 * restricted. A picture from the device camera is written to disk under the current outline's
 * name, and either kind of picture is handed to the jewelry box through a flow action with a
 * parameter dictionary. Button presses arrive through OnNotify, which also restarts an inactivity
 * timer that Update uses to replay a hint voice-over; telemetry timers start in Start and end just
 * before leaving for the jewelry box.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using TelraTia.Extensions;

public class CustomPhotoModule : PhotoModule
{
    /// <summary>
    /// These give the directory under Application.persistentDataPath and the base file name used by
    /// GoToJewelryBox. The outline name and ".png" are appended, so a shot taken with the hand
    /// outline becomes Latest_Picture_HandOutline.png.
    /// </summary>
    public const string LATEST_PICTURE_DIRECTORY = "JewelryBoxLatestPicture";
    public const string LATEST_PICTURE_FILENAME = "Latest_Picture";

    /// <summary>
    /// These sprite name pairs are passed to IconUIButton.ChangeIcon as the up and pushed icons.
    /// The no-outline pair is never used, because that case hides the icon instead.
    /// </summary>
    private const string NO_OUTLINE_BUTTON = "ToggleButtonNone";
    private const string NO_OUTLINE_BUTTON_PUSH = "ToggleButtonNonePush";
    private const string PORTRAIT_OUTLINE_BUTTON = "ToggleButtonHead";
    private const string PORTRAIT_OUTLINE_BUTTON_PUSH = "ToggleButtonHeadPush";
    private const string HAND_OUTLINE_BUTTON = "ToggleButtonHand";
    private const string HAND_OUTLINE_BUTTON_PUSH = "ToggleButtonHandPush";

    /// <summary>
    /// These must equal the names of the GameObjects in m_Outlines, because outlines are found and
    /// icons chosen by comparing GameObject.name against these strings.
    /// </summary>
    private const string PORTRAIT_OUTLINE_GAMEOBJECT_NAME = "PortraitOutline";
    private const string HAND_OUTLINE_GAMEOBJECT_NAME = "HandOutline";
    private const string NO_OUTLINE_GAMEOBJECT_NAME = "NoOutline";

    /// <summary>
    /// Chooses the outline that InitOutline shows first: the three head-worn activities share the
    /// portrait outline, and the bracelet uses the hand outline. NoOutline has no entry, so it is
    /// reached only by cycling. The indexer throws for any activity type not listed here.
    /// </summary>
    public static readonly Dictionary<GameConstants.eActivityType, string> OUTLINE_GAMEOBJECT_NAMES =
        new Dictionary<GameConstants.eActivityType, string>
        {
            { GameConstants.eActivityType.NECKLACE, PORTRAIT_OUTLINE_GAMEOBJECT_NAME },
            { GameConstants.eActivityType.HEADBAND, PORTRAIT_OUTLINE_GAMEOBJECT_NAME },
            { GameConstants.eActivityType.EARRINGS, PORTRAIT_OUTLINE_GAMEOBJECT_NAME },
            { GameConstants.eActivityType.BRACELET, HAND_OUTLINE_GAMEOBJECT_NAME }
        };

    /// <summary>
    /// This is the rotation order for PlayIntroVO: CAMERA, then FLIP_CAMERA, then ALBUM, then back
    /// to CAMERA.
    /// </summary>
    private enum eVOTypes
    {
        CAMERA,
        FLIP_CAMERA,
        ALBUM
    }

    public UIButton m_SwitchOutlineButton;
    public GameObject m_TakePictureButton;
    public UIButton m_AlbumButton;

    private const float DEFAULT_INACTIVITY_VO_TIME = 10f;

    private const float INACTIVE_BUTTON_ALPHA = 0.4f;

    /// <summary>
    /// The outline objects are cycled in list order. The list must hold at least one entry, because
    /// the icon, save and telemetry code all index into it.
    /// </summary>
    public List<GameObject> m_Outlines = new List<GameObject>();

    /// <summary>
    /// Index in m_Outlines of the outline now shown. It wraps back to 0 when it reaches Count, so
    /// it stays in range.
    /// </summary>
    private int m_CurrentOutlineIndex = 0;
    /// <summary>
    /// This field is static, so the rotation carries over from one screen instance to the next
    /// instead of restarting at CAMERA.
    /// </summary>
    private static eVOTypes m_IntroVOType = eVOTypes.CAMERA;

    /// <summary>
    /// Fires the hint voice-over in Update after 10 seconds with no notification; OnNotify restarts
    /// the timer on each notification.
    /// </summary>
    protected Timer m_InactivityVOTimer = new Timer(DEFAULT_INACTIVITY_VO_TIME);

    protected override void Start()
    {
        // This is read before base.Start() so that the front-camera choice for this activity is in
        // place when the base start-up runs. The key is formed by inserting the activity's asset
        // name into a format string, and a GameConstants default is used when the key is absent.
        m_StartWithFrontCamera = ConfigurationManager.Instance.GetBoolValue(string.Format(GameConstants.JEWELRY_BOX_USE_FRONT_CAMERA_DEFAULT_KEY, PersistantObjetManager.Instance.ActivityType.ToString().EnumToAssetName()), GameConstants.JEWELRY_BOX_USE_FRONT_CAMERA_DEFAULT_VALUE);

        base.Start();
        InitOutline();

        // With no camera, the whole camera button group is hidden.
        if(NumCamerasOnDevice() == 0 && m_CameraButtons != null)
        {
            m_CameraButtons.gameObject.SetActive(false);
        }

        // The hint timer is started only when the album is usable and there is a second camera;
        // otherwise it is not started here.
        if(!IsDeviceLibraryResricted() && NumCamerasOnDevice() > 1)
        {
             m_InactivityVOTimer.Start();
        }

        OnViewLoadedTelemetry();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_SwitchOutlineButton = null;
        m_Outlines.Clear();
        m_Outlines = null;
    }

    protected void Update()
    {
        // Returning before the timer update means that paused time does not count toward the 10
        // seconds.
        if(PauseManager.Instance.IsPaused)
        {
            return;
        }

        m_InactivityVOTimer.Update();
        if(m_InactivityVOTimer.IsDone)
        {
            // The hint is not queueable, and the timer restarts right after it, so the hint
            // repeats every 10 seconds of inactivity.
            VOController.Instance.PlayVO(new VOController.sVOInfo("In-game-Phototaking/EvmevanJP_Game_PhotoTakingDetails", _IsQueueable: false));
            m_InactivityVOTimer.Start();
        }
    }

    /// <summary>
    /// Each call plays one step of the intro rotation and pulses the matching button five times.
    /// The state advances even when the step is skipped because its feature is unavailable. For
    /// example, on a one-camera device the FLIP_CAMERA call plays nothing, and the next call plays
    /// the album hint.
    /// </summary>
    public void PlayIntroVO()
    {
        PulseObject audioButtonToPulse = null;
        switch(m_IntroVOType)
        {
            case eVOTypes.CAMERA:
                if(NumCamerasOnDevice() > 0)
                {
                    VOController.Instance.PlayVO(new VOController.sVOInfo("In-game-Phototaking/EvmevanJP_Game_PhotoConfirmation1"));
                    audioButtonToPulse = m_TakePictureButton.AddComponent<PulseObject>();
                }
                m_IntroVOType = eVOTypes.FLIP_CAMERA;
            break;
            case eVOTypes.FLIP_CAMERA:
                if(NumCamerasOnDevice() > 1)
                {
                    VOController.Instance.PlayVO(new VOController.sVOInfo("In-game-Phototaking/EvmevanJP_Game_PhotoFlip"));
                    audioButtonToPulse = m_SwitchCameraButton.AddComponent<PulseObject>();
                }
                m_IntroVOType = eVOTypes.ALBUM;
            break;
            case eVOTypes.ALBUM:
                if(!IsDeviceLibraryResricted())
                {
                    VOController.Instance.PlayVO(new VOController.sVOInfo("In-game-Phototaking/EvmevanJP_Game_LoadPhoto"));
                    audioButtonToPulse = m_AlbumButton.gameObject.AddComponent<PulseObject>();
                }
                m_IntroVOType = eVOTypes.CAMERA;
            break;
        }

        // The button is null when the step was skipped, so nothing pulses.
        if(null != audioButtonToPulse)
        {
            audioButtonToPulse.m_IsRepeating = false;
            audioButtonToPulse.m_PulsesNumber = 5;
            audioButtonToPulse.StartPulse();
        }
    }

    /// <summary>
    /// Returns true exactly when at least one camera is reported. Capture is stopped when there is
    /// no camera and started otherwise, and the buttons are updated between those two steps.
    /// </summary>
    protected override bool RefreshCameraCaptureAvailability()
    {
        int numCameras = NumCamerasOnDevice();

        if(numCameras <= 0)
        {
            StopCameraCapture();
        }

        if(m_CameraButtons)
        {
            // The device has a camera, and by extension all the live effects
            // to be able to "take a picture"
            if(HardwareManager.Instance.DeviceHasCamera())
            {
                // Choosing an "active" color
                Color enableColor = Color.white;

                //Account for hardware weirdness
                if(numCameras <= 0)
                {
                    // Here camera hardware is reported but no camera is usable. The buttons stay
                    // visible at 0.4 alpha, and tapping them leads to the restriction popup in
                    // OnNotify.
                    enableColor.a = INACTIVE_BUTTON_ALPHA;
                }

                foreach(Renderer tmpRenderer in m_CameraButtons.GetComponentsInChildren<Renderer>())
                {
                    if(null != tmpRenderer.material)
                    {
                        tmpRenderer.material.color = enableColor;
                    }
                }
            }
            else
            {
                // With no camera hardware at all, the buttons are hidden instead of dimmed.
                GameObjectPre4Support.SetActivePre4(m_CameraButtons, false);
            }
        }

        if(m_SwitchCameraButton)
        {
            // Switching needs two cameras, so the button is shown only when numCameras is above 1.
            GameObjectPre4Support.SetActivePre4(m_SwitchCameraButton, numCameras > 1);
        }

        if(null != m_AlbumButton)
        {
            Color enableColor = Color.white;
            // A restricted library dims the album button to 0.4 alpha. The button stays tappable,
            // and OnNotify answers a tap with a popup.
            if(IsDeviceLibraryResricted())
            {
                enableColor.a = INACTIVE_BUTTON_ALPHA;
            }

            foreach(Renderer tmpRenderer in m_AlbumButton.GetComponentsInChildren<Renderer>())
            {
                if(null != tmpRenderer.material)
                {
                    tmpRenderer.material.color = enableColor;
                }
            }
        }

        bool canUseCamera = numCameras > 0;
        if(canUseCamera)
        {
            StartCameraCapture();
        }

        // With no picture available for photo mode, the screen leaves for the jewelry box at once,
        // with no parameters.
        if(!GenericFunctions.PicturesAvailableOForPhotoMode())
        {
            FlowManager.Instance.TriggerAction(GameConstants.FLOW_ACTION_GO_TO_JEWELRY_BOX, null, null);
        }

        return canUseCamera;
    }

    protected override void FlashMidwayCallback()
    {
        // Without a FlowManager there is nowhere to send the picture, so the base flash behaviour
        // runs instead.
        if(FlowManager.IsInstanceNull)
        {
            base.FlashMidwayCallback();
            return;
        }

        if(m_CameraTexture != null)
        {
            // In this path base.FlashMidwayCallback is not called. The camera texture's snapshot
            // goes straight to the jewelry box with the flash shown, and it is saved to disk. If
            // m_CameraTexture is null, nothing happens.
            GoToJewelryBox(m_CameraTexture.TakePicture(), showFlashInJewelryBox: true, fromDeviceCamera: true);
            AudioManager.Instance.PlaySFX(GameConstants.CAMERA_FLASH_SFX_PATH);
        }
    }

    protected override void ChoosePhotoSucceed(string param)
    {
        // base.ChoosePhotoSucceed runs first, and the picture is then read back from the
        // container's main texture. The as cast gives null if that texture is not a Texture2D.
        // Album pictures are not saved to disk.
        base.ChoosePhotoSucceed(param);
        GoToJewelryBox(m_PictureContainer.renderer.material.mainTexture as Texture2D,
            showFlashInJewelryBox: false, fromDeviceCamera: false);
    }

    private void InitOutline()
    {
        // Enable the right outline as per the current activity
        for(int i = 0; i < m_Outlines.Count; i++)
        {
            // Every outline is hidden except the one named for the current activity. If none
            // matches, all stay hidden and the index stays 0. If several match, all of them are
            // shown but the index keeps the last one.
            if(m_Outlines[i].name == OUTLINE_GAMEOBJECT_NAMES[PersistantObjetManager.Instance.ActivityType])
            {
                m_Outlines[i].SetActive(true);
                m_CurrentOutlineIndex = i;
            }
            else
            {
                m_Outlines[i].SetActive(false);
            }
        }

        // The button always shows the icon of the next outline, not the current one.
        SwitchOutlineButtonIcon();
    }

    private void SwitchOutlineButtonIcon()
    {
        // Looks one step ahead with the same wrap as SwitchOutline. For example, with three
        // outlines and index 2, next is 3, which wraps to 0.
        int nextOutlineIndex = m_CurrentOutlineIndex + 1;
        if(nextOutlineIndex == m_Outlines.Count)
        {
            nextOutlineIndex = 0;
        }

        // A name other than the three constants leaves the icon unchanged. The button must be an
        // IconUIButton, because the as cast otherwise yields null.
        switch(m_Outlines[nextOutlineIndex].name)
        {
            case PORTRAIT_OUTLINE_GAMEOBJECT_NAME:
                (m_SwitchOutlineButton as IconUIButton).m_IconSprite.renderer.enabled = true;
                (m_SwitchOutlineButton as IconUIButton).ChangeIcon(PORTRAIT_OUTLINE_BUTTON, PORTRAIT_OUTLINE_BUTTON_PUSH);
             break;
            
            case HAND_OUTLINE_GAMEOBJECT_NAME:
                (m_SwitchOutlineButton as IconUIButton).m_IconSprite.renderer.enabled = true;
                (m_SwitchOutlineButton as IconUIButton).ChangeIcon(HAND_OUTLINE_BUTTON, HAND_OUTLINE_BUTTON_PUSH);
            break;
            
            case NO_OUTLINE_GAMEOBJECT_NAME:
                (m_SwitchOutlineButton as IconUIButton).m_IconSprite.renderer.enabled = false;
            break;
        }
    }

    private void SwitchOutline()
    {
        // Advances and wraps: index 2 of three outlines becomes 3 and then 0. Afterwards exactly
        // one outline is active.
        m_CurrentOutlineIndex++;
        if(m_CurrentOutlineIndex == m_Outlines.Count)
        {
            m_CurrentOutlineIndex = 0;
        }

        for(int i = 0; i < m_Outlines.Count; i++)
        {
            m_Outlines[i].SetActive(i == m_CurrentOutlineIndex ? true : false);
        }

        // The icon is refreshed after the index changes, so it names the outline that follows.
        SwitchOutlineButtonIcon();
    }

    private void GoToJewelryBox(Texture2D picture, bool showFlashInJewelryBox, bool fromDeviceCamera)
    {
        // Telemetry goes first, reporting the outline and the rotation state while still on this
        // screen.
        OnViewClosedTelemetry();

        // Save the picture on the disk now so that it's available when we boot in the Jewelry Box in 'Return to Jewelry Box' mode
        string latestpictureDirectory = Path.Combine(Application.persistentDataPath, LATEST_PICTURE_DIRECTORY);
        // Only camera shots are written. The file name depends only on the outline, so every shot
        // taken with the same outline uses the same path.
        if(fromDeviceCamera)
        {
            ImageManager.SaveTextureToDisk(latestpictureDirectory, LATEST_PICTURE_FILENAME + "_" + m_Outlines[m_CurrentOutlineIndex].name + ".png", picture);
        }
        
        // So we can tell the JewerBox the photo has just been taken so it can animate it.
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        // The picture, whether to play the flash, and where the picture came from are passed to
        // the jewelry box under GameConstants keys.
        parameters.Add(GameConstants.PHOTO_MODE_PICTURE_PARAMETER_KEY, picture);
        parameters.Add(GameConstants.PHOTO_MODE_SHOW_FLASH_KEY, showFlashInJewelryBox);
        parameters.Add(GameConstants.PHOTO_MODE_DEVICE_CAMERA_KEY, fromDeviceCamera);

        FlowManager.Instance.TriggerAction(GameConstants.FLOW_ACTION_GO_TO_JEWELRY_BOX, parameters, null);
    }

    private void OnViewClosedTelemetry()
    {
        // m_CurrentOutlineIndex must still be valid here, so this has to run before m_Outlines is
        // cleared in OnDestroy.
        string outline = m_Outlines[m_CurrentOutlineIndex].name;
        Telemetry.InGameResult_JewelryBox_Complete(outline);

        // Reports the name of the rotation state at closing, which is the step the next
        // PlayIntroVO call will take.
        string cameraAction = m_IntroVOType.ToString();
        // Activity types other than these four send only the outline result above.
        switch(PersistantObjetManager.Instance.ActivityType)
        {
            case GameConstants.eActivityType.BRACELET:
                Telemetry.InGameTimer_Bracelet_Picture_End();
                Telemetry.InGameResult_Bracelet_Picture(cameraAction);
             break;
            
            case GameConstants.eActivityType.EARRINGS:
                Telemetry.InGameTimer_Earring_Picture_End();
                Telemetry.InGameResult_Earring_Picture(cameraAction);
            break;

            case GameConstants.eActivityType.HEADBAND:
                Telemetry.InGameTimer_Headband_Picture_End();
                Telemetry.InGameResult_Headband_Picture(cameraAction);
            break;

            case GameConstants.eActivityType.NECKLACE:
                Telemetry.InGameTimer_Necklace_Picture_End();
                Telemetry.InGameResult_Necklace_Picture(cameraAction);
            break;
        }       
    }

    private void OnViewLoadedTelemetry()
    {
        // Starts the per-activity picture timer that OnViewClosedTelemetry ends.
        switch(PersistantObjetManager.Instance.ActivityType)
        {
            case GameConstants.eActivityType.BRACELET:
                Telemetry.InGameTimer_Bracelet_Picture_Start();
             break;
            
            case GameConstants.eActivityType.EARRINGS:
                Telemetry.InGameTimer_Earring_Picture_Start();
            break;

            case GameConstants.eActivityType.HEADBAND:
                Telemetry.InGameTimer_Headband_Picture_Start();
            break;

            case GameConstants.eActivityType.NECKLACE:
                Telemetry.InGameTimer_Necklace_Picture_Start();
            break;
        }       
    }

    private void ShowCameraRestrictedPopup()
    {
        // Both popups show the localized text for their key with a single OK button, through the
        // message box flow action.
        GenericFunctions.ShowMessageBox(LocalizationManager.Instance.GetLocalizedString("CAMERA_RESTRICTION_TEXT"), MessageBoxPopup.eMessageBoxType.Ok, GameConstants.FLOW_ACTION_GO_TO_MESSAGE_BOX_POPUP);
    }

    private void ShowAlbumRestrictedPopup()
    {
        GenericFunctions.ShowMessageBox(LocalizationManager.Instance.GetLocalizedString("PHOTOS_RESTRICTION_TEXT"), MessageBoxPopup.eMessageBoxType.Ok, GameConstants.FLOW_ACTION_GO_TO_MESSAGE_BOX_POPUP);
    }

    public override void OnNotify(ISubject aSubject, object aArgs)
    {
        // The outline button is matched by reference before the generic ID switch, and IsFired
        // decides whether this notification is its fire.
        if(aSubject is UIButton && m_SwitchOutlineButton.IsFired(aSubject, aArgs))
        {
            SwitchOutline();
        }

        // The as cast yields null for a subject that is not a button, and the condition treats
        // null as false.
        if(aSubject as UIButton)
        {
            // Button notifications must carry a ButtonState in aArgs, because the cast throws
            // otherwise. Only ButtonFire acts, so down, up and cancel states are ignored here.
            ButtonComponent.ButtonState buttonState = (ButtonComponent.ButtonState)aArgs;
            if(buttonState == ButtonComponent.ButtonState.ButtonFire)
            {
                int uiButtonID = (aSubject as UIButton).m_UIButtonID;

                switch(uiButtonID)
                {
                    // Start capture
                    case (int) ButtonIDs.StartCamera:
                        StartCameraCapture();
                    break;

                    // Pause capture
                    case (int) ButtonIDs.PauseCamera:
                        PauseCameraCapture();
                    break;

                    // Stop Capture
                    case (int) ButtonIDs.StopCamera:
                        StopCameraCapture();
                    break;

                    // Switch Camera
                    case (int) ButtonIDs.SwitchCamera:
                        // An unavailable action answers with a popup instead of being ignored,
                        // which matches the dimmed buttons.
                        if(NumCamerasOnDevice() > 1)
                        {
                            SwitchCamera();
                        }
                        else
                        {
                            ShowCameraRestrictedPopup();
                        }
                    break;

                    // Take Picture
                    case (int) ButtonIDs.TakePicture:     // From the camera
                        if(NumCamerasOnDevice() > 0)
                        {
                            TakePicture();
                        }
                        else
                        {
                            ShowCameraRestrictedPopup();
                        }
                    break;

                    // Load Picture
                    case (int) ButtonIDs.ChooseFromDeviceAlbum:    // From the camera album
                        if(!IsDeviceLibraryResricted())
                        {
                            ChoosePictureFromDeviceLibrary();
                        }
                        else
                        {
                            ShowAlbumRestrictedPopup();
                        }
                    break;
                }
            }
        }

        // This runs for every notification, including ignored ones, so any button activity
        // postpones the hint.
        m_InactivityVOTimer.Start();    // Restart the timeout counter after any actions.
    }
}
