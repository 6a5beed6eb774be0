/*
 * Drives the main menu screen. On load it records telemetry and reads the FROM and payoff
 * parameters to pick the scroll target, whether the payoff sequence runs and which interstitial
 * shows; it also refreshes the recent creation thumbnails. Static fields limit the intro
 * voice-over to one play and carry the inactivity voice-over rotation across instances. An
 * instance timer, advanced only while unpaused and restarted by every OnNotify call and after each
 * inactivity line, triggers those lines. When the close parameters ask for it, closing is held
 * until queued voice-overs end.
 */
using System;
using System.Collections.Generic;
using LandanoStudios.Extensions;
using ChartboostSDK;
using UnityEngine;

public class MainMenuView : View
{
    /// <summary>
    /// Positive velocities make ScrollToPane animate with ScrollTo; zero snaps straight to the
    /// item.
    /// </summary>
    private const float SCROLL_VELOCITY_ENTER_VIEW = 1300;
    private const float SCROLL_VELOCITY_INSTANT = 0;
    /// <summary>
    /// Pane snapped to instantly when the view loads with a payoff.
    /// </summary>
    private const string GALLERY_SCROLL_ITEM_ID = "PhotoBook";
    /// <summary>
    /// Found by name with GameObject.Find and hidden on each load.
    /// </summary>
    private const string PARENTS_CORNER_SHARING_INDICATOR_NAME = "ParentsCornerSharingIndicator";

    #region Inspector Variables
    public UIButton m_PrivacyButton;
    public UIButton m_ParentsCornerButton;
    public ScrollItemController m_ScrollItemController;

    [SerializeField]
    private UIButton m_SettingsButton;
    [SerializeField]
    private ScrollData m_ScrollData;
    #endregion Inspector Variables

    /// <summary>
    /// Key in the load parameters; its presence, not its value, starts the payoff sequence.
    /// </summary>
    public const string PAYOFF_PARAM = "PAYOFF_PARAM";

    /// <summary>
    /// Refreshed every frame in Update, even while paused.
    /// </summary>
    public List<RepositionToResizeCam> m_AnchoredObjects = new List<RepositionToResizeCam>();

    /// <summary>
    /// Slots filled newest first; index 0 goes to the payoff sequence, so a payoff needs at least
    /// one entry.
    /// </summary>
    public List<GalleryScrollDataCellItem> m_RecentsCreation = new List<GalleryScrollDataCellItem>();

    private bool m_StartPayoffSequence = false;

    private const float DEFAULT_INACTIVITY_VO_TIME = 15.0f;
    /// <summary>
    /// Calls OnInactivity after 15 seconds without a restart; the callback is assigned in
    /// OnViewLoaded.
    /// </summary>
    private Timer m_InactivityVOTimer = new Timer(DEFAULT_INACTIVITY_VO_TIME);
    private readonly List<string> INACTIVITY_VOS = new List<string>() { "Mainmenu/EvmevanJP_MainMenu_Inactivity2", "Mainmenu/EvmevanJP_MainMenu_Beads_left" };
    /// <summary>
    /// Static, so the next inactivity line carries over between main menu instances.
    /// </summary>
    private static int m_InactivityVOIndex = 0;
    /// <summary>
    /// Static, so the intro voice-over plays at most once across main menu instances.
    /// </summary>
    private static bool m_HasPlayedIntroVO = false;
    /// <summary>
    /// Set from close parameters; while true, StartClosingSequence does nothing and OnVOEnded runs
    /// the base closing sequence.
    /// </summary>
    private bool m_IsWaitingForVO;
    private bool m_OpenedFromLaunch;
    private bool m_ShowMainMenuChartboostInterstitial;
        
    #region Callbacks
    protected override void Awake()
    {
        base.Awake();

        // Matched by the unsubscribe in OnDestroy.
        VOController.Instance.m_OnQueuedVOsEnded += OnVOEnded;

        // Runs first so the pane is destroyed before the scroll data is initialized and handed to
        // the controller.
        RemovePhotoModeIfNoJewelry();

        m_ScrollData.Initialization(true);
        m_ScrollItemController.ScrollData = m_ScrollData;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_PrivacyButton = null;
        m_ParentsCornerButton = null;

        if (!VOController.IsInstanceNull)
        {
            VOController.Instance.m_OnQueuedVOsEnded -= OnVOEnded;
        }
    }

