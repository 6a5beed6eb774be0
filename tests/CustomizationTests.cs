// Decorating the jewelry (the paid activities, bought by the test) and the finished-jewelry payoff.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CustomizationTests : JewelryTest
{
	private static Transform Anchor(int necklace = 0)
	{
		return Necklaces.Necklaces[necklace].m_Chain.m_DecorationAnchorPoint;
	}

	// The decorations placed on the necklace's anchor
	private static string[] Decorations(int necklace = 0)
	{
		return Anchor(necklace).GetComponentsInChildren<TelraTia.TransformableController>().Select(decoration => decoration.name).ToArray();
	}

	private static Vector3 SafeZone(int necklace = 0)
	{
		return GameHost.ScreenPosition(Necklaces.Necklaces[necklace].m_Chain.m_SafeZone.gameObject);
	}

	// The opacity of the decoration being dragged (the front-most of that name)
	private static float DraggedAlpha(string name)
	{
		return Object.FindObjectsOfType(typeof(Renderer)).Cast<Renderer>().Where(renderer => renderer.name == name)
			.OrderBy(renderer => renderer.transform.position.z).First().material.color.a;
	}

	// The activity's decorations, with two beads on the jewelry
	private void StartDecorations(string activity)
	{
		StartBeads(activity);
		GameHost.Tap("RedBead");
		GameHost.Tap("RedBead");
		GameHost.Wait(2f);
		GameHost.Tap("NextButton");
		WaitForView("CUSTOMIZATION_VIEW");
	}

	private string JewelryFile(string name)
	{
		return Path.Combine(m_DataPath, "Jewelry", name);
	}

	// Next on the bracelet's beads, then the render's confetti, until the view after it
	private void RenderBracelet(string nextView)
	{
		StartBeads();
		GameHost.Tap("RedBead");
		GameHost.Wait(2f);
		GameHost.Tap("NextButton");
		WaitForView(nextView, 12f);
	}

	[Theory]
	[InlineData("Necklace", "StarPendant", "In-game-extrastep-pendants/EvmevanJP_ExtraStep_Pendants")]
	[InlineData("Headband", "FlowerOrnament", "In-game-extrastep-ornaments/EvmevanJP_ExtraStep_Ornaments")]
	[InlineData("Earrings", "BlueFeather", "In-game-extrastep-feathers/EvmevanJP_ExtraStep_Feathers")]
	public void TheTray_ShowsTheActivitysDecorations_TheBeadsStopTakingTouches_AndItsVOPlays(string activity, string first, string vo)
	{
		StartDecorations(activity);
		GameHost.Step();
		Assert.Equal(first, Tray.ScrollItemController.ScrollData.m_ComponentList[0].m_ItemId);
		Assert.Equal(3, Tray.ScrollItemController.ScrollData.m_ComponentList.Count);
		Assert.All(Necklaces.Necklaces[0].Beads, bead => Assert.False(bead.IsEnabled));
		Assert.True(Next.GetComponent<PulseObject>().IsPulsing);
		Assert.True(Logged("[VO] " + vo));
		GameHost.Wait(1f);
		Assert.Equal(0, Tray.CurrentSelectedIndex);
	}

	[Fact]
	public void TappingDecorations_PlacesThemOnTheFreeAnchorsInTurn_ReplacingTheOneThere()
	{
		StartDecorations("Earrings");
		GameHost.Tap("BlueFeather");
		Assert.Equal(new[] { "BlueFeather(Clone)" }, Decorations(0));
		Assert.True(Logged("[SFX] EVMEVANJP_SFX_Ornaments_Being_Placed"));
		GameHost.Tap("PinkFeather");
		Assert.Equal(new[] { "PinkFeather(Clone)" }, Decorations(1));
		GameHost.Tap("RainbowFeather");
		GameHost.Step();
		Assert.Equal(new[] { "RainbowFeather(Clone)" }, Decorations(0));
	}

	// A decoration whose sticker is missing from the build is not placed; the others still are
	[Fact]
	public void ADecorationWithoutItsSticker_IsNotPlaced()
	{
		StartDecorations("Necklace");
		WithoutAsset("Prefabs/GameScene/Customization/Stickers/Necklace/StarPendant", () => GameHost.Tap("StarPendant"));
		Assert.Empty(Decorations());
		GameHost.Tap("MoonPendant");
		Assert.Equal(new[] { "MoonPendant(Clone)" }, Decorations());
	}

	[Fact]
	public void TheHeadbandsFirstOrnament_HasItsOwnSound()
	{
		StartDecorations("Headband");
		GameHost.Tap("FlowerOrnament");
		Assert.True(Logged("[SFX] EVMEVANJP_SFX_Ornaments_Being_Placed_For_The_First_Time"));
		Assert.DoesNotContain("[SFX] EVMEVANJP_SFX_Ornaments_Being_Placed", m_Log);
		GameHost.Tap("StarOrnament");
		Assert.Contains("[SFX] EVMEVANJP_SFX_Ornaments_Being_Placed", m_Log);
	}

	[Fact]
	public void DraggingADecoration_TurnsSolidOverTheSafeZone_AndIsPlacedOnlyThere()
	{
		StartDecorations("Necklace");
		Vector3 outside = new Vector3(At("MoonPendant").x, 950f, 0f);
		Hold("MoonPendant", outside);
		Assert.Equal(0.5f, DraggedAlpha("MoonPendant"));
		Release(outside);
		Assert.Empty(Decorations());

		Hold("MoonPendant", SafeZone());
		Assert.Equal(1f, DraggedAlpha("MoonPendant"));
		Release(SafeZone());
		Assert.Equal(new[] { "MoonPendant(Clone)" }, Decorations());
	}

	[Fact]
	public void OnAHeadband_ADecorationSnapsToTheNearestPointOfTheRail_TurnedToFollowIt()
	{
		StartDecorations("Headband");
		Chain chain = Necklaces.Necklaces[0].m_Chain;
		Vector3 drop = new Vector3(At("StarOrnament").x, 600f, 0f);
		GameHost.Drag("StarOrnament", drop);

		Transform anchor = Anchor();
		Assert.Equal(new[] { "StarOrnament(Clone)" }, Decorations());
		Vector2 rail = chain.m_DecorationRailBezier.ClosestPointOnBezier(anchor.position);
		Assert.True(Vector2.Distance(rail, anchor.position) < 1f);
		Assert.Equal(drop.x, GameHost.ScreenPosition(anchor.gameObject).x, 0.1 * drop.x);
		Assert.NotEqual(Vector3.up, anchor.up);
	}

	[Fact]
	public void APlacedDecoration_MovesWhenDragged_AndIsRemovedWhenDroppedOutside()
	{
		StartDecorations("Headband");
		GameHost.Tap("FlowerOrnament");
		Vector3 before = Anchor().position;
		Vector3 along = GameHost.ScreenPosition(Necklaces.Necklaces[0].m_Chain.m_DecorationRailBezier.m_EndControlPoint.gameObject);
		GameHost.Drag("FlowerOrnament(Clone)", along);
		Assert.Equal(new[] { "FlowerOrnament(Clone)" }, Decorations());
		Assert.NotEqual(before, Anchor().position);

		GameHost.Drag("FlowerOrnament(Clone)", OFF);
		GameHost.Step();
		Assert.Empty(Decorations());
		Assert.True(Logged("[SFX] EVMEVANJP_Jewelry_SFX_BeadRemoved"));
	}

	[Fact]
	public void ANecklacePendant_CentresTheBeadsAroundTheSpacer_UntilTheLastPendantIsRemoved()
	{
		StartDecorations("Necklace");
		Necklace necklace = Necklaces.Necklaces[0];
		GameHost.Tap("StarPendant");
		Assert.Equal(3, necklace.Beads.Count);
		Assert.Equal(2, necklace.NumBeads);
		Assert.Equal("CenteredSpacerBead", necklace.Beads.ElementAt(1).name);
		Assert.Equal(0.5f, necklace.Beads.ElementAt(1).GoalRatioOnNecklace);
		Assert.Equal(1f, necklace.Beads.First.Value.GoalRatioOnNecklace + necklace.Beads.Last.Value.GoalRatioOnNecklace, 3);

		GameHost.Drag("StarPendant(Clone)", OFF);
		Assert.Equal(2, necklace.Beads.Count);
		Assert.DoesNotContain(necklace.Beads, bead => bead.name == "CenteredSpacerBead");
	}

	[Fact]
	public void TheRender_HidesTheButtons_RainsConfetti_ThenSavesTheJewelry_AndOpensPhotoMode()
	{
		StartBeads();
		GameHost.Tap("RedBead");
		GameHost.Wait(2f);
		GameHost.Tap("NextButton");
		GameHost.Wait(1f);
		Assert.Equal("RENDER_VIEW", CurrentKey);
		Assert.False(Next.activeSelf || PersistantObjetManager.Instance.UI.m_HomeButton.activeSelf);
		Assert.Null(GameHost.Find("HomeConfirmButton") ?? GameHost.Find("HomeCancelButton"));
		Assert.NotEmpty(((JewelryRenderView)FlowManager.Instance.CurrentView).m_Confetti.ConfettisAlive);
		Assert.True(Logged("[JINGLE] EVMEVANJP_JINGLE_PartyAmbience_PayOff") && Logged("[VO] Feedback/EvmevanJP_Feedback_MiscFeedback"));
		Assert.False(File.Exists(JewelryFile("Thumbnail_0.png")));

		WaitForView("PHOTO_MODE", 12f);
		Assert.True(File.Exists(JewelryFile("Thumbnail_0.png")) && File.Exists(JewelryFile("FullResolution_0_0.png")) && File.Exists(JewelryFile("Data_0.bin")));
		CreationItemData jewelry = JewelryCreationItemManager.Instance.CreationItems.Single();
		Assert.Equal(GameConstants.eActivityType.BRACELET, jewelry.Type);
		Assert.Equal(170, jewelry.Thumbnail.height);
		Assert.Equal(512, jewelry.FullResolution[0].height);
	}

	[Fact]
	public void SeparateRenders_SaveOneImagePerPiece()
	{
		StartDecorations("Earrings");
		Necklaces.m_SeparateJewelryRenders = true;
		GameHost.Tap("NextButton");
		WaitForView("PHOTO_MODE", 12f);
		Assert.True(File.Exists(JewelryFile("FullResolution_0_0.png")) && File.Exists(JewelryFile("FullResolution_0_1.png")));
		Assert.Equal(2, JewelryCreationItemManager.Instance.CreationItems[0].FullResNumbers);
	}

	[Fact]
	public void TheRender_OpensTheJewelryBox_WithTheLatestPictureOfThisActivitysOutline()
	{
		string folder = Path.Combine(m_DataPath, "JewelryBoxLatestPicture");
		Directory.CreateDirectory(folder);
		File.WriteAllBytes(Path.Combine(folder, "Latest_Picture_" + CustomPhotoModule.OUTLINE_GAMEOBJECT_NAMES[GameConstants.eActivityType.BRACELET] + ".png"),
			new Texture2D(8, 8).EncodeToPNG());
		RenderBracelet("JEWELRY_BOX");
		Assert.True(Logged("FlowManager: GO_TO_JEWELRY_BOX from RENDER_VIEW to JEWELRY_BOX"));
	}

	[Fact]
	public void SavedJewelry_KeepsTheLatest25_AndIsReloadedAtTheNextStart()
	{
		StartToMainMenu();
		for (int i = 0; i < 25; ++i)
		{
			JewelryCreationItemManager.Instance.AddToGallery(new Texture2D(8, 8),
				new Dictionary<string, object>() { { CreationItemData.TYPE_PARAM, GameConstants.eActivityType.NECKLACE } });
		}
		MakeBracelet();

		Assert.Equal(25, JewelryCreationItemManager.Instance.CreationItems.Count);
		Assert.False(File.Exists(JewelryFile("Thumbnail_25.png")));
		StartToMainMenu();
		Assert.Equal(25, JewelryCreationItemManager.Instance.CreationItems.Count);
		Assert.Equal(GameConstants.eActivityType.BRACELET, JewelryCreationItemManager.Instance.CreationItems[24].Type);
		Assert.Equal(GameConstants.eActivityType.NECKLACE, JewelryCreationItemManager.Instance.CreationItems[23].Type);
	}
}
