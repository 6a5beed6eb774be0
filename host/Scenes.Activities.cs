// The activities' placeholder prefabs: the game scene (top tray, necklace controller, in-game UI), the chain, beads,
// customization, render and bead maker views, and what they load (chains, chain materials, beads, bead shapes,
// decorations). The tray items' ids in paid packs are those of Resources/PackDefinitions.json.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static partial void BuildActivities()
	{
		Activities.Build();
	}

	private static class Activities
	{
		//*************//
		// Variables
		//*************//
		#region Variables

		private const float TRAY_SPACING = 110f;
		private const float BEAD_SIZE = 80f;
		// Chain id, material (the jewelry container loaded)
		private static readonly string[,] CHAINS = { { "PinkCord", "Cord" }, { "BlueNylon", "Nylon" }, { "SilverMetal", "Metal" },
			{ "PearlChain", "Metal" }, { "GoldChain", "Metal" }, { "RibbonChain", "Nylon" } };
		private static readonly string[] BEADS = { "RedBead", "BlueBead", "StarBead", "DiamondBead", "MoonBead", "FlowerBead" };
		private static readonly string[] SHAPES = { "Circle", "Square", "Heart", "Star", "DiamondShape" };
		private static readonly string[] ICONS = { "Heart", "Star", "Flower" };
		private static readonly Dictionary<string, string[]> DECORATIONS = new Dictionary<string, string[]>()
		{
			{ "Necklace", new string[] { "StarPendant", "HeartPendant", "MoonPendant" } },
			{ "Headband", new string[] { "FlowerOrnament", "BowOrnament", "StarOrnament" } },
			{ "Earrings", new string[] { "BlueFeather", "RainbowFeather", "PinkFeather" } },
		};

		#endregion

		public static void Build()
		{
			BuildGameScene();
			BuildChains();
			BuildChainView();
			BuildBeadsView();
			BuildCustomization();
			BuildRenderView();
			BuildBeadMaker();
		}

		//*************//
		// Game scene
		//*************//
		#region Game scene

		// The top tray, the necklace controller (the jewelry goes under its anchor) and the in-game UI
		private static void BuildGameScene()
		{
			GameObject scene = Prefab("Prefabs/GameScene/GameScene", Go("GameScene"));

			GameObject tray = Go("TopTray", scene);
			GameObject scroll = Go("TrayScroll", tray);
			scroll.AddComponent<BoxCollider>().size = new Vector3(768f, 160f, 1f);
			ScrollItemController controller = Add<ScrollItemController>(scroll, "m_FirstItemAtBegin", true, "m_ItemSpacing", TRAY_SPACING,
				"m_ItemContainersManager", Go("TrayItems", scroll).AddComponent<BeadDraggableItemContainerManager>());
			Add<TrayController>(tray, "m_StartPosition", new Vector3(0f, 660f, -5f), "m_ShownPosition", new Vector3(0f, 330f, -5f),
				"m_HiddenPosition", new Vector3(0f, 660f, -5f), "m_TransitionDuration", 0.3f, "m_ScrollItemController", controller,
				"m_ShowTraySFX", Clip("EVMEVANJP_SFX_Tray_Show"), "m_HideTraySFX", Clip("EVMEVANJP_SFX_Tray_Hide"),
				"m_ScrollSFX", new List<AudioClip>() { Clip("EVMEVANJP_SFX_Tray_Scroll") });

			GameObject necklaces = Go("NecklaceController", scene);
			Add<NecklaceController>(necklaces, "m_NecklaceAnchor", Go("NecklaceAnchor", necklaces, 0f, -80f).transform);

			// Home: its OK and Cancel buttons wait under it until it is pressed
			GameObject ui = Go("GameSceneUI", scene, 0f, 0f, -8f);
			HomeButton home = Button<HomeButton>("HomeButton", ui, -324f, 452f);
			HomeConfirmButton ok = Behind<HomeConfirmButton>("HomeConfirmButton", home);
			HomeCancelButton cancel = Behind<HomeCancelButton>("HomeCancelButton", home);
			ok.m_Action = GameConstants.FLOW_ACTION_GO_TO_MAIN_MENU;
			Set(home, "m_OkButton", ok, "m_CancelButton", cancel, "m_HomeButton", home);
			Set(cancel, "m_OkButton", ok, "m_CancelButton", cancel, "m_HomeButton", home);
			UIButton next = Button<UIButton>("NextButton", ui, 320f, -450f);
			next.gameObject.AddComponent<PulseObject>();
			Add<GameSceneUI>(ui, "m_HomeButton", home.gameObject, "m_NextButton", next, "m_HomeOK", Material(ok.gameObject),
				"m_HomeCancel", Material(cancel.gameObject), "m_ClipHeightShader", Shader.Find("Custom/ClipHeight"), "m_ClipWidthShader", Shader.Find("Custom/ClipWidth"));
		}

		// A button under the home button (as HomeButton says): it waits disabled at its place, a bit behind it
		private static T Behind<T>(string name, UIButton home) where T : UIButton
		{
			T button = Button<T>(name, home.gameObject, 0f, 0f);
			button.transform.localPosition = new Vector3(0f, 0f, 1f);
			button.m_IsEnabled = false;
			return button;
		}

		#endregion

		//*************//
		// Chains
		//*************//
		#region Chains

		// The jewelry of each activity (one container per chain material) and the chains' materials
		private static void BuildChains()
		{
			GameObject bracelet = Container("Bracelet");
			Necklace(bracelet, 0f, U(240f, 120f, -220f), 0, Chain.eAlignment.MIDDLE, null, null);
			GameObject necklace = Container("Necklace");
			Necklace(necklace, 0f, U(280f, 160f, -300f), 0, Chain.eAlignment.MIDDLE, new Vector3(0f, -240f, 0f), null);
			GameObject headband = Container("Headband");
			Necklace(headband, 0f, U(260f, -120f, 230f), 0, Chain.eAlignment.MIDDLE, new Vector3(0f, 190f, 0f), U(280f, -100f, 270f));
			GameObject earrings = Container("Earrings");
			for (int side = -1; side <= 1; side += 2)
			{
				Vector3[] line = { new Vector3(0f, 150f), new Vector3(0f, 50f), new Vector3(0f, -50f), new Vector3(0f, -150f) };
				Necklace(earrings, side * 150f, line, side, Chain.eAlignment.LEFT_OR_TOP, new Vector3(0f, -190f, 0f), null);
			}
			foreach (GameObject jewelry in new GameObject[] { bracelet, necklace, headband, earrings })
			{
				for (int i = 0; i < CHAINS.GetLength(0); ++i)
				{
					Resources.Register("Prefabs/GameScene/Chains/" + jewelry.name + "/" + CHAINS[i, 1], jewelry);
				}
			}
			for (int i = 0; i < CHAINS.GetLength(0); ++i)
			{
				Material material = NewMaterial();
				material.name = CHAINS[i, 0];
				Resources.Register(string.Format(global::Chain.MATERIAL_PATH, CHAINS[i, 0]), material);
			}
		}

		private static GameObject Container(string activity)
		{
			GameObject container = Go(activity);
			container.AddComponent<JewelryContainer>();
			return container;
		}

		// The 4 points of a curve from (-halfWidth, endsY) to (halfWidth, endsY), its control points at controlY
		private static Vector3[] U(float halfWidth, float endsY, float controlY)
		{
			return new Vector3[] { new Vector3(-halfWidth, endsY), new Vector3(-halfWidth, controlY), new Vector3(halfWidth, controlY), new Vector3(halfWidth, endsY) };
		}

		// A necklace of the container: its chain's curve, safe zone (around the curve), sprite and decoration anchor (or rail)
		private static void Necklace(GameObject container, float x, Vector3[] points, int index, Chain.eAlignment alignment, Vector3? anchor, Vector3[] rail)
		{
			GameObject necklaceObject = Go("Necklace" + (index < 0 ? "Left" : index > 0 ? "Right" : ""), container, x, 0f);
			GameObject chainObject = Go("Chain", necklaceObject);
			Bounds area = new Bounds(points[0], Vector3.zero);
			foreach (Vector3 point in points)
			{
				area.Encapsulate(point);
			}
			GameObject sprite = Go("ChainSprite", chainObject, area.center.x, area.center.y);
			sprite.AddComponent<BudgeSprite>();
			Material(sprite).transform.localScale = new Vector3(Mathf.Max(area.size.x, 20f), Mathf.Max(area.size.y, 20f), 1f);
			GameObject safeZone = Go("SafeZone", chainObject, area.center.x, area.center.y);
			safeZone.AddComponent<BoxCollider2D>().size = new Vector2(area.size.x + 160f, area.size.y + 160f);
			Chain chain = Add<Chain>(chainObject, "m_Bezier", Bezier("Bezier", chainObject, points), "m_SafeZone", safeZone.GetComponent<BoxCollider2D>(),
				"m_MinRatio", 0.05f, "m_MaxRatio", 0.95f, "m_ChainSprite", sprite.GetComponent<BudgeSprite>(), "m_Alignment", alignment);
			if (anchor != null)
			{
				chain.m_DecorationAnchorPoint = Go("DecorationAnchor", chainObject, anchor.Value.x, anchor.Value.y, -2f).transform;
			}
			if (rail != null)
			{
				chain.m_DecorationRailBezier = Bezier("DecorationRail", chainObject, rail);
				chain.m_DecorationType = global::Chain.eDecorationType.SnapToRail;
			}
			container.GetComponent<JewelryContainer>().m_Necklaces.Add(Add<Necklace>(necklaceObject, "m_Chain", chain));
		}

		private static CubicBezier Bezier(string name, GameObject parent, Vector3[] points)
		{
			GameObject go = Go(name, parent);
			string[] names = { "Start", "StartControl", "EndControl", "End" };
			Transform[] transforms = new Transform[4];
			for (int i = 0; i < 4; ++i)
			{
				transforms[i] = Go(names[i], go, points[i].x, points[i].y).transform;
			}
			return Add<CubicBezier>(go, "m_StartPoint", transforms[0], "m_StartControlPoint", transforms[1], "m_EndControlPoint", transforms[2],
				"m_EndPoint", transforms[3], "m_ShowPreview", false);
		}

		#endregion

		//*************//
		// Chain view
		//*************//
		#region Chain view

		private static void BuildChainView()
		{
			ActivityView<ChainView>("CHAIN_VIEW", "ChainView", "m_CordChainSFX", Clip("EVMEVANJP_SFX_Chain_Cord"),
				"m_MetalChainSFX", Clip("EVMEVANJP_SFX_Chain_Metal"), "m_NylonChainSFX", Clip("EVMEVANJP_SFX_Chain_Nylon"));

			GameObject data = Prefab("Prefabs/GameScene/ChainScrollData/ScrollData", Go("ChainScrollData"));
			data.AddComponent<ScrollData>();
			for (int i = 0; i < CHAINS.GetLength(0); ++i)
			{
				GameObject item = TrayItem<ChainDraggableScrollDataItem>(data, CHAINS[i, 0], BEAD_SIZE, BEAD_SIZE);
				ChainDraggableScrollDataItem chainItem = item.GetComponent<ChainDraggableScrollDataItem>();
				chainItem.m_MaterialName = CHAINS[i, 1];
				chainItem.m_Chains.Add(chainItem.m_ToBeDisplayed.GetComponent<Renderer>());
			}
		}

		#endregion

		//*************//
		// Beads view
		//*************//
		#region Beads view

		private static void BuildBeadsView()
		{
			BeadsView view = ActivityView<BeadsView>("BEADS_VIEW", "BeadsView", "m_BeadInsertedSFX", Clip("EVMEVANJP_SFX_Bead_Inserted"),
				"m_BeadRemovedSFX", Clip("EVMEVANJP_Jewelry_SFX_BeadRemoved"), "m_BeadShiftSFX", new List<AudioClip>() { Clip("EVMEVANJP_SFX_Bead_Shift") },
				"m_BeadSlidingSFX", new List<AudioClip>() { Clip("EVMEVANJP_SFX_Bead_Sliding") }, "m_BeadSlideEndSFX", Clip("EVMEVANJP_SFX_Bead_SlideEnd"));
			GameObject root = view.gameObject;

			// The stock beads (a bead, a static bead, a mirror bead; the paid packs' beads) and the rewards of every activity
			GameObject data = Go("BeadsTemplate", root, 0f, 4000f);
			data.AddComponent<BeadsScrollData>();
			// The "create beads" item first: tapped, it opens the bead maker
			GameObject createItem = Go("Item_CreateBeadsButton", data);
			GameObject create = Go("CreateBeadsButton", createItem);
			Box(create, BEAD_SIZE, BEAD_SIZE);
			Material(create);
			Add<ScrollDataItem>(createItem, "m_ItemId", "CreateBeadsButton", "m_ToBeDisplayed", create);
			for (int i = 0; i < BEADS.Length; ++i)
			{
				TrayBead(data, BEADS[i], i == 0 ? typeof(StaticBead) : i == 2 ? typeof(MirrorBead) : typeof(Bead));
			}
			JSONFile rewards = new JSONFile();
			rewards.ParseFromString((Resources.Load("RewardItems") as TextAsset).text);
			foreach (string key in rewards.GetAllKeys())
			{
				foreach (object id in (System.Collections.ArrayList)rewards.GetObjectValue(key, null))
				{
					TrayBead(data, (string)id, typeof(StaticBead));
				}
			}

			// The trash: its lid (a home button) opens its confirm and cancel buttons
			view.m_TrashShownLocalPosition = Go("TrashShown", root, -320f, -450f, -6f).transform;
			view.m_TrashHiddenLocalPosition = Go("TrashHidden", root, -560f, -450f, -6f).transform;
			GameObject trashObject = Go("Trash", root, -560f, -450f, -6f);
			// Deep: it meets the dragged bead (nearer the camera) dropped on it
			trashObject.AddComponent<BoxCollider>().size = new Vector3(120f, 120f, 100f);
			Animation trashAnimation = trashObject.AddComponent<Animation>();
			trashAnimation.AddClip(new AnimationClip("beads_in_trash_idle", 1f), "beads_in_trash_idle");
			trashAnimation.AddClip(Clip("Trash_confirm_push", 0.5f, "OnAnimationEventNoParam"), "Trash_confirm_push");
			trashAnimation.AddClip(Clip("Trash_decline_push", 0.5f, "OnAnimationEventNoParam"), "Trash_decline_push");
			HomeButton lid = Add<HomeButton>(Go("TrashLid", trashObject), "m_OkButtonOffset", new Vector3(110f, 0f, 0f), "m_CancelButtonOffset", new Vector3(0f, 110f, 0f));
			TrashConfirmButton ok = Behind<TrashConfirmButton>("TrashConfirmButton", lid);
			TrashCancelButton cancel = Behind<TrashCancelButton>("TrashCancelButton", lid);
			foreach (HomeButton button in new HomeButton[] { lid, ok, cancel })
			{
				Set(button, "m_OkButton", ok, "m_CancelButton", cancel, "m_HomeButton", lid);
			}
			foreach (UIButton button in new UIButton[] { ok, cancel })
			{
				button.m_Observers.Add(view);
				Material(Go("Sprite", button.gameObject)).gameObject.AddComponent<BudgeSprite>();
			}
			view.m_Trash = Add<Trash>(trashObject, "m_HomeButton", lid, "m_OkButton", ok, "m_CancelButton", cancel,
				"m_DeleteItemAnchor", Go("DeleteItemAnchor", trashObject, 0f, 0f, -1f).transform, "m_ClipWidthShader", Shader.Find("Custom/ClipWidth"));

			BeadMakerButton beadMaker = Observed<BeadMakerButton>("BeadMakerButton", root, -320f, -450f, view);
			Set(beadMaker, "m_VisibleAnchor", Go("BeadMakerShown", root, -320f, -450f).transform, "m_HiddenAnchor", Go("BeadMakerHidden", root, -560f, -450f).transform);
			Set(view, "m_BeadMakerButton", beadMaker, "m_ChallengeTab", Observed<UIButton>("ChallengeTab", root, 340f, 180f, view));

			// Shows a new bead: its renderers appear halfway through
			GameObject appear = Go("NewCustomBeadAnimation", root, 0f, 0f, -1f);
			Animation animation = appear.AddComponent<Animation>();
			animation.clip = Clip("NewCustomBead", 1f, "AnimationComplete");
			animation.clip.AddEvent(new AnimationEvent() { time = 0.5f, functionName = "CustomBeadAppear" });
			Set(view, "m_NewCustomBeadAnimation", appear.AddComponent<NewCustomBeadAnimation>());
			appear.SetActive(false);

			// The custom beads' tray item, the empty bead that opens a space on a necklace, the bead maker's shapes
			GameObject template = Prefab("Prefabs/GameScene/CustomBeadScrollItemTemplate", Go("CustomBeadScrollItem"));
			GameObject custom = Go("CustomBead", template);
			GameObject icon = Go("Icon", custom, 0f, 0f, -1f);
			icon.AddComponent<BudgeSprite>().m_AtlasData = Atlas(icon, "Heart", "Star");
			Add<CustomBead>(custom, "m_BeadNecklaceCollider", Box(custom, BEAD_SIZE, BEAD_SIZE), "m_CustomTextureRenderer", Material(Go("Texture", custom)),
				"m_IconOutline", icon.GetComponent<BudgeSprite>(), "m_IconSpriteAtlas2", Atlas(custom, "Flower"));
			icon.SetActive(false);
			Add<ScrollDataItem>(template, "m_ToBeDisplayed", custom);

			GameObject empty = Prefab("Prefabs/GameScene/Beads/EmptyBead", Go("EmptyBead"));
			Add<Bead>(empty, "m_BeadNecklaceCollider", empty.AddComponent<BoxCollider>());
			foreach (string shape in SHAPES)
			{
				GameObject shapeObject = Prefab(GameConstants.CUSTOM_BEAD_SHAPES_PREFAB_PATH + shape, Go(shape));
				Box(shapeObject, BEAD_SIZE, BEAD_SIZE);
				Add<BeadShape>(shapeObject, "m_CenterAnchor", Go("CenterAnchor", shapeObject, 0f, 0f, -1f).transform);
			}
		}

		// A tray item showing a bead (its sprite is a child, as a mirror bead flips it)
		private static void TrayBead(GameObject data, string id, System.Type type)
		{
			GameObject item = Go("Item_" + id, data);
			GameObject bead = Go(id, item);
			Material(Go("Sprite", bead)).gameObject.AddComponent<BudgeSprite>();
			Bead component = (Bead)bead.AddComponent(type);
			Set(component, "m_Id", id, "m_BeadNecklaceCollider", Box(bead, BEAD_SIZE, BEAD_SIZE));
			Add<ScrollDataItem>(item, "m_ItemId", id, "m_ToBeDisplayed", bead);
			Add<LockableItem>(item, "m_UseLockIcon", true);
		}

		private static BudgeSpriteAtlasData Atlas(GameObject go, params string[] sprites)
		{
			return Add<BudgeSpriteAtlasData>(go, "m_SpriteNames", new List<string>(sprites));
		}

		#endregion

		//*************//
		// Customization and render
		//*************//
		#region Customization and render

		// The decoration trays and the decorations (stickers) of the necklace, headband and earrings
		private static void BuildCustomization()
		{
			JewelryCustomizationView view = ActivityView<JewelryCustomizationView>("CUSTOMIZATION_VIEW", "CustomizationView",
				"m_StickerRemovedSFX", Clip("EVMEVANJP_Jewelry_SFX_BeadRemoved"), "m_StickerPlacedSFX", Clip("EVMEVANJP_SFX_Ornaments_Being_Placed"));
			GameObject spacer = Go("CenteredSpacerBead", view.gameObject, 0f, -4000f);
			Set(view, "m_EmptyNecklaceSpacerBead", Add<Bead>(spacer, "m_BeadNecklaceCollider", Box(spacer, 60f, 60f)));

			foreach (KeyValuePair<string, string[]> activity in DECORATIONS)
			{
				GameObject data = Prefab("Prefabs/GameScene/Customization/ScrollData/" + activity.Key, Go(activity.Key + "Decorations"));
				data.AddComponent<ScrollData>();
				foreach (string id in activity.Value)
				{
					TrayItem<DraggableScrollDataItem>(data, id, BEAD_SIZE, BEAD_SIZE);
					GameObject sticker = Prefab("Prefabs/GameScene/Customization/Stickers/" + activity.Key + "/" + id, Go(id));
					Box(sticker, 70f, 100f);
					Material(sticker);
					sticker.AddComponent<TelraTia.TransformableController>();
				}
			}
		}

		private static void BuildRenderView()
		{
			JewelryRenderView view = ActivityView<JewelryRenderView>("RENDER_VIEW", "RenderView");
			GameObject confetto = Go("Confetto");
			Material(confetto).transform.localScale = new Vector3(16f, 10f, 1f);
			ConfettiMaker confetti = Add<ConfettiMaker>(Go("Confetti", view.gameObject, 0f, 0f, -9f), "m_ConfettiPrefabs", new Confetti[] { confetto.AddComponent<Confetti>() },
				"m_RandomColors", new Color[] { Color.yellow, Color.white, new Color(1f, 0.4f, 0.7f, 1f) }, "m_PayoffJingle", Clip(GameConstants.PAYOFF_JINGLE_PATH));
			confetti.GetComponent<BoxCollider>().size = new Vector3(768f, 1024f, 1f);
			view.m_Confetti = confetti;
		}

		#endregion

		//*************//
		// Bead maker
		//*************//
		#region Bead maker

		private static void BuildBeadMaker()
		{
			BeadMakerView view = ActivityView<BeadMakerView>("BEAD_MAKER", "BeadMakerView");
			GameObject root = view.gameObject;

			// The shapes' tray: the selected shape in the middle; a locked one shows the store arrow
			GameObject trayObject = Go("ShapeTray", root);
			GameObject scroll = Go("ShapeScroll", trayObject);
			scroll.AddComponent<BoxCollider>().size = new Vector3(768f, 160f, 1f);
			GameObject data = Go("Shapes", trayObject, 0f, 4000f);
			ScrollData shapes = data.AddComponent<ScrollData>();
			foreach (string shape in SHAPES)
			{
				TrayItem<ScrollDataItem>(data, shape, BEAD_SIZE, BEAD_SIZE);
			}
			Add<ScrollItemController>(scroll, "m_InitialScrollData", shapes, "m_ItemSpacing", 160f);
			UIButton arrow = Observed<UIButton>("StoreArrow", trayObject, 0f, 110f, view);
			arrow.gameObject.SetActive(false);
			Vector3 trayPosition = new Vector3(0f, -300f, 0f);
			view.m_ShapeTray = Add<BeadMakerTrayController>(trayObject, "m_StartPosition", trayPosition, "m_ShownPosition", trayPosition,
				"m_StorePopupArrow", arrow.gameObject, "m_ScrollOnTap", true, "m_PopupAnchor", arrow.transform);

			view.m_PreviewBead = Go("PreviewBead", root, 0f, 220f).AddComponent<PreviewBead>();
			GameObject previewIcon = Go("PreviewIcon", view.m_PreviewBead.gameObject, 0f, 0f, -1f);
			view.m_PreviewIcon = Material(previewIcon).gameObject.AddComponent<BudgeSprite>();
			for (int i = 0; i < ICONS.Length; ++i)
			{
				UIButton icon = Observed<UIButton>("Icon" + ICONS[i], root, (i - 1) * 200f, -60f, view);
				icon.m_IconEnableSpriteName = ICONS[i];
				view.m_IconButtons.Add(icon);
			}
			view.m_ConfirmButton = Observed<UIButton>("ConfirmBeadButton", root, 300f, -450f, view);
			view.m_BackButton = Observed<UIButton>("BeadMakerBackButton", root, -300f, 450f, view);
			view.m_ChallengeIcon = ChallengeIcon(root, view.m_PreviewBead);
		}

		// The challenge icon (a button showing the gift) and its popup window: the reward bead in its gift, the payoff
		private static ChallengeIcon ChallengeIcon(GameObject root, PreviewBead preview)
		{
			UIButton button = Button<UIButton>("ChallengeIcon", root, 300f, 420f, 100f);
			GameObject icon = button.gameObject;
			icon.transform.localPosition = new Vector3(300f, 420f, -8f);
			GameObject gift = Go("ChallengeGift", icon);
			Material(gift);
			GameObject overlay = Go("ChallengeOverlay", icon, -300f, -420f, 1f);
			Material(overlay).transform.localScale = new Vector3(768f, 1024f, 1f);
			GameObject blocker = Go("ChallengeTouchBlocker", icon, -300f, -420f, -5f);
			blocker.AddComponent<BoxCollider>().size = new Vector3(768f, 1024f, 1f);
			GameObject window = Go("ChallengeWindow", icon, -300f, 800f, -2f);
			GameObject box = Go("ChallengeGiftBox", window);
			Material(box).transform.localScale = new Vector3(200f, 200f, 1f);
			GameObject payoff = Go("ChallengePayoff", window, 0f, 0f, -1f);
			Animation animation = payoff.AddComponent<Animation>();
			animation.AddClip(new AnimationClip("ChallengePlay", 1f), "play");
			animation.AddClip(new AnimationClip("ChallengeCycle", 1f), "cycle");
			animation.AddClip(new AnimationClip("ChallengeEnd", 0.5f), "end");
			Renderer background = Material(Go("PayoffBackground", window, 0f, 0f, 1f));
			background.transform.localScale = new Vector3(500f, 500f, 1f);
			background.sharedMaterial.color = new Color(1f, 1f, 1f, 0f);
			ChallengeIcon challenge = Add<ChallengeIcon>(icon, "m_PulseObject", gift.AddComponent<PulseObject>(), "m_PreviewBead", preview,
				"m_Overlay", overlay, "m_TouchBlocker", blocker.AddComponent<TouchBlocker>(), "m_ShownPosition", Go("ChallengeShown", icon, -300f, -420f, -2f).transform,
				"m_HiddenPosition", Go("ChallengeHidden", icon, -300f, 800f, -2f).transform, "m_MainWindow", window, "m_PayoffAnimation", animation,
				"m_RewardBeadAnchor", Go("RewardBeadAnchor", window, 0f, 0f, -1f).transform, "m_GiftBoxObject", box, "m_PayoffBackground", background,
				"m_HidePopupSFX", Clip("EVMEVANJP_SFX_Popup_Hide"), "m_ShowPopupSFX", Clip("EVMEVANJP_SFX_Popup_Show"), "m_PayoffJingle", Clip(GameConstants.PAYOFF_JINGLE_PATH));
			button.m_Observers.Add(challenge);
			overlay.SetActive(false);
			blocker.SetActive(false);
			background.gameObject.SetActive(false);
			icon.SetActive(false);
			return challenge;
		}

		#endregion

		//*************//
		// Builders
		//*************//
		#region Builders

		// A view prefab under Views/<key>, its fields set
		private static T ActivityView<T>(string key, string name, params object[] fieldsAndValues) where T : View
		{
			return Add<T>(Prefab("Views/" + key, Go(name)), fieldsAndValues);
		}

		// A button whose observer is the view (as the inspector sets it)
		private static T Observed<T>(string name, GameObject parent, float x, float y, MonoBehaviour observer) where T : UIButton
		{
			T button = Button<T>(name, parent, x, y);
			button.m_Observers.Add(observer);
			return button;
		}

		// A scroll entry (with its lock) showing a box of that size named by its id
		private static GameObject TrayItem<T>(GameObject data, string id, float width, float height) where T : ScrollDataItem
		{
			GameObject item = Go("Item_" + id, data);
			GameObject shown = Go(id, item);
			Material(shown).transform.localScale = new Vector3(width, height, 1f);
			Add<T>(item, "m_ItemId", id, "m_ToBeDisplayed", shown);
			Add<LockableItem>(item, "m_UseLockIcon", true);
			return item;
		}

		// The object's renderer (a blank quad) with its own material
		private static Renderer Material(GameObject go)
		{
			Renderer renderer = go.GetComponent<Renderer>() ?? go.AddComponent<Renderer>();
			renderer.sharedMaterial = NewMaterial();
			return renderer;
		}

		private static Material NewMaterial()
		{
			return new Material(Shader.Find("Unlit/Transparent"));
		}

		private static AudioClip Clip(string name)
		{
			return (AudioClip)Resources.Load("Audio/SFX/" + name);
		}

		// An animation clip that sends its event at its end
		private static AnimationClip Clip(string name, float length, string endEvent)
		{
			AnimationClip clip = new AnimationClip(name, length);
			clip.AddEvent(new AnimationEvent() { time = length, functionName = endEvent });
			return clip;
		}

		#endregion
	}
}
