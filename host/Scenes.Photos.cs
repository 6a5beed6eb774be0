// The photo views: photo mode (PHOTO_MODE), the jewelry box (JEWELRY_BOX), the photo album (KID_GALLERY), the photo
// view (KID_GALLERY_PHOTO_VIEW).
using System.Collections.Generic;
using UnityEngine;
using TelraTia.Sticker;

public static partial class Scenes
{
	//*************//
	// Photos
	//*************//
	#region Photos

	// The photo area, above the bottom buttons
	private static readonly Vector2 PHOTO_AREA = new Vector2(600f, 800f);
	private const float PHOTO_AREA_Y = 60f;
	private const float PHOTO_BOTTOM_Y = -440f;
	private const float PHOTO_TOP_Y = 450f;

	static partial void BuildPhotos()
	{
		BuildPhotoMode();
		BuildJewelryBox();
		BuildGallery();
		BuildGalleryPhotoView();
	}

	private static void BuildPhotoMode()
	{
		GameObject root = Go("PhotoModeView");
		Add<PhotoModeView>(root);
		CustomPhotoModule module = Add<CustomPhotoModule>(root, "m_FrontCameraSettings", PhotoModule.FrontCameraSettings.MirrorToMirror);
		BoxCollider boundingBox = PhotoBoundingBox(root);

		GameObject cameraTexture = PhotoQuad("CameraTexture", root, 0f, PHOTO_AREA_Y, 1f, 1f, 10f);
		cameraTexture.AddComponent<BoxCollider>();
		CameraCaptureMask mask = Add<CameraCaptureMask>(cameraTexture, "m_ImageWidth", PHOTO_AREA.x, "m_ImageHeight", PHOTO_AREA.y);
		module.m_CameraTexture = Add<CustomCameraTexture>(cameraTexture, "m_BoundingBox", boundingBox, "m_CameraTexture", mask);
		module.m_PictureContainer = PictureArea(root, boundingBox, false);
		module.m_CameraFlash = PhotoFlash(root);
		GameObject popup = Go("ConfirmationPopUp", root);
		module.m_ConfirmationPopUp = Add<ConfirmationPopUp>(popup, "m_PhotoModule", module);
		popup.SetActive(false);

		// The outline of the activity over the camera, and the button showing the next one
		foreach (string outline in new string[] { "PortraitOutline", "HandOutline", "NoOutline" })
		{
			module.m_Outlines.Add(PhotoQuad(outline, root, 0f, PHOTO_AREA_Y, PHOTO_AREA.x, PHOTO_AREA.y, -5f));
		}
		// Its id is none of the module's
		IconUIButton outlineButton = PhotoButton<IconUIButton>("SwitchOutlineButton", root, 300f, PHOTO_TOP_Y, module, (PhotoModule.ButtonIDs)6);
		outlineButton.m_IconSprite = Add<BudgeSprite>(PhotoQuad("SwitchOutlineIcon", outlineButton.gameObject, 0f, 0f, 60f, 60f, -1f));
		module.m_SwitchOutlineButton = outlineButton;

		// Without cameras the camera buttons hide; with one the switch button only loses its icon
		module.m_AlbumButton = PhotoButton<UIButton>("AlbumButton", root, -250f, PHOTO_BOTTOM_Y, module, PhotoModule.ButtonIDs.ChooseFromDeviceAlbum);
		module.m_TakePictureButton = PhotoButton<UIButton>("TakePictureButton", root, 0f, PHOTO_BOTTOM_Y, module, PhotoModule.ButtonIDs.TakePicture).gameObject;
		module.m_CameraButtons = Go("CameraButtons", root);
		UIButton switchButton = PhotoButton<UIButton>("SwitchCameraButton", module.m_CameraButtons, 250f, PHOTO_BOTTOM_Y, module, PhotoModule.ButtonIDs.SwitchCamera);
		module.m_SwitchCameraButton = PhotoQuad("SwitchCameraIcon", switchButton.gameObject, 0f, 0f, 60f, 60f, -1f);
		Prefab("Views/PHOTO_MODE", root);
	}

