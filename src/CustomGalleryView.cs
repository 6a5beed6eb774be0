/*
 * Runs the photo album screen for both kids and parents. When the view loads, it reads where the
 * user came from and sends album telemetry. It then picks kids or parents mode from the current
 * flow view and sets the matching header, voice-over and parents-corner visibility. Taps forwarded
 * by the gallery tray open the single-photo view with the tapped item's index, and a press of the
 * parents-corner button leaves for the parent page. m_Restrictions is the state shared between
 * loading and RefreshRestrictions, so it must be assigned before the refresh runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomGalleryView : GalleryView {

    public const string GALLERY_PHOTO_ID = "GalleryPhotoView";

    public GalleryTray m_TrayManager;
    public UIButton m_ParentsCornerButton;
    public LocalizedText m_TitleText;
    public LocalizedText m_TitleTextShadow;

    private GameConstants.eRestrictionType m_Restrictions;

    protected override void Awake()
    {
        base.Awake();
        // Runs before OnViewLoaded, so it acts on the field's default value; the real mode is
        // applied once the view loads.
        RefreshRestrictions();
    }

    protected override void Start()
    {
        base.Start();
        // Subscribed in Start and removed in OnDestroy, so the tray stops calling this view once
        // the view is destroyed.
        m_TrayManager.m_OnGalleryItemTapAction += OnItemTap;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_TrayManager.m_OnGalleryItemTapAction -= OnItemTap;
    }

    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);
        m_ParentsCornerButton.gameObject.SetActive(false);
        // The parameters must hold a FROM entry: a missing key makes the dictionary indexer throw,
        // and a non-string value gives null.
        string from = parameters["FROM"] as string;

        Telemetry.Album(from);
        Telemetry.InGameTimer_PhotoBook_Start();
        // Coming back from either photo view does not count as a new album result; only the timer
        // restarts.
        if (from != GameConstants.FLOW_KIDS_GALLERY_PHOTO_VIEW_NAME && from != "PARENT_GALLERY_PHOTO_VIEW")
        {
            Telemetry.InGameResult_PhotoBook();
        }

        // Only the kids gallery view gives KIDS; any other current view, including a parent
        // gallery, gives PARENTS.
        m_Restrictions = FlowManager.Instance.CurrentView.Key == GameConstants.FLOW_KIDS_GALLERY_VIEW_NAME ? GameConstants.eRestrictionType.KIDS : GameConstants.eRestrictionType.PARENTS;
        if (m_Restrictions == GameConstants.eRestrictionType.PARENTS)
        {
            VOController.Instance.PlayVO(new VOController.sVOInfo("ParentsGallery/EvmevanJP_ParentsGallery1", false, true, 180f, null));
            m_TitleText.SetKey("PARENTSGALLERY_HEADER");
            m_TitleTextShadow.SetKey("PARENTSGALLERY_HEADER");
        }
        else
        {
            m_TitleText.SetKey("ALBUM_HEADER");
            m_TitleTextShadow.SetKey("ALBUM_HEADER");
        }
        // Must follow the assignment above, because it shows the corner button's parent container
        // in KIDS mode and hides it in PARENTS mode.
        RefreshRestrictions();

        AudioManager.Instance.CustomPlayMusic(GameConstants.MAIN_MENU_MUSIC_PATH, true);
        // An empty gallery still opens, with an Ok message box over it.
        if (GalleryItemManager.Instance.GalleryItems.Count == 0)
        {
            GenericFunctions.ShowMessageBox(LocalizationManager.Instance.GetLocalizedString("ALBUM_EMPTY"), MessageBoxPopup.eMessageBoxType.Ok, GameConstants.FLOW_ACTION_GO_TO_MESSAGE_BOX_POPUP);
        }
    }

    protected override void OnViewClosed()
    {
        base.OnViewClosed();
        Telemetry.InGameTimer_PhotoBook_End();
    }

    private void OnItemTap(GalleryItemData itemData)
    {
        OnItemTapTelemetry();

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        // Sends the item's index, not the data object, under the public GALLERY_PHOTO_ID key.
        parameters.Add(GALLERY_PHOTO_ID, itemData.ItemIndex);
        FlowManager.Instance.TriggerAction(GameConstants.FLOW_ACTION_GO_TO_GALLERY_PHOTO_VIEW, parameters, null);
    }

    private void RefreshRestrictions()
    {
        switch (m_Restrictions)
        {
            case GameConstants.eRestrictionType.KIDS:
                // Does nothing when the button is not assigned.
                if (m_ParentsCornerButton != null)
                {
                    m_ParentsCornerButton.transform.parent.gameObject.SetActive(true);
                }
                break;
            case GameConstants.eRestrictionType.PARENTS:
                if (m_ParentsCornerButton != null)
                {
                    m_ParentsCornerButton.transform.parent.gameObject.SetActive(false);
                }
                break;
        }
    }

    private void OnItemTapTelemetry()
    {
        // Falls back to the main menu view name when no view is current.
        string location = GameConstants.FLOW_MAIN_MENU_VIEW_NAME;
        if (PersistantObjetManager.Instance.CurrentView != null)
        {
            location = PersistantObjetManager.Instance.CurrentView.Key;
        }

        Telemetry.Album_PictureTap(location);
    }

    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);

        if (m_ParentsCornerButton.IsFired(subject, args))
        {
            GenericFunctions.GoToParentPage();
        }
    }
}