    protected virtual void Update()
    {
        foreach (RepositionToResizeCam anchoredObject in m_AnchoredObjects)
        {
            anchoredObject.Refresh();
        }

        // The timer only advances when not paused, so paused time does not count toward the 15
        // seconds.
        if (PauseManager.Instance.IsPaused)
        {
            return;
        }
        m_InactivityVOTimer.Update();
    }
    #endregion Callbacks


    #region View Transitions Methods
    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);

        Telemetry.MainMenuSession_Start();
        Telemetry.MainMenuSession_User_Type(InAppStoreController.Instance.HasUserPurchasedProducts() ? "Paid" : "Free");

        // Returning with a payoff ends the telemetry timer for the current activity type; other
        // types end none.
        if (parameters.ContainsKey(PAYOFF_PARAM))
        {
            // End the activity timer 
            switch (PersistantObjetManager.Instance.ActivityType)
            {
                case GameConstants.eActivityType.BRACELET:
                    Telemetry.InGameTimer_Bracelet_End();
                    break;
                case GameConstants.eActivityType.EARRINGS:
                    Telemetry.InGameTimer_Earrings_End();
                    break;
                case GameConstants.eActivityType.HEADBAND:
                    Telemetry.InGameTimer_Headband_End();
                    break;
                case GameConstants.eActivityType.NECKLACE:
                    Telemetry.InGameTimer_Necklace_End();
                    break;
            }

            m_StartPayoffSequence = true;

            // Snaps to the gallery pane; StartOpeningSequence later starts the payoff with the
            // newest creation.
            ScrollToPane(SCROLL_VELOCITY_INSTANT, GALLERY_SCROLL_ITEM_ID);
        }
        

        if (parameters.ContainsKey("SKIPPED"))
        {
            // Only a boxed true counts as skipped; any other value reports Not Skipped.
            bool wasWatchingSkipped = parameters["SKIPPED"].Equals(true);
            Telemetry.MainMenuIntro_Completed(wasWatchingSkipped ? "Skipped" : "Not Skipped");
        }

        // Arriving from the intro video, splash or native movie player marks a launch, which
        // selects the launch interstitial in OnViewOpened.
        if (parameters.ValueEquals("FROM", "INTRO_VIDEO") || parameters.ValueEquals("FROM", "SPLASH") || parameters.ValueEquals("FROM", "NATIVE_MOVIE_PLAYER"))
        {
            m_OpenedFromLaunch = true;
        }

        bool openedFromGallery = parameters.ValueEquals("FROM", GameConstants.FLOW_KIDS_GALLERY_VIEW_NAME) || parameters.ValueEquals("FROM", GameConstants.FLOW_PARENTS_GALLERY_VIEW_NAME);
        bool openedFromParentPage = parameters.ValueEquals("FROM", GameConstants.FLOW_PARENT_PAGE_VIEW_NAME);
        bool openedFromSettings = parameters.ValueEquals("FROM", GameConstants.FLOW_VIEW_SETTINGS);
        bool openedFromStore = parameters.ValueEquals("FROM", GameConstants.FLOW_VIEW_STORE) || parameters.ValueEquals("FROM", GameConstants.FLOW_VIEW_STORE_NO_POPUP);
        // The main menu interstitial is allowed only when not returning from the gallery, parent
        // page, settings or store views.
        m_ShowMainMenuChartboostInterstitial = !(openedFromGallery ||
                                                 openedFromParentPage ||
                                                 openedFromSettings ||
                                                 openedFromStore);

        // If exiting from any of these views
        PersistantObjetManager.Instance.UnloadGame();
        // Game and gallery state are released on every load, whichever view came before.
        BeadCreationItemManager.Instance.CleanGallery();
        PersistantObjetManager.Instance.HasPlayedTouchGiftVO = false;
        SetMostRecentGalleryItem();
        
        // Assigned before each start so the timer calls this instance's OnInactivity.
        m_InactivityVOTimer.m_OnDone = OnInactivity;
        m_InactivityVOTimer.Start();

        AudioManager.Instance.SetMusicAsLooping(true);
        AudioManager.Instance.CustomPlayMusic(GameConstants.MAIN_MENU_MUSIC_PATH,true);

        // Parents corner button and sharing indicator start hidden on every load.
        m_ParentsCornerButton.gameObject.SetActive(false);
        GameObject recommendationIndicator = GameObject.Find(PARENTS_CORNER_SHARING_INDICATOR_NAME);
        if(recommendationIndicator != null)
        {
            recommendationIndicator.SetActive(false);
        }
    }

    protected override void StartOpeningSequence ()
    {
        base.StartOpeningSequence ();
        if (m_StartPayoffSequence)
        {
            // Uses slot 0, which SetMostRecentGalleryItem filled during OnViewLoaded when a
            // gallery item exists.
            GetComponent<MainMenuPayoff>().StartPayoffSequence(m_RecentsCreation[0]);
        }
        else
        {
            // Snaps to the last activity's pane, e.g. NECKLACE becomes "NecklaceActivity".
            ScrollToPane(SCROLL_VELOCITY_INSTANT, PersistantObjetManager.Instance.ActivityType);

            // Rewards waiting in NewMainMenuRewardedItems are animated through MainMenuPayoff.
            if (RewardItemManager.Instance.NewMainMenuRewardedItems.Count > 0)
            {
                GetComponent<MainMenuPayoff>().AnimatedRewards();
            }
        }
    }

    protected override void OnViewOpened()
    {
        base.OnViewOpened();

        // The more apps button is skipped during a payoff sequence.
        if(!m_StartPayoffSequence)
        {
            Telemetry.CrossPromotionmoreapps_Button_Served("Main Menu");
            MoreAppsManager.Instance.ShowMoreAppsButton(GameConstants.MORE_APPS_LOCATION_MAIN_MENU, GameConstants.MORE_APPS_BUTTON_MAIN_MENU_PREFAB_PATH);
        }
        // Launch interstitial takes priority; otherwise the main menu one shows only when allowed
        // and no payoff runs.
        if(m_OpenedFromLaunch)
        {
            Chartboost.showInterstitial(GameConstants.CHARTBOOST_LOCATION_LAUNCH);
        }
        else if(m_ShowMainMenuChartboostInterstitial && !m_StartPayoffSequence)
        {
            Chartboost.showInterstitial(GameConstants.CHARTBOOST_LOCATION_MAIN_MENU);
        }

        if (!m_HasPlayedIntroVO)
        {
            VOController.Instance.PlayVO(new VOController.sVOInfo("Mainmenu/EvmevanJP_MainMenu_Inactivity1"));
            m_HasPlayedIntroVO = true;
        }
    }
    
    protected override void OnViewClosed()
    {
        base.OnViewClosed();

        Telemetry.MainMenuSession_End();
        MoreAppsManager.Instance.HideMoreAppsButton();
    }

    public override void CloseView(Dictionary<string, object> parameters)
    {
        //Has the card been watched and needs to wait for VO
        if (parameters.ContainsKey(GameConstants.FLOW_MAIN_MENU_WAIT_FOR_VO_KEY))
        {
            // The value is cast to bool; true holds closing until OnVOEnded.
            m_IsWaitingForVO = (bool)parameters[GameConstants.FLOW_MAIN_MENU_WAIT_FOR_VO_KEY];
        }
        base.CloseView(parameters);
    }
    protected override void StartClosingSequence()
    {
        // While waiting, the base closing sequence runs later from OnVOEnded.
        if (!m_IsWaitingForVO)
        {
            base.StartClosingSequence();
        }
    }
    #endregion View Transitions Methods

    #region Recent Creations
    protected void SetMostRecentGalleryItem()
    {
        // Slot i shows the (i+1)-th newest gallery item, e.g. with 5 items slot 0 gets item 4 and
        // slot 1 gets item 3; null slots and slots beyond the gallery count are left unchanged.
        for(int i = 0; i < m_RecentsCreation.Count; ++i)
        {
            if(m_RecentsCreation[i] != null && GalleryItemManager.Instance.GalleryItems.Count > i)
            {
                GalleryItemData galleryItem = new GalleryItemData(GalleryItemManager.Instance.GetGalleryItem(GalleryItemManager.Instance.GalleryItems.Count - (i + 1)).ItemIndex);

                m_RecentsCreation[i].SetGalleryItem(galleryItem);

                // Each slot must have a BoxCollider for this cast.
                BoxCollider collider = (BoxCollider)m_RecentsCreation[i].collider;
                float widthScaleFactor = collider.size.x / m_RecentsCreation[i].GalleryItem.Thumbnail.width;
                float hightScaleFactor = collider.size.y / m_RecentsCreation[i].GalleryItem.Thumbnail.height;
                // The larger ratio makes the thumbnail cover the collider on both axes: a 2 by 2
                // collider and a 200 by 100 thumbnail give 0.02, so scale 4 by 2.
                float maxScaleFactor = hightScaleFactor > widthScaleFactor ? hightScaleFactor : widthScaleFactor;

                m_RecentsCreation[i].transform.localScale = new Vector3(m_RecentsCreation[i].GalleryItem.Thumbnail.width * maxScaleFactor, m_RecentsCreation[i].GalleryItem.Thumbnail.height * maxScaleFactor, 1);
            }
        }
    }
    #endregion Recent Creations

    private void OnInactivity()
    {
        // Plays the current line, advances the static index with wraparound over the two entries,
        // then restarts the timer so a line plays after every 15 seconds of inactivity.
        VOController.Instance.PlayVO(new VOController.sVOInfo(INACTIVITY_VOS[m_InactivityVOIndex]));
        m_InactivityVOIndex = (m_InactivityVOIndex + 1) % INACTIVITY_VOS.Count;
        m_InactivityVOTimer.Start();
    }

    private void OnVOEnded()
    {
        // Calls the base method directly, since the override skips closing while the flag is set.
        if(m_IsWaitingForVO)
        {
            base.StartClosingSequence();
        }
    }

    private void RemovePhotoModeIfNoJewelry()
    {
        // A null or empty creation list removes the PhotoDressUp pane and its displayed object;
        // only the first match is destroyed.
        if (JewelryCreationItemManager.Instance.CreationItems == null || JewelryCreationItemManager.Instance.CreationItems.Count == 0)
        {
            var scrollItems = m_ScrollData.GetComponentsInChildren<ScrollDataItem>();
            foreach (ScrollDataItem scrollItem in scrollItems)
            {
                if (scrollItem.m_ItemId == "PhotoDressUp")
                {
                    DestroyImmediate(scrollItem.m_ToBeDisplayed);
                    DestroyImmediate(scrollItem.gameObject);
                    break;
                }
            }
        }
    }

    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);

        // Only release events act; other states fall through to the timer restart.
        if (args is ButtonComponent.ButtonState && (ButtonComponent.ButtonState)args == ButtonComponent.ButtonState.RELEASED)
        {
            if (subject == m_PrivacyButton)
            {
                Telemetry.MainMenu_PrivacyPolicy();
                // Opens the privacy policy in a native web view only when the internet is
                // reachable; otherwise shows the no-wifi popup.
                if (LandanoInternetReachability.Instance.IsInternetReachable)
                {
                    NativeWebViewManager.NativeWebViewShowView("http://www.privacy-policy.example/?p=privacy&hide_topbar=yes");
                }
                else
                {
                    GenericFunctions.ShowNoWifiPopup();
                }
            }
            else if (subject == m_ParentsCornerButton)
            {
                Telemetry.MainMenuParentsCornerButton_Tapped("Main Menu");
                GenericFunctions.GoToParentPage();
            }
            else if(subject == m_SettingsButton)
            {
                Telemetry.ParentsCornersettings_Tapped();
                FlowManager.Instance.TriggerAction(GameConstants.FLOW_ACTION_GO_TO_SETTINGS);
            }
        }

        // Every notification, of any kind, restarts the inactivity timer.
        m_InactivityVOTimer.Start();
    }

    #region Scrolling
    /// <summary>
    /// Linear search by item ID; returns -1 when absent, which ScrollToPane treats as no scroll.
    /// </summary>
    private int GetPaneIndexByItemId(string itemId)
    {
        List<ScrollDataItem> components = m_ScrollItemController.ScrollData.m_ComponentList;
        for (int i = 0; i < components.Count; ++i)
        {
            if (components[i].m_ItemId == itemId)
            {
                return i;
            }
        }
        return -1;
    }

    private void ScrollToPane(float velocity, GameConstants.eActivityType activityType)
    {
        string titleCaseActivityType = ToTitleCase(activityType.ToString());
        string itemId = string.Format("{0}Activity", titleCaseActivityType);
        ScrollToPane(velocity, itemId);
    }
    
    private void ScrollToPane(float velocity, string itemId)
    {
        int index = GetPaneIndexByItemId(itemId);
        if(index >= 0)
        {
            // Positive velocity animates by index; zero or negative snaps by item ID.
            if (velocity > 0)
            {
                m_ScrollItemController.ScrollTo(velocity, index);
            }
            else
            {
                m_ScrollItemController.SnapToItem(itemId);
            }
        }
    }
    #endregion

    private string ToTitleCase(string text)
    {
        // A fixed English culture keeps the result independent of the device's culture;
        // lowercasing first matters because ToTitleCase leaves all-uppercase words such as enum
        // names unchanged.
        var cultureInfo = new System.Globalization.CultureInfo("en");
        var textInfo = cultureInfo.TextInfo;
        return textInfo.ToTitleCase(text.ToLower());
    }
}