	private static void BuildJewelryBox()
	{
		GameObject root = Go("JewelryBoxView");
		JewelryBoxView view = Add<JewelryBoxView>(root);
		BoxCollider boundingBox = PhotoBoundingBox(root);
		view.m_PictureContainer = PictureArea(root, boundingBox, true);
		view.m_DefaultImage = PhotoQuad("DefaultImage", root, 0f, PHOTO_AREA_Y, PHOTO_AREA.x, PHOTO_AREA.y, 5f);
		view.m_CameraFlash = PhotoFlash(root);

		// The stage of the jewelry put on the photo; dropped on the tray's side, a piece is not put on it
		GameObject stage = Go("StickerStage", root, 0f, 0f, -10f);
		Add<StickerOnStageManager>(stage, "m_MaxStickers", 6);
		GameObject deletionArea = Go("DeletionArea", stage, 290f, 0f);
		deletionArea.AddComponent<BoxCollider2D>().size = new Vector2(200f, 1024f);
		Add<StickerGameManager>(stage, "m_DeletionArea", deletionArea.GetComponent<BoxCollider2D>(),
			"m_StickerPlacedSFX", Resources.Load("Audio/SFX/EVMEVANJP_SFX_Ornaments_Being_Placed"), "m_StickerDeletedSFX", Resources.Load("Audio/SFX/EVMEVANJP_Jewelry_SFX_BeadRemoved"));

		// The tray of saved jewelry, on the right side; its button is the handle on its left edge
		GameObject trayObject = Go("JewelryTray", root, 470f, 0f, -20f);
		TrayController tray = Add<TrayController>(trayObject, "m_StartPosition", new Vector3(470f, 0f, -20f), "m_ShownPosition", new Vector3(280f, 0f, -20f),
			"m_HiddenPosition", new Vector3(470f, 0f, -20f), "m_TransitionDuration", 0.3f,
			"m_ShowTraySFX", Resources.Load("Audio/SFX/EVMEVANJP_SFX_Tray_Show"), "m_HideTraySFX", Resources.Load("Audio/SFX/EVMEVANJP_SFX_Tray_Hide"));
		CustomDraggableItemManager itemManager = Add<CustomDraggableItemManager>(trayObject, "m_JewelryTray", tray);
		itemManager.m_NecklaceDefaultPosition.Add(StickerPlace("NecklacePosition", stage, 0f, -60f, 0f));
		itemManager.m_HeadbandDefaultPosition.Add(StickerPlace("HeadbandPosition", stage, 0f, 330f, 0f));
		itemManager.m_EarringsDefaultPosition.Add(StickerPlace("EarringsPositionLeft", stage, -110f, 130f, 0f));
		itemManager.m_EarringsDefaultPosition.Add(StickerPlace("EarringsPositionRight", stage, 110f, 130f, 0f));
		itemManager.m_BraceletDefaultPosition.Add(StickerPlace("BraceletPosition", stage, 0f, -250f, 20f));
		ScrollItemController scroll = PhotoScroll("JewelryScroll", trayObject, 200f, 200f, 900f);
		Add<JewelryDraggableItemContainerManager>(Go("JewelryItemContainers", scroll.gameObject));
		// One piece a cell: the cell's box gives its container's touch area, not a touchable of its own
		GameObject scrollData = Go("JewelryScrollData", trayObject);
		BoxCollider cellBounds = scrollData.AddComponent<BoxCollider>();
		cellBounds.size = new Vector3(180f, 180f, 1f);
		cellBounds.enabled = false;
		Add<JewelryScrollData>(scrollData, "m_ScrollItemController", scroll, "m_CellItemPrefab", JewelryCellItem(), "m_Bounds", cellBounds, "m_CellCollider", cellBounds);

		view.m_JewelryTray = tray;
		view.m_ItemManager = itemManager;
		view.m_TrayButton = PhotoButton<UIButton>("TrayButton", trayObject, -130f, 0f, view);
		view.m_TrayButton.GetComponent<BoxCollider>().size = new Vector3(60f, 100f, 1f);
		view.m_TakePictureButton = PhotoButton<UIButton>("TakePictureButton", root, -250f, PHOTO_BOTTOM_Y, view);
		view.m_NextButton = PhotoButton<UIButton>("NextButton", root, 0f, PHOTO_BOTTOM_Y, view);
		Prefab("Views/JEWELRY_BOX", root);
	}

