// The menus' placeholder prefabs: the intro movie, the main menu (its scroll of panes, cards, rewards and payoff),
// settings, store, message boxes, and the assets they load (lock/star/gift icons, reward beads, confetti).
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	//*************//
	// Menus
	//*************//
	#region Menus

	// In front of every view's buttons
	private const float POPUP_Z = -60f;
	private static readonly string[] ACTIVITIES = { "Necklace", "Headband", "Earrings", "Bracelet" };

	static partial void BuildMenus()
	{
		View<IntroVideoView>("INTRO_VIDEO", "IntroVideo");
		BuildMainMenu();
		BuildIcons();

		SettingsView settings = View<SettingsView>("SETTINGS", "Settings");
		settings.m_BackButton = Button<UIButton>("SettingsBackButton", settings.gameObject, -300f, 440f);

		StoreView store = View<StoreView>("STORE", "Store", POPUP_Z);
		Sprite(Go("StoreBackground", store.gameObject, 0f, 0f, 1f)).transform.localScale = new Vector3(600f, 700f, 1f);
		store.m_PackText = Go("StorePack", store.gameObject, 0f, 200f).AddComponent<TextMesh>();
		store.m_BuyButton = Button<UIButton>("StoreBuyButton", store.gameObject, 0f, -100f, 160f);
		store.m_CloseButton = Button<UIButton>("StoreCloseButton", store.gameObject, 260f, 300f);
		PopupBlocker(store);

		MessageBox("MESSAGE_BOX_POPUP", "Message");
		MessageBox("DELETE_PHOTO_POPUP", "DeletePhoto");
	}

	private static void BuildMainMenu()
	{
		MainMenuView view = View<MainMenuView>("MAIN_MENU", "MainMenu");
		GameObject root = view.gameObject;
		view.m_PrivacyButton = ViewButton(view, "PrivacyButton", -300f, 440f);
		GameObject parentsCorner = Go("ParentsCorner", root);
		view.m_ParentsCornerButton = ViewButton(view, "ParentsCornerButton", 0f, 440f, parentsCorner);
		UIButton settingsButton = ViewButton(view, "SettingsButton", 300f, 440f);

		// One pane a screen: the scroll's touch area is the screen's width
		GameObject scroll = Go("MainMenuScroll", root, 0f, -60f);
		scroll.AddComponent<BoxCollider>().size = new Vector3(768f, 720f, 1f);
		ScrollItemController controller = Add<ScrollItemController>(scroll, "m_ItemSpacing", 768f);

		GameObject data = Go("MainMenuScrollData", root);
		ScrollData scrollData = data.AddComponent<ScrollData>();
		GameObject album = Pane(data, "PhotoBook", "PhotoAlbumCard");
		for (int i = 0; i < 3; ++i)
		{
			// A unit cell in a frame of the thumbnail's size (SetMostRecentGalleryItem scales the cell to the picture)
			GameObject frame = Go("RecentFrame" + (i + 1), album.GetComponent<ScrollDataItem>().m_ToBeDisplayed, (i - 1) * 160f, -150f, -1f);
			frame.transform.localScale = new Vector3(150f, 150f, 1f);
			GameObject cell = Go("RecentCreation" + (i + 1), frame);
			Box(cell, 1f, 1f);
			view.m_RecentsCreation.Add(Add<GalleryScrollDataCellItem>(cell, "m_ThumbnailAsset", Sprite(cell)));
		}
		Pane(data, "PhotoDressUp", "JewelryBoxCard");
		MainMenuItemManager itemManager = Add<MainMenuItemManager>(root, "m_PhotoAlbumActivity", album.GetComponent<ScrollDataItem>(),
			"m_ScrollSFX", new List<AudioClip>() { (AudioClip)Resources.Load("Audio/SFX/EVMEVANJP_SFX_MainMenu_Scroll") });
		foreach (string activity in ACTIVITIES)
		{
			GameObject pane = Pane(data, activity + "Activity", activity + "Card");
			Add<LockableItem>(pane, "m_UseLockIcon", true);
			Set(itemManager, "m_" + activity + "Activity", pane.GetComponent<ScrollDataItem>());
			for (int i = 0; i < 3; ++i)
			{
				RewardItem(pane.GetComponent<ScrollDataItem>().m_ToBeDisplayed, activity, i);
			}
		}
		Set(view, "m_ScrollItemController", controller, "m_SettingsButton", settingsButton, "m_ScrollData", scrollData);

		// The payoff: the new photo flies to the album's first cell under confetti; touches are blocked meanwhile
		GameObject photo = Go("PayoffPhoto", root, 0f, 0f, -20f);
		GameObject flash = Go("PayoffFlash", root, 0f, 0f, -25f);
		flash.transform.localScale = new Vector3(768f, 1024f, 1f);
		Sprite(flash);
		GameObject blocker = Go("PayoffTouchBlocker", root, 0f, 0f, -30f);
		blocker.AddComponent<BoxCollider>().size = new Vector3(768f, 1024f, 1f);
		Add<MainMenuPayoff>(root, "m_ParentsCorner", parentsCorner, "m_PrivacyPolicy", view.m_PrivacyButton.gameObject,
			"m_SettingsButton", settingsButton.gameObject, "m_PayoffTouchBlocker", blocker.AddComponent<TouchBlocker>(),
			"m_ScrollItemController", controller, "m_Photo", Sprite(photo), "m_Flash", flash.AddComponent<CameraFlash>(),
			"m_ConfettiAmbiance", Resources.Load("Audio/SFX/" + GameConstants.PAYOFF_JINGLE_PATH));
		photo.SetActive(false);
		flash.SetActive(false);
		blocker.SetActive(false);
	}

	// The lock, star and gift-box icons of the lockable items, the reward beads and the payoff's confetti
	private static void BuildIcons()
	{
		Sprite(Prefab(LockableItem.LOCK_PREFAB, Go("LockIcon"))).transform.localScale = new Vector3(80f, 80f, 1f);
		Sprite(Prefab(LockableItem.STAR_PREFAB, Go("StarIcon"))).transform.localScale = new Vector3(80f, 80f, 1f);
		GameObject gift = Prefab(LockableItem.UNREWARDED_PREFAB, Go("ClosedGiftBox"));
		gift.AddComponent<BoxCollider>().size = new Vector3(80f, 80f, 1f);
		Renderer box = Sprite(Go("Box", gift));
		Renderer ribbon = Sprite(Go("Ribbon", gift, 0f, 0f, -0.5f));
		box.transform.localScale = new Vector3(80f, 80f, 1f);
		ribbon.transform.localScale = new Vector3(20f, 80f, 1f);
		Add<Colouring>(gift, "m_BaseRenderers", new List<Renderer>() { box }, "m_HighlightRenderers", new List<Renderer>() { ribbon });

		JSONFile rewards = new JSONFile();
		rewards.ParseFromString((Resources.Load("RewardItems") as TextAsset).text);
		foreach (string key in rewards.GetAllKeys())
		{
			foreach (object id in (System.Collections.ArrayList)rewards.GetObjectValue(key, null))
			{
				GameObject bead = Prefab("Prefabs/GameScene/Beads/StaticBeads/" + id, Go((string)id));
				Sprite(bead);
				Add<StaticBead>(bead, "m_Id", (string)id, "m_BeadNecklaceCollider", Box(bead, 60f, 60f));
			}
		}

		GameObject confetti = Go("Confetti");
		Sprite(confetti).transform.localScale = new Vector3(16f, 10f, 1f);
		GameObject maker = Go("ConfettiMaker");
		maker.AddComponent<BoxCollider>().size = new Vector3(768f, 1024f, 1f);
		// Loaded as Resources.Load<ConfettiMaker>: the asset is the component
		Resources.Register("Prefabs/Confetti/Payoff/ConfettiMaker", Add<ConfettiMaker>(maker, "m_ConfettiPrefabs", new Confetti[] { confetti.AddComponent<Confetti>() },
			"m_RandomColors", new Color[] { Color.yellow, Color.white, new Color(1f, 0.4f, 0.7f, 1f) }));
	}

	#endregion

	//*************//
	// Menu builders
	//*************//
	#region Menu builders

	// A view prefab under Views/<key>
	private static T View<T>(string key, string name, float z = 0f) where T : View
	{
		return Add<T>(Prefab("Views/" + key, Go(name, null, 0f, 0f, z)));
	}

	// A button whose observer is the view (as the inspector sets it), in the view or in a holder of it
	private static UIButton ViewButton(View view, string name, float x, float y, GameObject parent = null)
	{
		UIButton button = Button<UIButton>(name, parent ?? view.gameObject, x, y);
		button.m_Observers.Add(view);
		return button;
	}

	// A blank sprite: a quad renderer with its own material
	private static Renderer Sprite(GameObject go)
	{
		Renderer renderer = go.GetComponent<Renderer>() ?? go.AddComponent<Renderer>();
		renderer.sharedMaterial = new Material(Shader.Find("Unlit/Transparent"));
		return renderer;
	}

	// A scroll entry whose displayed object is a card of that name
	private static GameObject Pane(GameObject scrollData, string itemId, string cardName)
	{
		GameObject pane = Go(itemId, scrollData);
		GameObject card = Go(cardName, pane);
		Box(card, 520f, 640f);
		Sprite(card);
		Add<ScrollDataItem>(pane, "m_ItemId", itemId, "m_ToBeDisplayed", card);
		return pane;
	}

	// A reward of an activity card: its gift box, the box's opening animation, and the place of the reward bead
	private static void RewardItem(GameObject card, string key, int index)
	{
		string name = key + "Gift" + (index + 1);
		GameObject item = Go(key + "Reward" + (index + 1), card, (index - 1) * 150f, -220f, -1f);
		GameObject boxes = Go("GiftBoxContainer", item);
		GameObject opening = Go(name + "Opening", boxes);
		Sprite(opening).transform.localScale = new Vector3(100f, 100f, 1f);
		Animation animation = opening.AddComponent<Animation>();
		animation.clip = new AnimationClip("GiftBoxOpen", 1f);
		animation.AddClip(new AnimationClip("GiftBoxEnd", 0.5f), "end");
		GameObject box = Go(name, item);
		Box(box, 100f, 100f);
		Sprite(box);
		Add<MainMenuRewardItem>(item, "m_RewardIndex", index, "m_RewardKey", key, "m_RewardItemContainer", Go("RewardItemContainer", item),
			"m_GiftBoxContainer", boxes, "m_BoxAnimation", animation, "m_BoxStatic", box);
	}

	private static void MessageBox(string key, string prefix)
	{
		MessageBoxPopup popup = View<MessageBoxPopup>(key, prefix + "Popup", POPUP_Z);
		Sprite(Go(prefix + "Background", popup.gameObject, 0f, 0f, 1f)).transform.localScale = new Vector3(560f, 360f, 1f);
		popup.m_Text = Go(prefix + "Text", popup.gameObject, 0f, 60f).AddComponent<TextMesh>();
		popup.m_OkButton = Button<UIButton>(prefix + "OkButton", popup.gameObject, -110f, -100f);
		popup.m_CancelButton = Button<UIButton>(prefix + "CancelButton", popup.gameObject, 110f, -100f);
		PopupBlocker(popup);
	}

	// A full-screen touch blocker behind the popup's buttons: the view under the popup gets no touch
	private static void PopupBlocker(View popup)
	{
		GameObject blocker = Go(popup.name + "TouchBlocker", popup.gameObject, 0f, 0f, 0.5f);
		blocker.AddComponent<BoxCollider>().size = new Vector3(768f, 1024f, 1f);
		blocker.AddComponent<TouchBlocker>().m_Priority = TouchHandler.Priority.Interface8;
	}

	#endregion
}
