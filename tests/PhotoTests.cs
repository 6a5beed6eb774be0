// Photo mode, taking or choosing a photo, the jewelry box and the main menu payoff, played in the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PhotoTests : GameTest, IDisposable
{
	private string LatestPicture
	{
		get { return Path.Combine(m_DataPath, "JewelryBoxLatestPicture", "Latest_Picture_PortraitOutline.png"); }
	}

	public new void Dispose()
	{
		WebCamTexture.DeviceCountSetting = null;
		SharingManager.PhotosRestricted = false;
		Resources.Register("Configuration", null);
		base.Dispose();
	}

	// Saved jewelry as the render view saves it (earrings have two images), then a new run up to photo mode
	private void OpenPhotoMode(params GameConstants.eActivityType[] jewelry)
	{
		GameHost.Start(m_DataPath);
		foreach (GameConstants.eActivityType type in jewelry)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>() { { CreationItemData.TYPE_PARAM, type } };
			for (int i = 0; i < (type == GameConstants.eActivityType.EARRINGS ? 2 : 1); ++i)
			{
				parameters.Add(CreationItemData.FULL_RESOLUTION_PARAM + i, new Texture2D(200, 300));
			}
			JewelryCreationItemManager.Instance.AddToGallery(new Texture2D(100, 150), parameters);
		}
		StartToMainMenu();
		TapCard("JewelryBoxCard");
		WaitForView("PHOTO_MODE");
	}

	private void OpenJewelryBox(params GameConstants.eActivityType[] jewelry)
	{
		OpenPhotoMode(jewelry);
		GameHost.Tap("TakePictureButton");
		WaitForView("JEWELRY_BOX");
	}

	private Renderer Renderer(string name)
	{
		return GameHost.Find(name).GetComponent<Renderer>();
	}

	[Fact]
	public void PhotoMode_FrontCameraFillsPhotoArea_OutlineOfActivityCycles_IntroAndInactivityVOs()
	{
		OpenPhotoMode(GameConstants.eActivityType.NECKLACE);
		WebCamTexture camera = (WebCamTexture)Renderer("CameraTexture").material.mainTexture;
		Assert.True(camera.isPlaying);
		Assert.True(GameHost.Find("CameraTexture").transform.localScale.x < 0f); // the front camera, mirrored
		Assert.Equal(800f, GameHost.Find("CameraTexture").collider.bounds.size.y, 1);
		Assert.True(GameHost.Find("CameraTexture").collider.bounds.size.x >= 600f);

		IconUIButton outlineButton = GameHost.Find("SwitchOutlineButton").GetComponent<IconUIButton>();
		Assert.NotNull(GameHost.Find("PortraitOutline"));
		Assert.Null(GameHost.Find("HandOutline"));
		Assert.Equal("ToggleButtonHand", outlineButton.m_IconSprite.m_SpriteName);
		GameHost.Tap("SwitchOutlineButton");
		Assert.Null(GameHost.Find("PortraitOutline"));
		Assert.NotNull(GameHost.Find("HandOutline"));
		Assert.False(outlineButton.m_IconSprite.renderer.enabled);
		GameHost.Tap("SwitchOutlineButton");
		Assert.Null(GameHost.Find("HandOutline"));
		Assert.NotNull(GameHost.Find("NoOutline"));
		Assert.True(outlineButton.m_IconSprite.renderer.enabled);
		Assert.Equal("ToggleButtonHead", outlineButton.m_IconSprite.m_SpriteName);

		Assert.True(Logged("[VO] In-game-Phototaking/EvmevanJP_Game_PhotoConfirmation1"));
		Assert.True(GameHost.Find("TakePictureButton").GetComponent<PulseObject>().IsPulsing);
		GameHost.Wait(10.1f);
		Assert.True(Logged("[VO] In-game-Phototaking/EvmevanJP_Game_PhotoTakingDetails"));
	}

	[Fact]
	public void TakePicture_FlashThenCroppedPictureSaved_JewelryBoxOpensWithItAndFlashes()
	{
		OpenPhotoMode(GameConstants.eActivityType.NECKLACE);
		GameHost.Wait(2f);
		GameHost.Tap("TakePictureButton");
		GameHost.Wait(0.15f);
		Assert.True(Renderer("CameraFlash").material.color.a > 0f);
		WaitForView("JEWELRY_BOX");

		Assert.True(Logged("[SFX] EVMEVANJP_Photo_SFX_CameraFlash"));
		Texture2D saved = new Texture2D(0, 0);
		saved.LoadImage(File.ReadAllBytes(LatestPicture));
		Assert.Equal(new[] { 539, 720 }, new[] { saved.width, saved.height });
		Texture2D shown = (Texture2D)Renderer("PictureContainer").material.mainTexture;
		Assert.Equal(saved.GetPixels(0, 0, 1, 1)[0].r, shown.GetPixels(0, 0, 1, 1)[0].r, 2);
		Vector3 scale = GameHost.Find("PictureContainer").transform.localScale;
		Assert.Equal(600f, scale.x, 1);
		Assert.Equal(600f * 720f / 539f, scale.y, 1);
		Assert.True(Logged("InGameResult_JewelryBox_PictureType {Value, Camera}"));
		Assert.Equal(0f, Renderer("CameraFlash").material.color.a);
		Assert.True(Logged("[VO] In-game-Phototaking/EvmevanJP_Game_PhotoTaken01"));
	}

	// The saved setting <Activity>FrontCamera picks the camera; the front camera's picture is mirrored as shown
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TakePicture_CameraOfFrontCameraSetting_FrontPictureMirrored(bool front)
	{
		Resources.Register("Configuration", new TextAsset("{\"NecklaceFrontCamera\": " + (front ? "true" : "false") + "}"));
		OpenPhotoMode(GameConstants.eActivityType.NECKLACE);
		GameHost.Tap("TakePictureButton");
		WaitForView("JEWELRY_BOX");

		Texture2D picture = new Texture2D(0, 0);
		picture.LoadImage(File.ReadAllBytes(LatestPicture));
		Color left = picture.GetPixel(0, 0);
		Color right = picture.GetPixel(picture.width - 1, 0);
		Assert.Equal(front, left.r > right.r);
		Assert.Equal(front ? 0.78f : 0.22f, left.r, 1);
	}

	[Theory]
	[InlineData(2)]
	[InlineData(1)]
	[InlineData(0)]
	public void Cameras_SwitchWithTwo_RestrictionMessageWithOne_HiddenAndRestrictionWithNone(int cameras)
	{
		WebCamTexture.DeviceCountSetting = cameras;
		OpenPhotoMode(GameConstants.eActivityType.NECKLACE);
		Assert.Equal(cameras > 0, GameHost.Find("SwitchCameraButton") != null);
		Assert.Equal(cameras > 1, GameHost.Find("SwitchCameraIcon") != null);
		GameHost.Tap(cameras > 0 ? "SwitchCameraButton" : "TakePictureButton");
		GameHost.Step(2);
		if (cameras == 2)
		{
			Assert.True(GameHost.Find("CameraTexture").transform.localScale.x > 0f);
			Assert.Equal("PHOTO_MODE", CurrentKey);
		}
		else
		{
			WaitForView("MESSAGE_BOX_POPUP");
			Assert.True(Logged("Message box: The camera is turned off on this device."));
		}
	}

	[Fact]
	public void ChooseFromAlbum_PickerGivesLibraryImage_JewelryBoxOpensWithIt()
	{
		Texture2D photo = new Texture2D(300, 200);
		photo.SetPixel(0, 0, new Color(1f, 0f, 0f, 1f));
		Directory.CreateDirectory(Path.Combine(m_DataPath, "PhotoLibrary"));
		File.WriteAllBytes(Path.Combine(m_DataPath, "PhotoLibrary", "beach.png"), photo.EncodeToPNG());
		OpenPhotoMode(GameConstants.eActivityType.NECKLACE);
		GameHost.Tap("AlbumButton");
		WaitForView("JEWELRY_BOX");

		Texture2D shown = (Texture2D)Renderer("PictureContainer").material.mainTexture;
		Assert.Equal(new[] { 300, 200 }, new[] { shown.width, shown.height });
		Assert.Equal(new Color(1f, 0f, 0f, 1f), shown.GetPixel(0, 0));
		Assert.False(File.Exists(LatestPicture));
		Assert.True(Logged("InGameResult_JewelryBox_PictureType {Value, Album}"));
	}

	[Fact]
	public void ChooseFromAlbum_LibraryRefused_NoPhotoHandedOver_PhotoModeStays()
	{
		SharingManager.PhotosRestricted = true;
		Directory.CreateDirectory(Path.Combine(m_DataPath, "PhotoLibrary"));
		File.WriteAllBytes(Path.Combine(m_DataPath, "PhotoLibrary", "beach.png"), new Texture2D(30, 20).EncodeToPNG());
		OpenPhotoMode(GameConstants.eActivityType.NECKLACE);
		GameHost.Tap("AlbumButton");
		GameHost.Wait(1f);
		Assert.Equal("PHOTO_MODE", CurrentKey);
		Assert.False(Logged("InGameResult_JewelryBox_PictureType"));
	}

	private List<TelraTia.Sticker.DroppedItem> Stickers()
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(TelraTia.Sticker.DroppedItem)).Cast<TelraTia.Sticker.DroppedItem>().OrderBy(item => item.name).ToList();
	}

	private TrayController Tray
	{
		get { return GameHost.Find("JewelryTray").GetComponent<TrayController>(); }
	}

	[Fact]
	public void JewelryBox_TrayOfSavedJewelryNewestFirst_BraceletTurned_IntroVO()
	{
		OpenJewelryBox(GameConstants.eActivityType.BRACELET, GameConstants.eActivityType.NECKLACE);
		Assert.Equal(TrayController.eTrayState.SHOWN, Tray.State);
		JewelryScrollDataCellItem newest = GameHost.Find("JewelryItem1").GetComponent<JewelryScrollDataCellItem>();
		JewelryScrollDataCellItem bracelet = GameHost.Find("JewelryItem0").GetComponent<JewelryScrollDataCellItem>();
		Assert.True(GameHost.ScreenPosition(newest.gameObject).y > GameHost.ScreenPosition(bracelet.gameObject).y);
		Assert.Equal(GameConstants.eActivityType.NECKLACE, newest.CreationItem.Type);
		Assert.Equal(0f, newest.m_ThumbnailAsset.transform.localEulerAngles.z);
		Assert.Equal(250f, bracelet.m_ThumbnailAsset.transform.localEulerAngles.z, 1);
		Assert.Equal(new Vector3(100f, 150f, 1f), bracelet.m_ThumbnailAsset.transform.localScale);
		Assert.True(Logged("[VO] JewelryBox/EvmevanJPJewelryBox_Intro"));
	}

	[Fact]
	public void TapJewelry_ItsImagesOnPhotoAtDefaultPositions_TrayHides()
	{
		OpenJewelryBox(GameConstants.eActivityType.EARRINGS);
		GameHost.Tap("JewelryItem0");
		List<TelraTia.Sticker.DroppedItem> stickers = Stickers();
		Assert.Equal(new[] { "0_0", "0_1" }, stickers.Select(item => item.name));
		Assert.Equal(new Vector2(-110f, 130f), (Vector2)stickers[0].transform.position);
		Assert.Equal(new Vector2(110f, 130f), (Vector2)stickers[1].transform.position);
		Assert.Equal(200, stickers[1].GetComponentInChildren<Renderer>().material.mainTexture.width);
		Assert.NotEqual(TrayController.eTrayState.SHOWN, Tray.State);
	}

	// Dropped on the photo the images go there (the second beside the first); dropped on the tray's side, nowhere
	[Theory]
	[InlineData(300f, 600f, 2)]
	[InlineData(764f, 870f, 0)]
	public void DragJewelry_ImagesWhereDropped_NotOnDeletionArea(float x, float y, int count)
	{
		OpenJewelryBox(GameConstants.eActivityType.EARRINGS);
		GameHost.Drag("JewelryItem0", new Vector3(x, y, 0f));
		List<TelraTia.Sticker.DroppedItem> stickers = Stickers();
		Assert.Equal(count, stickers.Count);
		Assert.NotEqual(TrayController.eTrayState.SHOWN, Tray.State);
		if (count > 0)
		{
			Vector3 drop = CameraManager.Instance.MainCamera.ScreenToWorldPoint(new Vector3(x, y, 0f));
			Assert.True(Vector2.Distance(drop, stickers[0].transform.position) < 50f);
			Assert.Equal(128f, stickers[1].transform.position.x - stickers[0].transform.position.x, 1);
			Assert.True(Logged("[SFX] EVMEVANJP_SFX_Ornaments_Being_Placed"));
		}
		else
		{
			Assert.True(Logged("DraggableItemManager: the sticker was not put on the stage"));
		}
	}

	[Fact]
	public void TrayButton_HidesAndShowsTray_NextEnabledOnlyWhileHidden()
	{
		OpenJewelryBox(GameConstants.eActivityType.NECKLACE);
		UIButton next = GameHost.Find("NextButton").GetComponent<UIButton>();
		Assert.False(next.m_IsEnabled);
		GameHost.Tap("TrayButton");
		GameHost.Wait(0.4f);
		Assert.Equal(TrayController.eTrayState.HIDDEN, Tray.State);
		Assert.True(next.m_IsEnabled);
		GameHost.Tap("TrayButton");
		GameHost.Wait(0.4f);
		Assert.Equal(TrayController.eTrayState.SHOWN, Tray.State);
		Assert.False(next.m_IsEnabled);
	}

	[Fact]
	public void StageFull_NoMoreJewelryAdded()
	{
		OpenJewelryBox(GameConstants.eActivityType.EARRINGS);
		for (int i = 0; i < 4; ++i)
		{
			GameHost.Tap("JewelryItem0");
			GameHost.Wait(0.4f);
			GameHost.Tap("TrayButton");
			GameHost.Wait(0.4f);
		}
		Assert.Equal(6, Stickers().Count);
		Assert.True(Logged("DraggableItemManager: the sticker was not put on the stage"));
	}

	// A bracelet made from the main menu: the hand outline; in the jewelry box the new bracelet pulses and the three
	// VOs play in turn; the take-picture button keeps the placement through photo mode
	[Fact]
	public void FromRender_HandOutline_NewestPulses_ThreeStepVOs_TakePictureKeepsPlacement()
	{
		StartToMainMenu();
		MakeBracelet();
		Assert.NotNull(GameHost.Find("HandOutline"));
		Assert.Null(GameHost.Find("PortraitOutline"));
		GameHost.Tap("TakePictureButton");
		WaitForView("JEWELRY_BOX");

		Assert.True(File.Exists(Path.Combine(m_DataPath, "JewelryBoxLatestPicture", "Latest_Picture_HandOutline.png")));
		Assert.True(GameHost.Find("JewelryItem0").GetComponent<JewelryScrollDataCellItem>().m_ThumbnailAsset.GetComponent<PulseObject>().IsPulsing);
		Assert.True(Logged("[VO] In-game-JewelryBox/EvmevanJP_JewelryBox_TryOn"));
		GameHost.Wait(9f);
		Assert.True(Logged("[VO] In-game-JewelryBox/EvmevanJP_Photo_JewelryPlacement"));
		Assert.True(Logged("[VO] In-game-JewelryBox/EvmevanJP_JewelryBox_Inactivity"));

		GameHost.Tap("TakePictureButton");
		WaitForView("PHOTO_MODE");
		GameHost.Tap("TakePictureButton");
		WaitForView("JEWELRY_BOX");
		Assert.Equal(2, m_Log.Count(line => line == "[VO] In-game-JewelryBox/EvmevanJP_JewelryBox_TryOn"));
	}

	// Each visit of photo mode plays the next intro VO (camera, flip, album) and pulses its button
	[Fact]
	public void JewelryBoxTakePicture_BackToPhotoMode_IntroVOsCycle()
	{
		OpenJewelryBox(GameConstants.eActivityType.NECKLACE);
		string[] vos = { "PhotoFlip", "LoadPhoto", "PhotoConfirmation1" };
		string[] pulsed = { "SwitchCameraIcon", "AlbumButton", "TakePictureButton" };
		for (int i = 0; i < vos.Length; ++i)
		{
			GameHost.Tap("TakePictureButton");
			WaitForView("PHOTO_MODE");
			GameHost.Wait(4f);
			Assert.True(Logged("[VO] In-game-Phototaking/EvmevanJP_Game_" + vos[i]));
			Assert.NotNull(GameHost.Find(pulsed[i]).GetComponent<PulseObject>());
			GameHost.Tap("TakePictureButton");
			WaitForView("JEWELRY_BOX");
		}
		Assert.Equal(2, m_Log.Count(line => line == "[VO] In-game-Phototaking/EvmevanJP_Game_PhotoConfirmation1"));
	}

	[Fact]
	public void Next_ScreenSavedToAlbum_MainMenuPayoff()
	{
		OpenJewelryBox(GameConstants.eActivityType.BRACELET);
		RewardItemManager.Instance.UnlockNextReward("Bracelet");
		GameHost.Tap("TrayButton");
		GameHost.Wait(0.4f);
		GameHost.Tap("NextButton");
		WaitForView("MAIN_MENU");
		Texture2D thumbnail = GalleryItemManager.Instance.GetGalleryItem(0).Thumbnail;
		Assert.Equal(new[] { 192, 256 }, new[] { thumbnail.width, thumbnail.height });
		Assert.True(File.Exists(Path.Combine(m_DataPath, "Gallery", "FullResolution_0.png")));

		// The new photo in the middle under confetti, then the flash
		GameObject photo = GameHost.Find("PayoffPhoto");
		Assert.Equal(new Vector3(768f, 1024f, 1f), photo.transform.localScale);
		Assert.Null(GameHost.Find("RecentCreation1"));
		Assert.Null(GameHost.Find("SettingsButton"));
		GameHost.Step();
		Assert.True(GameObject.Find("ConfettiMaker(Clone)").GetComponent<ConfettiMaker>().m_IsActive);
		GameHost.Wait(2.1f);
		Assert.Equal(2, m_Log.Count(line => line == "[SFX] EVMEVANJP_Photo_SFX_CameraFlash"));

		// It flies into the most recent slot; the menu goes to the album pane, then to the pane of the new reward
		GameHost.Wait(1.2f);
		Assert.Null(GameHost.Find("PayoffPhoto"));
		Assert.NotNull(GameHost.Find("RecentCreation1"));
		Assert.True(Logged("[VO] FriendshipAlbum/EvmevanJP_JewelryBox_PhotoComplete1"));
		Assert.Equal(384f, GameHost.ScreenPosition(GameHost.Find("PhotoAlbumCard")).x, 1);
		GameHost.Wait(4f);
		Assert.Equal(384f, GameHost.ScreenPosition(GameHost.Find("BraceletCard")).x, 1);
		Assert.True(Logged("[SFX] EVMEVANJP_SFX_PressentBox_Being_Open"));
		Assert.True(Logged("[SFX] EVMEVANJP_JINGLE_PartyAmbience_PayOff"));
		Assert.NotNull(GameHost.Find("SettingsButton"));
		Assert.Null(GameHost.Find("ParentsCornerButton"));
		Assert.True(Logged("Chartboost: interstitial at CJP_MainMenu"));
		Assert.Equal(2, m_Log.Count(line => line.StartsWith("MoreApps: show button")));
	}
}
