/*
 * Shows a device camera feed on this object's renderer and turns its frames into cropped pictures.
 * It finds the cameras and picks a front or rear one. It creates a WebCamTexture at a resolution
 * chosen per device type, then rotates and scales the object so the feed covers the bounding box.
 * StartCameraCapture runs Init, which runs again only after StopCameraCapture clears
 * m_IsInitialised; a three-value state then gates pause, resume and switching. In landscape,
 * Update keeps the object's rotation in step with the texture's videoRotationAngle. TakePicture
 * reads the pixels under the bounding box and flips them to undo the object's rotation and
 * negative scale.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Renders the webcam output texture on a plane.
/// The webcam texture comes with a fixed resolution which can't be changed while the stream is running.
/// As such the plane object needs to be resized based on the WebcamTexture resolution.
/// 
/// The webcam images is subject to various distortions : 
///  - Rotation depends on the Android device orientation and possibly other factors
///  - Vertical mirroring might be necessary if the webcam is front facing
/// </summary>
public class CameraTexture : MonoBehaviour 
{
	public CameraCaptureMask m_CameraTexture;
	/// <summary>
	/// World-space area the feed must cover: SetWebcamTextureScale moves and scales the object to
	/// it, and TakePicture crops to it; both need a BoxCollider on this object too.
	/// </summary>
	public BoxCollider m_BoundingBox = null;

	private WebCamTexture m_WebcamTexture = null;
	private WebCamDevice[] m_DevicesList = null;
	private int m_CurrentDeviceId = 0;
	private bool m_IsInitialised = false;
	private bool m_HasFrontCamera = false;
	private bool m_HasBackCamera = false;
	/// <summary>
	/// Set by Init from FrontCameraSettings: when true, the sign of the object's scale is flipped
	/// on choosing the front camera and on every switch.
	/// </summary>
	private bool m_MirrorFrontCamera = false;
	/// <summary>
	/// When true, TakePicture flips the captured pixels whenever the object's scale on the mirrored
	/// axis is negative.
	/// </summary>
	private bool m_MirrorTargetPicture = false;
	private BoxCollider m_WebcamTextureCollider = null;
	public bool m_IsPortrait;
	public int m_WebCamTextureFPS = 60;
	/// <summary>
	/// Only a request: GetCameraResolution overwrites width and height before each new texture is
	/// created.
	/// </summary>
	protected int m_WebCamTextureWidth = 640;
	protected int m_WebCamTextureHeight = 480;

	private enum eStates {CameraIsCapturing, CameraPaused, CameraStopped}; 
	private eStates m_CurrentState = eStates.CameraStopped;
	/// <summary>
	/// Cached rotation, so UpdateCameraAngle writes the transform only when the z angle actually
	/// changes.
	/// </summary>
	private Vector3 m_LocalEulerAngles = Vector3.zero;
	/// <summary>
	/// DetectDevices sets this to 0 before scanning, then to the index of the last front-facing
	/// device found.
	/// </summary>
	private int m_FrontCamDeviceId = -1;
	private List<int> m_RearCamDeviceIds = new List<int>();
	/// <summary>
	/// Lets SetWebCamTexture reuse the existing texture when the chosen device has the same name.
	/// </summary>
	private string m_CurrentCameraName = string.Empty;

	public int NumCamerasOnDevice
	{
		get
		{
			// Each read reruns DetectDevices, which refreshes the device list and the front and
			// rear flags as a side effect.
			DetectDevices();
			return m_DevicesList.Length;
		}
	}

	public WebCamTexture WebCamTexture
	{
		get 
		{
			return m_WebcamTexture;
		}
	}

	#region Monobehaviour Callbacks
	void OnDestroy()
	{
		StopCameraCapture();
		m_WebcamTexture = null;
		m_DevicesList = null;
	}
	void Update()
	{
		// Portrait uses a fixed 90 degree rotation set in SetWebCamTexture, so only landscape
		// follows the video angle.
		if(!m_IsPortrait)
		{
			UpdateCameraAngle();
		}
	}

	void OnApplicationPause(bool pause) 
	{
		if(!pause)
		{
			// Re-scans on resume so the device list and front/rear flags match the cameras present
			// then.
			DetectDevices();
		}
	}
	#endregion

	public static int GetNbAvailableCameras()
	{
		int nbCameras = 0;
		bool isPlayerAuthorized = true;
		if(isPlayerAuthorized)
		{
			nbCameras = WebCamTexture.devices.Length;
		}
		return nbCameras;
	}

	public void StartCameraCapture(bool startsWithFrontCamera, PhotoModule.FrontCameraSettings frontCamSettings)
	{
		Init(frontCamSettings);
		// A paused texture is resumed as is; from the stopped state a camera is chosen again
		// through SetFrontFacingCamera.
		if (m_IsInitialised && m_CurrentState != eStates.CameraIsCapturing && NumCamerasOnDevice > 0)
		{
			if(m_CurrentState == eStates.CameraPaused && m_WebcamTexture != null)
			{
				m_WebcamTexture.Play();
				m_CurrentState = eStates.CameraIsCapturing;
			}
			else 
			{
				SetFrontFacingCamera(startsWithFrontCamera);
			}
		}
	}
	
	public void PauseCameraCapture()
	{
		if (m_IsInitialised && m_WebcamTexture != null)
		{
			// Acts as a toggle: any state other than capturing, including stopped, resumes play.
			if (m_CurrentState == eStates.CameraIsCapturing)
			{
				m_CurrentState = eStates.CameraPaused;
				m_WebcamTexture.Pause();
			}
			else
			{
				m_CurrentState = eStates.CameraIsCapturing;
				m_WebcamTexture.Play();
			}
		}
	}

	public void StopCameraCapture()
	{
		if (m_IsInitialised && m_CurrentState != eStates.CameraStopped)
		{
			m_CurrentState = eStates.CameraStopped;
			if (m_WebcamTexture != null)
			{
				m_WebcamTexture.Stop();
				// Clearing the flag makes the next start rerun Init, which reapplies the settings
				// and resets the scale to one.
				m_IsInitialised = false;
			}
		}
	}
	
	public void SwitchCamera()
	{
		if (m_IsInitialised && m_DevicesList.Length > 1 && m_WebcamTexture != null)
		{
			//Notes:
			// Stop the webcam capture before switching to the new camera
			// If it was in pause mode it will not pause the new camera.
			if (m_WebcamTexture.isPlaying || m_CurrentState != eStates.CameraStopped)
			{
				m_WebcamTexture.Stop();
			}
			
			// Cycles through all devices in list order, e.g. with 3 devices index 2 wraps to 0.
			if(++m_CurrentDeviceId >= m_DevicesList.Length)
			{
				m_CurrentDeviceId = 0;
			}
			SetWebCamTexture(m_CurrentDeviceId);

			if(m_MirrorFrontCamera)
			{
				// The flip toggles on every switch; with exactly two devices this keeps it on the
				// front camera only.
				InvertGameObjectHorizontally();
			}
		}
	}

	/// <summary>
	/// Take the webcam texture delimited by the bounding box.
	/// </summary>
	public Texture2D TakePicture()
	{
		Texture2D picture;
		Color[] colors; 
		// Cropping needs both colliders; otherwise the whole frame is copied.
		if(m_WebcamTextureCollider && m_BoundingBox)
		{
			float distanceToEdgeX;
			float distanceToEdgeY;
			float width;
			float height;

			if(m_IsPortrait)
			{
				// In portrait the object is turned 90 degrees, so the collider's world y maps to
				// texture width and x to height. Landscape example: collider x size 10, box x size
				// 5, width 640 gives offset (5-2.5)*640/10=160 and width 320, the centred band.
				// The box counts as centred on the object because SetWebcamTextureScale moved the
				// object to it.
				distanceToEdgeX = ((m_WebcamTextureCollider.bounds.extents.y - m_BoundingBox.bounds.extents.y) * m_WebcamTexture.width) /  m_WebcamTextureCollider.bounds.size.y;
				distanceToEdgeY = ((m_WebcamTextureCollider.bounds.extents.x - m_BoundingBox.bounds.extents.x) * m_WebcamTexture.height) / m_WebcamTextureCollider.bounds.size.x;
				width = (m_BoundingBox.bounds.size.y * m_WebcamTexture.width) / m_WebcamTextureCollider.bounds.size.y;
				height = (m_BoundingBox.bounds.size.x * m_WebcamTexture.height) / m_WebcamTextureCollider.bounds.size.x;
			}
			else
			{
				distanceToEdgeX = ((m_WebcamTextureCollider.bounds.extents.x - m_BoundingBox.bounds.extents.x) * m_WebcamTexture.width) /  m_WebcamTextureCollider.bounds.size.x;
				distanceToEdgeY = ((m_WebcamTextureCollider.bounds.extents.y - m_BoundingBox.bounds.extents.y) * m_WebcamTexture.height) / m_WebcamTextureCollider.bounds.size.y;
				width = (m_BoundingBox.bounds.size.x * m_WebcamTexture.width) / m_WebcamTextureCollider.bounds.size.x;
				height = (m_BoundingBox.bounds.size.y * m_WebcamTexture.height) / m_WebcamTextureCollider.bounds.size.y;
			}

			// Float sizes are truncated to whole pixels; RGB24 without mipmaps.
			picture = new Texture2D((int) width, (int) height, TextureFormat.RGB24, false);
			colors = m_WebcamTexture.GetPixels((int) distanceToEdgeX, (int) distanceToEdgeY, (int) width, (int) height);

		}
		else
		{
			picture = new Texture2D(m_WebcamTexture.width, m_WebcamTexture.height, TextureFormat.RGB24, false);
			colors = m_WebcamTexture.GetPixels(0,0, m_WebcamTexture.width, m_WebcamTexture.height);
		}

		// When the object is upside down relative to its base orientation, reversing the row-major
		// pixel array turns the image 180 degrees. Portrait tests transform.right because its base
		// rotation is 90 degrees.
		if(Vector3.Dot(transform.up, Vector3.up) < 0f && !m_IsPortrait || Vector3.Dot(transform.right, Vector3.up) < 0f && m_IsPortrait)
		{
			Reverse(ref colors);
		}

		if(m_MirrorTargetPicture)
		{
			// A negative x scale in landscape mirrors within each row; in portrait the turned
			// object mirrors on y, which here means swapping rows.
			if(transform.localScale.x < 0f && !m_IsPortrait)
			{
				InvertTextureHorizontally(ref colors, picture.width, picture.height);
			}
			else if(transform.localScale.y < 0f && m_IsPortrait)
			{
				InvertTextureVertically(ref colors, picture.width, picture.height);
			}
		}

		picture.SetPixels(colors);
		// Uploads the pixels to the GPU without generating mipmaps.
		picture.Apply(false);
		return picture;
	}

	public static bool IsPortrait()
	{
		// Static and based only on screen autorotation settings; this class never assigns the
		// m_IsPortrait field.
		return Screen.autorotateToPortrait && Screen.autorotateToPortraitUpsideDown;
	}

	protected virtual void OnOrientationChanged()
	{
	}

	/// <summary>
	/// Both branches request 960x720 for the listed device types and 640x480 for any other;
	/// subclasses may override this per facing.
	/// </summary>
	protected virtual void GetCameraResolution(bool frontFacing)
	{      
	    if(frontFacing)
		{
			switch(HardwareManager.Instance.HardwareDeviceType)
			{
			case DeviceType.iPodTouch5Gen:
			case DeviceType.iPhone4:
			case DeviceType.iPhone4S:
			case DeviceType.iPadMini1Gen:
			case DeviceType.iPadMini2Gen:
			case DeviceType.iPad3Gen:
			case DeviceType.iPad4Gen:
			case DeviceType.iPad5Gen:
			case DeviceType.iPadUnknown:	
			case DeviceType.iPhone5:
			case DeviceType.iPhone5s:
			case DeviceType.iPhone5c:
			case DeviceType.iPhoneUnknown:
			    {
                    m_WebCamTextureWidth = 960;
                    m_WebCamTextureHeight = 720;
					break;
			    }
			default:
			{
                m_WebCamTextureWidth = 640;
                m_WebCamTextureHeight = 480;
			    break;
			}
			}
		}	
		else
		{
			switch(HardwareManager.Instance.HardwareDeviceType)
			{
			case DeviceType.iPodTouch5Gen:
			case DeviceType.iPhone4:
			case DeviceType.iPhone4S:
			case DeviceType.iPadMini1Gen:
			case DeviceType.iPadMini2Gen:
			case DeviceType.iPad3Gen:
			case DeviceType.iPad4Gen:
			case DeviceType.iPad5Gen:
			case DeviceType.iPadUnknown:	
			case DeviceType.iPhone5:
			case DeviceType.iPhone5s:
			case DeviceType.iPhone5c:
			case DeviceType.iPhoneUnknown:
			    {
                    m_WebCamTextureWidth = 960;
                    m_WebCamTextureHeight = 720;
					break;
			    }
			default:
			{
                m_WebCamTextureWidth = 640;
                m_WebCamTextureHeight = 480;
			    break;
			}
			}
		}	
	}
	
	private void UpdateCameraAngle()
	{
		// For example a videoRotationAngle of 90 gives z = -90. OnOrientationChanged fires only
		// when that value differs from the cached one.
		if(m_WebcamTexture != null && m_WebcamTexture.isPlaying && m_LocalEulerAngles.z != -m_WebcamTexture.videoRotationAngle)
		{
			m_LocalEulerAngles.z = -m_WebcamTexture.videoRotationAngle;
			transform.localEulerAngles = m_LocalEulerAngles;
			OnOrientationChanged();
		}
	}
	
	private void InvertGameObjectHorizontally()
	{
		Vector3 scaleVector = transform.localScale;
		// In portrait the object is turned 90 degrees, so negating local y mirrors the image left
		// to right on screen.
		if(m_IsPortrait)
		{
			scaleVector.y *= -1;
		}
		else 
		{
			scaleVector.x *= -1;
		}
		transform.localScale = scaleVector;
	}
	
	private void Init(PhotoModule.FrontCameraSettings frontCamSettings)
	{
		if (!m_IsInitialised)
		{
			m_IsInitialised = true;
			m_WebcamTextureCollider = GetComponent<BoxCollider>();
			if(!m_WebcamTextureCollider || !m_BoundingBox)
			{
				Debug.LogWarning("CameraTexture : You should specify a bounding box and/or assign a collider to the gameObject to ensure everything is scaled right");
			}

			// MirrorToMirror and MirrorToNormal mirror the front preview; of these only
			// MirrorToMirror also enables picture mirroring, and NormalToNormal enables neither.
			if(frontCamSettings == PhotoModule.FrontCameraSettings.MirrorToMirror 
			   || frontCamSettings == PhotoModule.FrontCameraSettings.MirrorToNormal)
			{
				m_MirrorFrontCamera = true;
			}
			else
			{
				m_MirrorFrontCamera = false;
			}

			if(frontCamSettings == PhotoModule.FrontCameraSettings.MirrorToNormal ||
			   frontCamSettings == PhotoModule.FrontCameraSettings.NormalToNormal)
			{
				m_MirrorTargetPicture = false;
			}
			else
			{
				m_MirrorTargetPicture = true;
			}

			DetectDevices();
			// Gives the sign-based flips and the aspect scaling a known starting scale.
			transform.localScale = Vector3.one;
		}
	}
	
	private void DetectDevices()
	{
		// Every flag and list is reset so a re-scan reflects only the devices present now.
		m_FrontCamDeviceId = 0;
		m_RearCamDeviceIds.Clear();
		m_HasFrontCamera = false;
		m_HasBackCamera = false;
		
		int nbCameras = GetNbAvailableCameras();
		if(nbCameras > 0)
		{
			m_DevicesList = WebCamTexture.devices;
			if(m_DevicesList != null && m_DevicesList.Length > 0)
			{
				for (int i = 0; i < m_DevicesList.Length; i++)
				{
					if(m_DevicesList[i].isFrontFacing)
					{
						m_FrontCamDeviceId = i;
						m_HasFrontCamera = true;
					}
					else
					{
						m_HasBackCamera = true;
						m_RearCamDeviceIds.Add(i);
					}
				}
			}
		}
		else
		{
			// An empty array lets callers read Length as 0 instead of hitting null.
			m_DevicesList = new WebCamDevice[0];
		}
	}

	private void SetFrontFacingCamera(bool startsWithFrontCamera)
	{
		if (NumCamerasOnDevice > 0 )
		{
			if (m_WebcamTexture != null && m_WebcamTexture.isPlaying)
			{
				m_WebcamTexture.Stop();
			}
			
			m_CurrentDeviceId = 0;
			// Wanting front with a front camera, or wanting rear with no rear camera, picks the
			// front device. Wanting front with none, or wanting rear with one, picks the first
			// rear device; otherwise index 0 stays.
			if((startsWithFrontCamera && m_HasFrontCamera) ||
			   (!startsWithFrontCamera && !m_HasBackCamera)) //If the device has only a front camera
			{
				if(m_HasFrontCamera)
				{
					m_CurrentDeviceId = m_FrontCamDeviceId;

					if (m_MirrorFrontCamera)
					{
						InvertGameObjectHorizontally();
					}
				}
			}
			else if((startsWithFrontCamera && !m_HasFrontCamera) ||
					(!startsWithFrontCamera && m_HasBackCamera)) //Or only a back camera
			{
				if(m_HasBackCamera)
				{
					m_CurrentDeviceId = m_RearCamDeviceIds[0];
				}
			}

			SetWebCamTexture(m_CurrentDeviceId);
			m_CurrentState = eStates.CameraIsCapturing;
		}
	}

	private void SetWebCamTexture(int aDeviceId)
	{
		// A new texture is built only when the device name changes, so a changed resolution
		// request is ignored for the same device.
		if(m_CurrentCameraName != m_DevicesList[aDeviceId].name)
		{
			GetCameraResolution(aDeviceId == m_FrontCamDeviceId);
			Destroy(m_WebcamTexture);
			m_WebcamTexture = new WebCamTexture(m_DevicesList[aDeviceId].name, m_WebCamTextureWidth, m_WebCamTextureHeight, m_WebCamTextureFPS);
			m_CurrentCameraName = m_DevicesList[aDeviceId].name;
		}

		if(m_WebcamTexture == null)
		{
			Debug.Log("webcam texture is null");
		}
		
		if (renderer != null)
		{
			renderer.material.mainTexture = m_WebcamTexture;
		}

		// Play must come before UpdateCameraAngle, which acts only while the texture is playing.
		m_WebcamTexture.Play();
	
		if(m_IsPortrait)
		{
			m_LocalEulerAngles.z = 90;
			transform.localEulerAngles = m_LocalEulerAngles;
		}
		else
		{
			UpdateCameraAngle();
		}
		SetWebcamTextureScale();
	}

	private void SetWebcamTextureScale()
	{
		//Scale
		if (m_WebcamTexture.requestedHeight != 0)
		{	
			// Width becomes the aspect ratio, e.g. 960/720 = 1.333, keeping the existing signs so
			// mirroring survives rescaling.
			Vector3 theScale = new Vector3(m_WebcamTexture.requestedWidth / (float)m_WebcamTexture.requestedHeight * Mathf.Sign(transform.localScale.x), Mathf.Sign(transform.localScale.y), 1);
			transform.localScale = theScale;
		}
		
		if(m_BoundingBox != null && m_WebcamTextureCollider != null)
		{				
			//Position
			transform.position = m_BoundingBox.transform.position;

			//Scale
			float percentX = m_WebcamTextureCollider.bounds.size.x != 0 ? (m_WebcamTextureCollider.bounds.size.x - m_BoundingBox.bounds.size.x) / m_WebcamTextureCollider.bounds.size.x: 0;
			// Taking the smaller shrink keeps the object at least as large as the box on both axes
			// and exact on the tighter one. Example: collider 8x6 and box 4x4 give 0.5 and 0.333,
			// so percent is 0.667 and the collider becomes 5.33x4.
			float percentY = m_WebcamTextureCollider.bounds.size.y != 0 ? (m_WebcamTextureCollider.bounds.size.y - m_BoundingBox.bounds.size.y) / m_WebcamTextureCollider.bounds.size.y: 0;
			float percent = 1 - Mathf.Min(percentX,percentY);
			
			Vector3 theScale = transform.localScale;
			theScale.x *= percent;
			theScale.y *= percent;
			transform.localScale = theScale;

			if(m_CameraTexture != null)
			{
				// Tiling is refreshed after the scale changes.
				m_CameraTexture.ApplyTiling();
			}
		}
	}
	
	private void InvertTextureHorizontally(ref Color[] colors, int width, int height)
	{
		List<Color> finalColorList = new List<Color>();
		Color[] tempColorsArray = new Color[width];
		// Reverses each row of width pixels and rebuilds a new array, so colors must hold
		// width*height entries.
		for(int i = 0; i < height ; ++i)
		{
			System.Array.Clear(tempColorsArray, 0, width);
			System.Array.Copy(colors, i*width, tempColorsArray, 0, width);
			System.Array.Reverse(tempColorsArray);
			finalColorList.AddRange(tempColorsArray);
		}
		colors = finalColorList.ToArray();
	}

	private void InvertTextureVertically(ref Color[] colors, int width, int height)
	{	
		// Swaps row i with row height-1-i; with an odd height the middle row stays, e.g. height 5
		// swaps 0 with 4 and 1 with 3.
		for(int i = 0 ; i < height/2 ; ++i)
		{
			int row1 = i * width;
			int row2 = (height - i - 1) * width;
			
			for(int j = 0 ; j < width ; ++j)
			{
				Color temp = colors[row1 + j];
				colors[row1 + j] = colors[row2 + j];
				colors[row2 + j] = temp;
			}
		}
	}

	// Utility function
	private void Reverse(ref Color[] colors)
	{
		// Reversing the whole row-major array flips both rows and columns, a 180 degree turn.
		for(int i = 0 ; i < colors.Length/2 ; ++i )
		{
			Color temp = colors[i];
			colors[i] = colors[colors.Length -1 - i];
			colors[colors.Length -1 - i] = temp;
		}
	}
}