	// A saved piece of jewelry in a cell of the tray: its thumbnail fits in its 2D box
	private static GameObject JewelryCellItem()
	{
		GameObject item = Go("JewelryScrollDataCellItem");
		item.AddComponent<BoxCollider2D>().size = new Vector2(160f, 160f);
		Add<JewelryScrollDataCellItem>(item, "m_ThumbnailAsset", PhotoQuad("Thumbnail", item, 0f, 0f, 1f, 1f, 0f).GetComponent<Renderer>());
		return item;
	}

	private static void BuildGallery()
	{
		GameObject root = Go("CustomGalleryView");
		CustomGalleryView view = Add<CustomGalleryView>(root);
		view.m_TitleText = PhotoTitle("TitleText", root, 0f, PHOTO_TOP_Y);
		view.m_TitleTextShadow = PhotoTitle("TitleTextShadow", root, 3f, PHOTO_TOP_Y - 3f);
		view.m_ParentsCornerButton = PhotoButton<UIButton>("ParentsCornerButton", Go("ParentsCorner", root), 320f, PHOTO_TOP_Y, view);
		PhotoButton<ActionUIButton>("BackButton", root, -320f, PHOTO_TOP_Y, null).m_Action = "GO_TO_MAIN_MENU";

		// Rows of three photos, newest first, scrolled up and down
		GameObject trayObject = Go("GalleryTray", root, 0f, -50f);
		view.m_TrayManager = Add<GalleryTray>(trayObject);
		ScrollItemController scroll = PhotoScroll("GalleryScroll", trayObject, 270f, 720f, 860f);
		GameObject cellItem = Go("GalleryScrollDataCellItem");
		cellItem.AddComponent<BoxCollider>().size = new Vector3(200f, 250f, 1f);
		Add<GalleryScrollDataCellItem>(cellItem, "m_ThumbnailAsset", PhotoQuad("Thumbnail", cellItem, 0f, 0f, 1f, 1f, 0f).GetComponent<Renderer>());
		Add<GalleryScrollData>(Go("GalleryScrollData", trayObject), "m_ScrollItemController", scroll, "m_CellItemPrefab", cellItem,
			"m_Bounds", scroll.GetComponent<BoxCollider>(), "m_NbItemsPerCell", 3);
		Prefab("Views/KID_GALLERY", root);
	}

	private static void BuildGalleryPhotoView()
	{
		GameObject root = Go("GalleryPhotoView");
		GalleryPhotoView view = Add<GalleryPhotoView>(root);
		view.m_Photo = PhotoQuad("Photo", root, 0f, 0f, 1f, 1f, 10f).GetComponent<Renderer>();
		view.m_RenderCamera = Go("RenderCamera", root, 0f, 0f, -100f).AddComponent<Camera>();
		view.m_RenderCamera.enabled = false;
		view.m_Watermark = PhotoQuad("Watermark", root, 250f, -380f, 200f, 60f, -1f);
		view.m_Watermark.SetActive(false);
		view.m_ParentsCornerButton = PhotoButton<UIButton>("ParentsCornerButton", Go("ParentsCorner", root), 320f, PHOTO_TOP_Y, view);
		view.m_DeleteButton = PhotoButton<UIButton>("DeleteButton", root, -270f, PHOTO_BOTTOM_Y, view);
		view.m_EmailButton = PhotoButton<UIButton>("EmailButton", root, -90f, PHOTO_BOTTOM_Y, view);
		view.m_FacebookButton = PhotoButton<UIButton>("FacebookButton", root, 90f, PHOTO_BOTTOM_Y, view);
		view.m_DownloadButton = PhotoButton<UIButton>("DownloadButton", root, 270f, PHOTO_BOTTOM_Y, view);
		view.m_DownloadButton.gameObject.AddComponent<LandanoSprite>();
		PhotoButton<ActionUIButton>("BackButton", root, -320f, PHOTO_TOP_Y, null).m_Action = "CLOSE";
		Prefab("Views/KID_GALLERY_PHOTO_VIEW", root);
	}

