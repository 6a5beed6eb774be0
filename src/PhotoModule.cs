using UnityEngine;
using System.Collections;

public class PhotoModule : Observer 
{
	public CameraTexture m_CameraTexture;
	public PictureContainer m_PictureContainer;
	public CameraFlash m_CameraFlash;
	public bool m_StartWithFrontCamera;
	public FrontCameraSettings m_FrontCameraSettings;
	
	public GameObject m_CameraButtons;
	public GameObject m_SwitchCameraButton;
	public ConfirmationPopUp m_ConfirmationPopUp;
	public bool m_PlayOnStart = true;	
	public Material m_PictureContainerDefaultMaterial;
	
	private AndroidJavaClass m_PhotoPickerPlugin;

	public enum FrontCameraSettings 
	{
		NormalToNormal,
		MirrorToMirror,
		MirrorToNormal
	}

	/// <summary>
	/// Id of each button of the phot module to link ui components with events.
	/// </summary>
	public enum ButtonIDs
	{
		StartCamera,
		StopCamera,
		PauseCamera,
		TakePicture,
		SwitchCamera,
		ChooseFromDeviceAlbum
	}
	
	
	protected override void Start()
	{
		base.Start();
		
		if(!m_CameraTexture)
		{
			Debug.LogWarning("You should assign a camera texture to the photo module");
		}
		
		RefreshCameraCaptureAvailability();
		
		if(m_CameraFlash)
		{
			// Flash callbacks are wired before capture can start, so the first TakePicture crops
			// at midway and shows the popup at the end.
			m_CameraFlash.m_FlashMidway = new CameraFlash.FlashMidway(FlashMidwayCallback);
			m_CameraFlash.m_FlashCompleted = new CameraFlash.FlashCompleted(FlashCompletedCallback);
		}
		
		if(m_PlayOnStart)
		{
			StartCameraCapture();
		}
		
		// The plugin is set up after any initial capture start, and this GameObject's name is
		// passed to it.
		m_PhotoPickerPlugin = new AndroidJavaClass("com.Photo.PhotoPicker");
		m_PhotoPickerPlugin.CallStatic("RegisterPhotoPickerCallbacks", gameObject.name);
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		StopAllCoroutines();
		m_CameraTexture = null;
		m_PictureContainer = null;
		m_CameraFlash = null;
		m_CameraButtons = null;
		m_ConfirmationPopUp = null;
		m_SwitchCameraButton = null;
		m_PictureContainerDefaultMaterial = null;
	}
	
	private void OnApplicationPause(bool pause)
	{
		if(!pause)
		{
			// Restarting by name avoids stacking several refreshes after repeated resumes.
			StopCoroutine("WaitToRefreshCameraCaptureAvailability");
			StartCoroutine("WaitToRefreshCameraCaptureAvailability");
		}
		
		// Pause and focus both route here. The isPlaying check makes repeated calls with the same
		// visibility do nothing.
		OnApplicationVisible(!pause);
	}	
	
	
	private void OnApplicationFocus(bool focus)
	{
		OnApplicationVisible(focus);
	}	
	
	public override void OnNotify (ISubject aSubject, object aArgs)
	{
		// clicked button
		if (aSubject as UIButton)
		{
			// From IDLE to fire
			ButtonComponent.ButtonState newState = (ButtonComponent.ButtonState)aArgs;
			if(newState == ButtonComponent.ButtonState.ButtonFire)
			{
				int buttonId = (aSubject as UIButton).m_UIButtonID;
				switch(buttonId)
				{
					case (int) ButtonIDs.StartCamera: // start
						StartCameraCapture();
						break;
					case (int) ButtonIDs.PauseCamera: // pause
						PauseCameraCapture();
						break;
					case (int) ButtonIDs.StopCamera: // stop
						StopCameraCapture();
						break;
					case (int) ButtonIDs.SwitchCamera: // switch
						SwitchCamera();
						break;
					case (int) ButtonIDs.TakePicture: // picture
						TakePicture();
						break;
					case (int) ButtonIDs.ChooseFromDeviceAlbum: // open picker
						ChoosePictureFromDeviceLibrary();
						break;
				}
			}
		}	
	}

	protected virtual void ChoosePhotoSucceed(string param)
	{
		try
		{
			// param is expected as "width;height". A parse failure or a missing part is caught and
			// logged.
			string[] size = param.Split(';');
			int textureWidth = int.Parse(size[0]);
			int textureHeight = int.Parse(size[1]);
			// An empty texture is applied so it has a native ID, and the plugin then fills it with
			// the chosen image.
			Texture2D imageTexture = new Texture2D(textureWidth, textureHeight, TextureFormat.ARGB32, false);
			imageTexture.Apply(false, false);
			m_PhotoPickerPlugin.CallStatic("PhotoModuleBindTexture", imageTexture.GetNativeTextureID(), textureWidth, textureHeight);
			m_PictureContainer.SetTexture(imageTexture,false);
			imageTexture = null;
		}
		catch(System.Exception e)
		{
			Debug.Log("exception in ReceiveImage: " + e.Message);
		}
	}

