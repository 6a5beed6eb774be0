// The photo album and the photo view, played in the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class AlbumTests : GameTest, IDisposable
{
	public new void Dispose()
	{
		SharingManager.PhotosRestricted = false;
		base.Dispose();
	}

	// Photos saved as the jewelry box saves them: photo i has a full image 700 + i wide
	private void AddPhotos(int count, int fullHeight = 1000)
	{
		for (int i = 0; i < count; ++i)
		{
			int index = GalleryItemManager.Instance.GalleryItems.Count;
			Texture2D full = new Texture2D(700 + index, fullHeight);
			GalleryItemManager.Instance.AddToGallery(new Texture2D(192, 256), new Dictionary<string, object>() { { GalleryItemData.FULL_TEXTURE_PARAM, full } });
		}
	}

	private void OpenAlbum(int photos)
	{
		StartToMainMenu();
		AddPhotos(photos);
		TapCard("PhotoAlbumCard");
		WaitForView("KID_GALLERY");
	}

	private void OpenPhoto(int photos, string photo)
	{
		OpenAlbum(photos);
		GameHost.Tap(photo);
		WaitForView("KID_GALLERY_PHOTO_VIEW");
	}

	private string GalleryFile(string name)
	{
		return Path.Combine(m_DataPath, "Gallery", name);
	}

	[Fact]
	public void Album_PhotosNewestFirstThreeARow_TitleMusicAnalytics_BackToMainMenu()
	{
		OpenAlbum(4);
		Assert.Equal("Photo Album", GameHost.Find("TitleText").GetComponent<TextMesh>().text);
		Assert.Null(GameHost.Find("ParentsCornerButton"));
		Assert.True(Logged("[MUSIC] EVMEVANJP_Music_MM_Music"));
		Assert.True(Logged("flurryLogEvent Album {Value, MAIN_MENU}"));

		Assert.Equal(new[] { "GalleryItem3", "GalleryItem2", "GalleryItem1" },
			GameObject.Find("GalleryItem_Cell_000").GetComponentsInChildren<GalleryScrollDataCellItem>().Select(item => item.name));
		Vector3 newest = GameHost.ScreenPosition(GameHost.Find("GalleryItem3"));
		Vector3 oldest = GameHost.ScreenPosition(GameHost.Find("GalleryItem0"));
		Assert.True(newest.y > oldest.y);
		Assert.Equal(newest.x, oldest.x);
		Vector3 thumbnail = GameHost.Find("GalleryItem0").GetComponent<GalleryScrollDataCellItem>().m_ThumbnailAsset.transform.localScale;
		Assert.Equal(new Vector3(187.5f, 250f, 1f), thumbnail);

		GameHost.Tap("BackButton");
		WaitForView("MAIN_MENU");
	}

	[Fact]
	public void EmptyAlbum_EmptyMessageBox()
	{
		StartToMainMenu();
		TapCard("PhotoAlbumCard");
		WaitForView("MESSAGE_BOX_POPUP");
		Assert.True(Logged("Message box: Your photo album is empty."));
	}

	[Fact]
	public void TapPhoto_PhotoViewWithItsFullImage_SharingHidden_BackToAlbum()
	{
		OpenPhoto(5, "GalleryItem3");
		Assert.Equal(new Vector3(703f, 1000f, 0f), GameHost.Find("Photo").transform.localScale);
		Assert.Equal(703, GameHost.Find("Photo").GetComponent<Renderer>().material.mainTexture.width);
		Assert.True(Logged("Album_PictureTap {Value, MAIN_MENU}"));
		Assert.Null(GameHost.Find("EmailButton"));
		Assert.Null(GameHost.Find("FacebookButton"));
		Assert.Null(GameHost.Find("ParentsCornerButton"));

		GameHost.Tap("BackButton");
		WaitForView("KID_GALLERY");
		Assert.NotNull(GameHost.Find("GalleryItem4"));
	}

	// OK deletes the photo (the later ones take its number) and returns to the album; Cancel keeps both
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void DeletePhoto_OkDeletesAndRenumbers_CancelKeeps(bool ok)
	{
		OpenPhoto(5, "GalleryItem3");
		GameHost.Tap("DeleteButton");
		WaitForView("DELETE_PHOTO_POPUP");
		Assert.True(Logged("[VO] FriendshipAlbum/EvmevanJP_JewelryBox_DeletePhoto"));
		Assert.True(Logged("Message box: Delete this photo?"));
		GameHost.Tap(ok ? "DeletePhotoOkButton" : "DeletePhotoCancelButton");

		WaitForView(ok ? "KID_GALLERY" : "KID_GALLERY_PHOTO_VIEW");
		Assert.Equal(ok ? 4 : 5, GalleryItemManager.Instance.GalleryItems.Count);
		Assert.Equal(!ok, File.Exists(GalleryFile("Thumbnail_4.png")));
		Texture2D third = GalleryItemManager.Instance.GetGalleryItem(3).FullRes;
		Assert.Equal(ok ? 704 : 703, third.width);
		if (ok)
		{
			Assert.Equal(4, UnityEngine.Object.FindObjectsOfType(typeof(GalleryScrollDataCellItem)).Length);
		}
	}

	// Saved into the device's photos, then the button greys out and stops; a device refusing access to its photos says so
	[Theory]
	[InlineData(false, "The photo was saved to your photos.", "Success")]
	[InlineData(true, "Photos are turned off on this device.", "Fail")]
	public void Download_SavedToDevicePhotos_OrRestrictionMessage(bool restricted, string message, string status)
	{
		SharingManager.PhotosRestricted = restricted;
		OpenPhoto(2, "GalleryItem1");
		GameHost.Tap("DownloadButton");
		WaitForView("MESSAGE_BOX_POPUP");
		Assert.True(Logged("Message box: " + message));
		Assert.True(Logged("Album_Picture_Device_Saved {Status, " + status + ", Location, Kids Album}"));
		string library = Path.Combine(m_DataPath, "PhotoLibrary");
		Assert.Equal(restricted ? 0 : 1, Directory.Exists(library) ? Directory.GetFiles(library).Length : 0);
		UIButton download = GameObject.Find("DownloadButton").GetComponent<UIButton>();
		Assert.Equal(restricted, download.m_IsEnabled);
		if (!restricted)
		{
			Texture2D saved = new Texture2D(0, 0);
			saved.LoadImage(File.ReadAllBytes(Directory.GetFiles(library)[0]));
			Assert.Equal(new[] { 768, 1024 }, new[] { saved.width, saved.height });
			Assert.Equal(0.5f, download.renderer.material.color.a);

			GameHost.Tap("MessageOkButton");
			WaitForView("KID_GALLERY_PHOTO_VIEW");
			GameHost.Tap("DownloadButton");
			GameHost.Step(3);
			Assert.Single(Directory.GetFiles(library));
		}
	}

	[Fact]
	public void AlbumLimit_25PhotosOldestRemoved_KeptAcrossRuns()
	{
		StartToMainMenu();
		AddPhotos(26, 10);
		StartToMainMenu();
		Assert.Equal(25, GalleryItemManager.Instance.GalleryItems.Count);
		Assert.Equal(701, GalleryItemManager.Instance.GetGalleryItem(0).FullRes.width);
		Assert.False(File.Exists(GalleryFile("Thumbnail_25.png")));
		TapCard("PhotoAlbumCard");
		WaitForView("KID_GALLERY");
		Assert.NotNull(GameHost.Find("GalleryItem24"));
	}
}