	//*************//
	// Photo builders
	//*************//
	#region Photo builders

	// An object drawn as a quad of that size, with its own material
	private static GameObject PhotoQuad(string name, GameObject parent, float x, float y, float width, float height, float z)
	{
		GameObject go = Go(name, parent, x, y, z);
		go.transform.localScale = new Vector3(width, height, 1f);
		go.AddComponent<Renderer>().material = new Material(Shader.Find("Unlit/Transparent"));
		return go;
	}

	// A button with a material, observed by observer (when given), with an id for the photo module
	private static T PhotoButton<T>(string name, GameObject parent, float x, float y, MonoBehaviour observer, PhotoModule.ButtonIDs id = 0) where T : UIButton
	{
		T button = Button<T>(name, parent, x, y);
		button.GetComponent<Renderer>().material = new Material(Shader.Find("Unlit/Transparent"));
		button.m_UIButtonID = (int)id;
		if (observer != null)
		{
			button.m_Observers.Add(observer);
		}
		return button;
	}

	private static BoxCollider PhotoBoundingBox(GameObject root)
	{
		BoxCollider boundingBox = Go("BoundingBox", root, 0f, PHOTO_AREA_Y, 20f).AddComponent<BoxCollider>();
		boundingBox.size = new Vector3(PHOTO_AREA.x, PHOTO_AREA.y, 1f);
		return boundingBox;
	}

	// The picture, scaled into the bounding box by its unit collider
	private static PictureContainer PictureArea(GameObject root, BoxCollider boundingBox, bool displayOnStart)
	{
		GameObject picture = PhotoQuad("PictureContainer", root, 0f, PHOTO_AREA_Y, 1f, 1f, 8f);
		picture.AddComponent<BoxCollider>();
		return Add<PictureContainer>(picture, "m_BoundingBox", boundingBox, "m_DisplayOnStart", displayOnStart);
	}

	// A white screen-wide flash, transparent until it fires
	private static CameraFlash PhotoFlash(GameObject root)
	{
		GameObject flash = PhotoQuad("CameraFlash", root, 0f, 0f, 768f, 1024f, -50f);
		flash.GetComponent<Renderer>().sharedMaterial.color = new Color(1f, 1f, 1f, 0f);
		return Add<CameraFlash>(flash);
	}

	private static Transform StickerPlace(string name, GameObject parent, float x, float y, float angle)
	{
		Transform place = Go(name, parent, x, y).transform;
		place.localScale = new Vector3(0.5f, 0.5f, 1f);
		place.localEulerAngles = new Vector3(0f, 0f, angle);
		return place;
	}

	// A vertical scroll laying out items spacing apart from its top, in a touch area of that size
	private static ScrollItemController PhotoScroll(string name, GameObject parent, float spacing, float width, float height)
	{
		GameObject go = Go(name, parent);
		go.AddComponent<BoxCollider>().size = new Vector3(width, height, 1f);
		return Add<ScrollItemController>(go, "m_IsVertical", true, "m_FirstItemAtBegin", true, "m_ItemSpacing", spacing);
	}

	private static LocalizedText PhotoTitle(string name, GameObject parent, float x, float y)
	{
		GameObject go = Go(name, parent, x, y);
		go.AddComponent<TextMesh>();
		return Add<LocalizedText>(go);
	}

	#endregion

	#endregion
}