	protected virtual void ChoosePhotoCancel()
	{

	}
	
	/// <summary>
	/// Check if a device can use the camera for taking picture
	/// </summary>
	/// <returns>number of available camera</returns>
	public static int GetNumberOfCamerasOnDevice()
	{
		int nbCameras = 0;
		if(WebCamTexture.devices != null)
		{
			nbCameras = WebCamTexture.devices.Length;
		}
		return nbCameras;
	}
	
	/// <summary>
	/// Start webcam capture and display the result on the camera texture plane.
	/// </summary>
	public void StartCameraCapture()
	{
		if(m_CameraTexture)
		{
			m_CameraTexture.StartCameraCapture(m_StartWithFrontCamera, m_FrontCameraSettings);
		}
	}
	
	/// <summary>
	/// Pause the webcam capture (video frozen in the last frame captured).
	/// </summary>
	public void PauseCameraCapture()
	{
		if(m_CameraTexture)
		{
			m_CameraTexture.PauseCameraCapture();
		}
	}
	
	
	/// <summary>
	/// Stop the camera capture and free ressources.
	/// </summary>
	public void StopCameraCapture()
	{
		if(m_CameraTexture)
		{
			m_CameraTexture.StopCameraCapture();
		}
	}

	public void SwitchCamera()
	{
		if(m_CameraTexture)
		{
			m_CameraTexture.SwitchCamera();
		}
	}
	
	/// <summary>
	/// Start the camera flash. Midway the crop of the webcam texture is taken and shown,
	/// then the confirmation popup is displayed when the flash completes.
	/// </summary>
	public virtual void TakePicture()
	{
		if(m_CameraFlash) 
		{
			m_CameraFlash.CameraFlashStart();
		}
	}
	
	/// <summary>
	/// Open the library of the device in order to allow the user to choose a picture.
	/// </summary>
	public void ChoosePictureFromDeviceLibrary()
	{	
		m_PhotoPickerPlugin.CallStatic("ChoosePhoto");
	}
	
	public static bool IsDeviceLibraryResricted()
	{
		return false;
	}
	
	/// <summary>
	/// Check if a device has cameras.
	/// </summary>
	/// <returns>number of cameras on the device</returns>
	public int NumCamerasOnDevice()
	{
		if(m_CameraTexture)
		{
			return m_CameraTexture.NumCamerasOnDevice;
		}
		else
		{
			Debug.Log("Photo Module : You need to assign a camera texture to detect device");
		}
		
		return 0;
	}

	public Texture2D GetFinalPicture()
	{
		if(m_PictureContainer)
		{
			return m_PictureContainer.GetTexture();
		}
		return null;
	}

	public virtual void AcceptPicture()
	{

	}
	public virtual void RetryPicture()
	{
		ResetPictureContainer();
	}

	public void ResetPictureContainer()
	{
		if(m_PictureContainer)
		{
			m_PictureContainer.renderer.material = m_PictureContainerDefaultMaterial;
		}
	}

	private void OnApplicationVisible(bool visible)
	{
		if(m_CameraTexture != null && m_CameraTexture.WebCamTexture != null && m_CameraTexture.WebCamTexture.isPlaying != visible)
		{
			if(visible)
			{
				// A capture that was paused resumes on the same texture.
				StartCameraCapture();
			}
			else
			{
				// Runs only while playing, so the toggling pause always pauses here.
				PauseCameraCapture();
			}
		}

	}

	#region IEnumerators
	private System.Collections.IEnumerator WaitToRefreshCameraCaptureAvailability()
	{
		// Waits one frame after resume before recounting the cameras.
		yield return null;
		RefreshCameraCaptureAvailability();
	}
	#endregion

	#region Visual Component
	protected void ShowConfirmationPopUp(bool state)
	{
		if(m_ConfirmationPopUp)
		{
			m_ConfirmationPopUp.ShowConfirmationPopUp(state);
		}
	}
	
	/// <summary>
	/// Enable/disable button availability
	/// </summary>
	/// <returns>True if at least one camera is available.</returns>
	protected virtual bool RefreshCameraCaptureAvailability()
	{
		int nbCameras = NumCamerasOnDevice();
		// With no camera, capture is stopped and the camera buttons are hidden.
		if(nbCameras <= 0)
		{
			StopCameraCapture();
		}
		
		if(m_CameraButtons)
		{
			GameObjectPre4Support.SetActivePre4(m_CameraButtons, nbCameras > 0);
		}
		
		if(m_SwitchCameraButton)
		{
			// The switch button is shown only when there is more than one camera.
			GameObjectPre4Support.SetActivePre4(m_SwitchCameraButton, nbCameras > 1);
		}
		
		return nbCameras > 0;
	}

	protected virtual void FlashMidwayCallback()
	{
		if(m_CameraTexture)
		{
			// The crop is taken at flash midway, so the picture is taken while the screen is
			// flashing.
			Texture2D texture = m_CameraTexture.TakePicture();
			m_PictureContainer.SetTexture(texture);
			texture = null;
		}
	}

	protected virtual void FlashCompletedCallback()
	{
		ShowConfirmationPopUp(true);
	}
	#endregion
}
