/*
 * Shows one gallery photo full screen, with delete, e-mail, social share and save-to-device
 * buttons. OnViewLoaded copies the photo's full-resolution texture onto m_Photo, scaled to its
 * pixel size, and picks kids or parents restrictions from the current flow view key. Button
 * presses arrive through OnNotify. Delete asks for confirmation in a message box; an OK, seen in
 * OnFocusGain, marks the photo for removal and closes the view, and OnViewClosed does the removal.
 * Sharing paths wait for end of frame, capture the scene through m_RenderCamera with the watermark
 * shown, and report results through message boxes and telemetry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LandanoStudios.Extensions;

public class GalleryPhotoView : View 
{
	public Renderer m_Photo = null;
	public Camera m_RenderCamera = null;
	public UIButton m_ParentsCornerButton = null;
	public UIButton m_DeleteButton = null;
	public UIButton m_EmailButton = null;
	public UIButton m_FacebookButton = null;
	public UIButton m_DownloadButton = null;
	public GameObject m_Watermark = null;
	
	private GalleryItemData m_GalleryItem = null;
	/// <summary>
	/// Removal waits until OnViewClosed, so the photo stays in the gallery while the view is still
	/// closing.
	/// </summary>
	private bool m_DeleteOnClose = false;
	
	/// <summary>
	/// KIDS or PARENTS, set in OnViewLoaded; it selects the parents VO and the album label sent
	/// with save telemetry.
	/// </summary>
	private GameConstants.eRestrictionType m_Restrictions;
	
    //***************************************************************//
    // Unity Functions
    //***************************************************************//
    protected override void Awake()
	{
		base.Awake();
		
		// Also run after load and on resume from pause; each run hides the e-mail and share
		// buttons and the parent object of the parents corner button.
		RefreshRestrictions();
	}
	
	public void OnApplicationPause(bool pause)
	{
		if(pause == false)
		{
			RefreshRestrictions();
		}
	}
	
    //***************************************************************//
	// View Override Functions
    //***************************************************************// 
	public override void OnViewLoaded (Dictionary<string, object> parameters)
	{
		base.OnViewLoaded (parameters);
		
		if(parameters.ContainsKey(CustomGalleryView.GALLERY_PHOTO_ID) && m_Photo != null)
		{
			// The id must be stored as an int; any other type makes the cast throw.
			int galleryItemId = (int)parameters[CustomGalleryView.GALLERY_PHOTO_ID];
			
			m_GalleryItem = GalleryItemManager.Instance.GetGalleryItem(galleryItemId);
			
			// The texture is copied before CleanFullRes runs on the item, and the copy is what
			// gets displayed.
			Texture2D image = Instantiate(m_GalleryItem.FullRes) as Texture2D;
			GalleryItemManager.Instance.GetGalleryItem(galleryItemId).CleanFullRes();
			m_Photo.renderer.material.mainTexture = image;
			// Scaling by pixel size gives a 1024x768 image a local scale of (1024, 768, 0), so the
			// quad keeps the image's aspect ratio.
			Vector3 scale = new Vector3(image.width, image.height, 0);
			m_Photo.transform.localScale = scale;
		}
		
		// Any current view key other than the kids gallery photo view means parents restrictions.
		m_Restrictions = FlowManager.Instance.CurrentView.Key == GameConstants.FLOW_KIDS_GALLERY_PHOTO_VIEW_NAME? GameConstants.eRestrictionType.KIDS : GameConstants.eRestrictionType.PARENTS;
		
		if(m_Restrictions == GameConstants.eRestrictionType.PARENTS)
		{
			VOController.Instance.PlayVO(new VOController.sVOInfo("ParentsGallery/EvmevanJP_ParentsGallery2", false, true, 180f, null));
		}
		
		RefreshRestrictions();
		
		AudioManager.Instance.CustomPlayMusic(GameConstants.MAIN_MENU_MUSIC_PATH, true);
	}
	
	protected override void OnFocusGain ()
	{
		base.OnFocusGain ();
		
		string from = string.Empty;
		// FROM and ACTION default to empty strings when missing, so the string comparisons below
		// never see null.
		if(m_Parameters.ContainsKey("FROM"))
		{
			from = (string)m_Parameters["FROM"];
		}
		
		string action = string.Empty;
		if(m_Parameters.ContainsKey("ACTION"))
		{
			action = (string)m_Parameters["ACTION"];
		}
		
		// Only an OK from the delete confirmation popup deletes; cancel leaves the view unchanged.
		if(from == GameConstants.FLOW_GALLERY_PICTURE_DELETE_POPUP_NAME)
		{
			if(action == GameConstants.FLOW_ACTION_OK)
			{
				HandleDeletePhotoConfirm();
			}
			else if(action == GameConstants.FLOW_ACTION_CANCEL)
			{
			}
		}
	}
		
	protected override void OnViewClosed ()
	{
		base.OnViewClosed();
		
		if(m_DeleteOnClose)
		{
			// Relies on m_GalleryItem having been set in OnViewLoaded.
			GalleryItemManager.Instance.RemoveFromGallery(m_GalleryItem.ItemIndex);
		}
	}
    //***************************************************************//
    // Helper Functions
    //***************************************************************//
	private void RefreshRestrictions()
	{
		DisableSharing();
		m_ParentsCornerButton.transform.parent.gameObject.SetActive(false);
	}
	
	private void EnableSharing()
	{
        m_FacebookButton.gameObject.SetActive(true);

		if(SharingManager.Instance.CanSendEmail())
		{
			m_EmailButton.gameObject.SetActive(true);
		}
	}
	
    private void DisableSharing()
	{
        m_FacebookButton.gameObject.SetActive(false);
		m_EmailButton.gameObject.SetActive(false);
	}

	private void HandleParentsCornerPressed()
	{
		GenericFunctions.GoToParentPage();
	}
	
	private void HandleDeleteButtonPressed()
	{
		VOController.Instance.PlayVO(new VOController.sVOInfo("FriendshipAlbum/EvmevanJP_JewelryBox_DeletePhoto"));
		// An OK from this popup is handled in OnFocusGain.
		GenericFunctions.ShowMessageBox(LocalizationManager.Instance.GetLocalizedString("ALBUM_POPUP_DELETEPHOTO"), MessageBoxPopup.eMessageBoxType.OkCancel, GameConstants.FLOW_ACTION_GO_TO_DELETE_PHOTO_POPUP);
	}
	
	private void HandleDeletePhotoConfirm()
	{		
		m_DeleteOnClose = true;
		HandleDeletedPhoto();
	}
	
	private void HandleDeletedPhoto()
	{
		FlowManager.Instance.TriggerAction(GameConstants.FLOW_ACTION_CLOSE, null, null);
	}
	
	private IEnumerator HandleEmailButtonPressed()
	{
		// Waiting for the end of the frame lets rendering finish before GetSharingImage captures
		// the scene.
		yield return new WaitForEndOfFrame();
		
		SendEmail(GetSharingImage());
	}

	private void HandleFacebookButtonPressed()
	{
		FacebookTryPublishPhoto();
	}
	
	private IEnumerator HandleDownloadButtonPressed()
	{
		yield return new WaitForEndOfFrame();
		
		SaveImageToLibrary(GetSharingImage());
	}
    //***************************************************************//
    // Facebook Share Functions
    //***************************************************************// 
    private void FacebookTryPublishPhoto()
	{
		if (LandanoFacebookHelper.IsUserLoggedIn) 
        {
			// When not logged in, a login is requested and HandleFacebookLogin is subscribed to
			// continue the publish once it completes.
			this.StartStoppableCoroutine(FacebookPublishPhoto(), true);
		} 
        else 
        {
			LandanoFacebookHelper.FacebookLogin("email, user_location, user_likes, user_birthday, publish_actions");
			LandanoFacebookHelper.OnFacebookLogin += HandleFacebookLogin;
		}
	}
	
	private void HandleFacebookLogin()
	{
        // Unsubscribing first makes the handler run once per login attempt, so repeated presses do
        // not stack publishes.
        LandanoFacebookHelper.OnFacebookLogin -= HandleFacebookLogin;
		
		if (LandanoFacebookHelper.IsUserLoggedIn) 
        {
			this.StartStoppableCoroutine(FacebookPublishPhoto(), true);
		} 
        else 
        {
			GenericFunctions.ShowMessageBox(LocalizationManager.Instance.GetLocalizedString("SHARING_FACEBOOK_FAILURE"), MessageBoxPopup.eMessageBoxType.Ok, GameConstants.FLOW_ACTION_GO_TO_MESSAGE_BOX_POPUP);
		}
	}

	private IEnumerator FacebookPublishPhoto()
	{
		yield return new WaitForEndOfFrame();

		byte[] image = GetSharingImage().EncodeToPNG();
		string filename = "photo.png";
		string text = LocalizationManager.Instance.GetLocalizedString("SHARING_FACEBOOK_TEXT");
		string url = "http://apps.example/app_support/jewelry_party/app_redirect.php";
		text = string.Format("{0}\n\n{1}", text, url);
		
		// The spinner stays up until HandleFacebookPublishPhoto hides it, on success or on error.
		Utils.ShowSpinner(true, true, null);
        
		LandanoFacebookHelper.PublishPhoto(image, filename, text, HandleFacebookPublishPhoto);
	}
	
	private void HandleFacebookPublishPhoto(FBResult result)
	{
		Utils.ShowSpinner(false, false, null);
        
		// A null or empty error string counts as success.
		if(string.IsNullOrEmpty(result.Error))
		{
			Telemetry.Album_Picture_Facebook_Share("Success");
			GenericFunctions.ShowMessageBox(LocalizationManager.Instance.GetLocalizedString("SHARING_FACEBOOK_SUCCESS"), MessageBoxPopup.eMessageBoxType.Ok, GameConstants.FLOW_ACTION_GO_TO_MESSAGE_BOX_POPUP);
		}
		else
		{
			Telemetry.Album_Picture_Facebook_Share("Fail");
			GenericFunctions.ShowMessageBox(LocalizationManager.Instance.GetLocalizedString("SHARING_FACEBOOK_FAILURE"), MessageBoxPopup.eMessageBoxType.Ok, GameConstants.FLOW_ACTION_GO_TO_MESSAGE_BOX_POPUP);
		}
	}
	
    //***************************************************************//
    // Image Save Functions
    //***************************************************************// 
    private void SaveImageToLibrary(Texture2D image)
	{
		Telemetry.Album_Picture_Device_Tap();
		
		SharingManager.Instance.SaveImageToLibrary(image, "photo.png");
		
		// The handler is attached after the save call and removes itself when it runs.
		SharingManager.Instance.m_SharingResult += HandleImageSaved;
	}
	
	private void HandleImageSaved(SharingManager.sSharingDelegate result)
	{
		SharingManager.Instance.m_SharingResult -= HandleImageSaved;
		
		switch(result.description)
		{
			case SharingManager.eSharingDescription.IMAGE_SAVED:
			{
				GenericFunctions.ShowMessageBox(LocalizationManager.Instance.GetLocalizedString("PHOTO_CONFIRMATION_TITLE"), MessageBoxPopup.eMessageBoxType.Ok, GameConstants.FLOW_ACTION_GO_TO_MESSAGE_BOX_POPUP);
				// After a successful save the download button is greyed to half alpha and
				// disabled, so the photo cannot be saved again from this view.
				m_DownloadButton.GetComponent<LandanoSprite>().color = new Color(Color.gray.r, Color.gray.g, Color.gray.b, 0.5f);
				m_DownloadButton.m_IsEnabled = false;
				break;
			}
			
			case SharingManager.eSharingDescription.PHOTOS_RESTRICTED:
			{
				GenericFunctions.ShowMessageBox(LocalizationManager.Instance.GetLocalizedString("PHOTOS_RESTRICTION_TEXT"), MessageBoxPopup.eMessageBoxType.Ok, GameConstants.FLOW_ACTION_GO_TO_MESSAGE_BOX_POPUP);
				break;
			}
		}
		
		// Any result other than IMAGE_SAVED, including PHOTOS_RESTRICTED, is reported as Fail.
		string status = result.description == SharingManager.eSharingDescription.IMAGE_SAVED? "Success" : "Fail";
		string location = m_Restrictions == GameConstants.eRestrictionType.PARENTS? "Parents Album" : "Kids Album";
		Telemetry.Album_Picture_Device_Saved(status, location);
	}
	
    //***************************************************************//
    // Email Functions
    //***************************************************************// 
    private void SendEmail(Texture2D image)
	{
		string body = LocalizationManager.Instance.GetLocalizedString("EMAIL_MSG");
		string url = "http://apps.example/app_support/jewelry_party/app_redirect.php";
		// The localized body is a format string whose {0} receives the link.
		body = string.Format(body, url);
		
		EmailData emailData = new EmailData();
		emailData.ImageAttachment = image;
		emailData.Subject = LocalizationManager.Instance.GetLocalizedString("EMAIL_SUBJECT");
		emailData.Body = body;
		emailData.IsHtml = true;
		SharingManager.Instance.SendEmail(emailData);
		
		SharingManager.Instance.m_SharingResult += HandleEmailSent;
	}
	
	private void HandleEmailSent(SharingManager.sSharingDelegate result)
	{
		SharingManager.Instance.m_SharingResult -= HandleEmailSent;
		
		// Only a SENT result shows a message; other results show nothing.
		switch(result.description)
		{
			case SharingManager.eSharingDescription.SENT:
			{
				GenericFunctions.ShowMessageBox(LocalizationManager.Instance.GetLocalizedString("EMAIL_SUCCESS"), MessageBoxPopup.eMessageBoxType.Ok, GameConstants.FLOW_ACTION_GO_TO_MESSAGE_BOX_POPUP);
				break;
			}
		}
	}
	
    //***************************************************************//
    // Image Generation Functions
    //***************************************************************// 
    private Texture2D GetSharingImage()
	{
		// World-space size of the main camera's view: orthographicSize 5 and aspect 1.5 give
		// height 10 and width 15.
		float width = (CameraManager.Instance.MainCamera.orthographicSize * 2) * CameraManager.Instance.MainCamera.aspect;
		float height = CameraManager.Instance.MainCamera.orthographicSize * 2;
		
		// Matching the render camera's size and aspect to the main camera frames the same area;
		// the texture size passed below is those world units truncated to int, so the example
		// above gives 15x10 pixels.
		m_RenderCamera.orthographicSize = height * 0.5f;
		m_RenderCamera.aspect = width/height;
		
		// The watermark is active only for the duration of the capture.
		m_Watermark.SetActive(true);
		
		Texture2D image = ImageManager.RenderToTexture(m_RenderCamera, (int)width, (int)height, TextureFormat.RGB24, RenderTextureFormat.Default, null, true, false);
		
		m_Watermark.gameObject.SetActive(false);
		
		return image;
	}
	
    //***************************************************************//
    // Message Handler Functions
    //***************************************************************// 
    public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);
		
		// Each button acts only on its Fire state; the cast assumes every notification carries a
		// ButtonState.
		if((subject == m_ParentsCornerButton) && ((ButtonComponent.ButtonState)args == ButtonComponent.ButtonState.Fire))
		{
			HandleParentsCornerPressed();
		}
        else if((subject == m_DeleteButton) && ((ButtonComponent.ButtonState)args == ButtonComponent.ButtonState.Fire))
		{
			HandleDeleteButtonPressed();
		}
		else if((subject == m_EmailButton) && ((ButtonComponent.ButtonState)args == ButtonComponent.ButtonState.Fire))
		{
			this.StartStoppableCoroutine(HandleEmailButtonPressed(), true);
		}
        else if((subject == m_FacebookButton) && ((ButtonComponent.ButtonState)args == ButtonComponent.ButtonState.Fire))
		{
			Telemetry.Album_Picture_Facebook_Tap();
			HandleFacebookButtonPressed();
		}
        else if((subject == m_DownloadButton) && ((ButtonComponent.ButtonState)args == ButtonComponent.ButtonState.Fire))
		{
			this.StartStoppableCoroutine(HandleDownloadButtonPressed(), true);
		}
    }
}
