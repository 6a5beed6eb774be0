/*
 * Finishes a jewelry activity: it renders the finished jewelry to textures, adds them to the
 * gallery, plays confetti and a random feedback line, and then moves on to the jewelry box or
 * photo mode. OnViewOpened computes one bounding box around every entry of NecklaceDimensions and
 * starts either a single render or one render per entry; each render ends in RenderCallback. Once
 * every expected render has arrived, RenderCallback adds one gallery item and calls GoToNextScene.
 * The overridden opening sequence hides the home and next buttons and runs confetti, and Update
 * calls the base opening sequence once no confetti is alive. Destroying the view unloads the game.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;

using TelraTia;
using TelraTia.Extensions;

using UnityEngine;


public class JewelryRenderView : View
{
	private const int RENDER_TEXTURE_SIZE = 768;
	/// <summary>
	/// Full-resolution render height, chosen by HardwareManager's low-end check; render widths are
	/// derived from it and the aspect ratio.
	/// </summary>
	private const int LOW_END_RENDER_TEXTURE_RESOLUTION = 256;
	private const int HIGH_END_RENDER_TEXTURE_RESOLUTION = 512;
	private const int THUMBNAIL_RESOLUTION = 170;
	private const float CONFETTI_DURATION = 3;
	/// <summary>
	/// Format string whose placeholder receives the number picked in PlayRandomFeedbackVO.
	/// </summary>
	private const string RANDOM_FEEDBACK_VO = "Feedback/EvmevanJP_Feedback_MiscFeedback{0}";

	public ConfettiMaker m_Confetti;

	/// <summary>
	/// Set when the timed confetti burst ends; Update then waits for the live confetti count to
	/// reach zero and starts the base opening sequence once.
	/// </summary>
	private bool m_CheckForAliveConfettis = false;
	/// <summary>
	/// Number of render callbacks still pending in separate mode. It is counted up once per entry
	/// before any render starts, and RenderCallback counts it down.
	/// </summary>
	private int m_RendersCount = 0;
	/// <summary>
	/// Full-resolution textures kept in callback order until the last separate render arrives.
	/// </summary>
	private List<Texture2D> m_JewelryRenderTextures = new List<Texture2D>();

	private void Update()
	{
		// While the game is paused, the confetti check is paused too.
		if (PauseManager.Instance.IsPaused)
		{
			return;
		}

		if (m_CheckForAliveConfettis)
		{
			if (m_Confetti.ConfettisAlive.Count == 0)
			{
				m_CheckForAliveConfettis = false;
				base.StartOpeningSequence();
			}
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if (!PersistantObjetManager.IsInstanceNull)
		{
			PersistantObjetManager.Instance.UnloadGame();
		}
	}

	/// <summary>
	/// Runs confetti first instead of the base sequence; Update calls the base StartOpeningSequence
	/// later.
	/// </summary>
	protected override void StartOpeningSequence()
	{
		PersistantObjetManager.Instance.UI.m_HomeButton.gameObject.SetActive(false);
		PersistantObjetManager.Instance.UI.m_NextButton.gameObject.SetActive(false);
		this.StartStoppableCoroutine(StartConfetti(), true);
		PlayRandomFeedbackVO();
	}

	protected override void OnViewOpened()
	{
		base.OnViewOpened();

		List<PersistantObjetManager.sJewelryInfo> jewelryInfoList = PersistantObjetManager.Instance.NecklaceDimensions;
		// Get Overall Size

		PersistantObjetManager.sJewelryInfo fullSizeInfo = new PersistantObjetManager.sJewelryInfo();

		// Union of all entry rectangles. For example, entries centered at (0,0) with size (4,2)
		// and at (5,0) with size (2,2) span x from -2 to 6 and y from -1 to 1, which gives size
		// (8,2) and center (2,0).
		float minX = float.MaxValue;
		float maxX = float.MinValue;
		float minY = float.MaxValue;
		float maxY = float.MinValue;

		foreach (PersistantObjetManager.sJewelryInfo info in jewelryInfoList)
		{
			Vector2 infoCenter = info.m_Center;
			Vector2 halfSize = info.m_Size / 2;
			Vector2 topLeft = infoCenter - halfSize;
			Vector2 bottomRight = infoCenter + halfSize;

			if (topLeft.x < minX)
			{
				minX = topLeft.x;
			}

			if (topLeft.y < minY)
			{
				minY = topLeft.y;
			}

			if (bottomRight.x > maxX)
			{
				maxX = bottomRight.x;
			}

			if (bottomRight.y > maxY)
			{
				maxY = bottomRight.y;
			}
		}

		fullSizeInfo.m_Size = new Vector2(maxX - minX, maxY - minY);
		fullSizeInfo.m_Center = new Vector2((maxX + minX) / 2, (maxY + minY) / 2);

		BaseCreationItemManager.RenderParameters parameters = new BaseCreationItemManager.RenderParameters();

		// Without a necklace controller, the whole persistent manager object is rendered.
		parameters.m_ObjectToRender = PersistantObjetManager.Instance.NecklaceController == null ? PersistantObjetManager.Instance.gameObject : PersistantObjetManager.Instance.NecklaceController.gameObject;
		parameters.m_DoFullResRender = true;
		parameters.m_FullResHeight = HardwareManager.Instance.IsLowEndDevice() ? LOW_END_RENDER_TEXTURE_RESOLUTION : HIGH_END_RENDER_TEXTURE_RESOLUTION;
		parameters.m_ThumbnailHeight = THUMBNAIL_RESOLUTION;
		parameters.m_BackgroundColor = Color.clear;

		// Single-render mode frames the union box for both the full-res image and the thumbnail,
		// keeping its aspect ratio. A (8,2) box at the high-end height of 512 gives a width of
		// 2048, and a thumbnail width of 680.
		if (PersistantObjetManager.Instance.NecklaceController == null || PersistantObjetManager.Instance.NecklaceController.m_SeparateJewelryRenders == false)
		{
			float fullResRatio = fullSizeInfo.m_Size.x / fullSizeInfo.m_Size.y;

			parameters.m_FullResCameraPosition = fullSizeInfo.m_Center;
			parameters.m_FullResObjectWidth = (int)fullSizeInfo.m_Size.x;
			parameters.m_FullResObjectHeight = (int)fullSizeInfo.m_Size.y;

			parameters.m_ThumbnailCameraPosition = parameters.m_FullResCameraPosition;
			parameters.m_ThumbnailObjectWidth = parameters.m_FullResObjectWidth;
			parameters.m_ThumbnailObjectHeight = parameters.m_FullResObjectHeight;

			parameters.m_FullResWidth = (int)(parameters.m_FullResHeight * fullResRatio);
			parameters.m_ThumbnailWidth = (int)(parameters.m_ThumbnailHeight * fullResRatio);

			this.StartStoppableCoroutine(BaseCreationItemManager.RenderItemEndOfFrame(parameters, RenderCallback), false);
		}
		else
		{
			// In separate mode each entry is framed at its own center, but every render uses the
			// tallest entry's height and the widest aspect ratio, so all full-res textures come
			// out the same size; the thumbnail still frames the union box.
			float maxFullResRatio = float.MinValue;
			float maxHeight = float.MinValue;

			foreach (PersistantObjetManager.sJewelryInfo info in jewelryInfoList)
			{
				float fullResRatio = info.m_Size.x / info.m_Size.y;
				if (fullResRatio > maxFullResRatio)
				{
					maxFullResRatio = fullResRatio;
				}

				if (info.m_Size.y > maxHeight)
				{
					maxHeight = info.m_Size.y;
				}

				// The count is complete before the loop below starts any render.
				m_RendersCount++;
			}

			//please note: This will render all sticker + the necklace in a single image for the thumbnail
			float thumbnailRatio = fullSizeInfo.m_Size.x / fullSizeInfo.m_Size.y;

			foreach (PersistantObjetManager.sJewelryInfo info in jewelryInfoList)
			{
				parameters.m_FullResCameraPosition = info.m_Center;
				parameters.m_FullResObjectWidth = (int)info.m_Size.x;
				parameters.m_FullResObjectHeight = (int)maxHeight;

				parameters.m_ThumbnailCameraPosition = fullSizeInfo.m_Center;
				parameters.m_ThumbnailObjectWidth = (int)fullSizeInfo.m_Size.x;
				parameters.m_ThumbnailObjectHeight = (int)fullSizeInfo.m_Size.y;

				parameters.m_FullResWidth = (int)(parameters.m_FullResHeight * maxFullResRatio);
				parameters.m_ThumbnailWidth = (int)(parameters.m_ThumbnailHeight * thumbnailRatio);

				this.StartStoppableCoroutine(BaseCreationItemManager.RenderItemEndOfFrame(parameters, RenderCallback), false);
			}
		}
	}

	/// <summary>
	/// Callback for BaseCreationItemManager.RenderItemEndOfFrame().
	/// </summary>
	/// <param name="thumbnail">The render thumbnail.</param>
	/// <param name="fullRes">The full resolution render.</param>
	protected void RenderCallback(Texture2D thumbnail, Texture2D fullRes)
	{
		// In separate mode each callback stores its texture; only the call that brings the count
		// to zero builds keys FULL_RESOLUTION_PARAM + index in arrival order and passes its own
		// thumbnail to the gallery.
		Dictionary<string, object> extraParameters = new Dictionary<string, object>();
		extraParameters.Add(CreationItemData.TYPE_PARAM, PersistantObjetManager.Instance.ActivityType);

		if (PersistantObjetManager.Instance.NecklaceController == null || PersistantObjetManager.Instance.NecklaceController.m_SeparateJewelryRenders == false)
		{
			// The key is FULL_RESOLUTION_PARAM with "0" appended, the same key the first texture
			// gets in separate mode.
			extraParameters.Add(CreationItemData.FULL_RESOLUTION_PARAM + 0, fullRes);

			JewelryCreationItemManager.Instance.AddToGallery(thumbnail, extraParameters);
			GoToNextScene();
		}
		else
		{
			m_RendersCount--;

			m_JewelryRenderTextures.Add(fullRes);

			if (m_RendersCount == 0)
			{
				for (int i = 0; i < m_JewelryRenderTextures.Count; i++)
				{
					extraParameters.Add(CreationItemData.FULL_RESOLUTION_PARAM + i, m_JewelryRenderTextures[i]);
				}

				JewelryCreationItemManager.Instance.AddToGallery(thumbnail, extraParameters);
				GoToNextScene();
			}
		}
	}

	protected void GoToNextScene()
	{
		// Loads the latest saved picture of this activity so it shows up in the jewelry box
		Texture2D latestScreenshotPicture = null;
		// Searches the persistent data folder for files whose names start with the latest picture
		// name, and takes the first one whose path contains the outline name mapped to the current
		// activity.
		string cameraRollPath = Path.Combine(Application.persistentDataPath, CustomPhotoModule.LATEST_PICTURE_DIRECTORY);
		if (Directory.Exists(cameraRollPath) == true)
		{
			string filenamePattern = CustomPhotoModule.LATEST_PICTURE_FILENAME + "*";
			string[] files = Directory.GetFiles(cameraRollPath, filenamePattern);
			foreach (string file in files)
			{
				if (file.Contains(CustomPhotoModule.OUTLINE_GAMEOBJECT_NAMES[PersistantObjetManager.Instance.ActivityType]))
				{
					// LoadImage resizes the 0x0 texture to the image file's dimensions.
					latestScreenshotPicture = new Texture2D(0, 0, TextureFormat.RGB24, false);
					byte[] fileData = File.ReadAllBytes(file);
					latestScreenshotPicture.LoadImage(fileData);
					fileData = null;
					break;
				}
			}
		}

		Dictionary<string, object> serviceParameters = new Dictionary<string, object>();
		serviceParameters.Add(GameConstants.JEWELRY_BOX_PLACE_LATEST_JEWELRY_KEY, true);
		// With a saved picture, the jewelry box gets it together with the photo flags. Otherwise
		// photo mode opens when pictures are available for it, and if not, the jewelry box opens
		// without a picture.
		if (latestScreenshotPicture != null)
		{
			serviceParameters.Add(GameConstants.PHOTO_MODE_PICTURE_PARAMETER_KEY, latestScreenshotPicture);
			serviceParameters.Add(GameConstants.PHOTO_MODE_SHOW_FLASH_KEY, false);
			serviceParameters.Add(GameConstants.PHOTO_MODE_DEVICE_CAMERA_KEY, true);
			FlowManager.Instance.TriggerAction(GameConstants.FLOW_ACTION_GO_TO_JEWELRY_BOX, serviceParameters);
		}
		else if (GenericFunctions.PicturesAvailableOForPhotoMode())
		{
			FlowManager.Instance.TriggerAction(GameConstants.FLOW_ACTION_GO_TO_PHOTO_MODE, serviceParameters);
		}
		else
		{
			FlowManager.Instance.TriggerAction(GameConstants.FLOW_ACTION_GO_TO_JEWELRY_BOX, serviceParameters);
		}
	}

	/// <summary>
	/// Waits CONFETTI_DURATION seconds of scaled time before calling End, then hands over to Update
	/// to wait for the remaining pieces.
	/// </summary>
	private IEnumerator StartConfetti()
	{
		m_Confetti.Begin();
		yield return new WaitForSeconds(CONFETTI_DURATION);
		m_Confetti.End();
		m_CheckForAliveConfettis = true;
	}

	private void PlayRandomFeedbackVO()
	{
		// Integer Random.Range excludes its upper bound, so the number is between 1 and 8.
		int randomNumber = Random.Range(1, 9);
		string vo = string.Format(RANDOM_FEEDBACK_VO, randomNumber);
		VOController.Instance.PlayVO(new VOController.sVOInfo(vo, true, true, 0, null));
	}
}
