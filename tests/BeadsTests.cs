// Choosing a chain and stringing beads, as a player does it in the host.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The activities' tests: an activity started from its main-menu card (a paid one after the test's own purchase)
public abstract class JewelryTest : GameTest
{
	protected static NecklaceController Necklaces { get { return PersistantObjetManager.Instance.NecklaceController; } }
	protected static TrayController Tray { get { return PersistantObjetManager.Instance.TopTray; } }
	protected static int BeadCount { get { return Necklaces.Necklaces.Sum(necklace => necklace.Beads.Count); } }
	protected static GameObject Next { get { return PersistantObjetManager.Instance.UI.m_NextButton.gameObject; } }

	protected void StartChains(string activity = "Bracelet")
	{
		StartToMainMenu();
		if (activity != "Bracelet")
		{
			InAppStore.Instance.TestMarkPurchased(activity + "Pack");
		}
		TapCard(activity + "Card");
		WaitForView("CHAIN_VIEW");
	}

	protected void StartBeads(string activity = "Bracelet")
	{
		StartChains(activity);
		GameHost.Tap("NextButton");
		WaitForView("BEADS_VIEW");
	}

	// A custom bead saved as the bead maker saves it
	protected static void SaveCustomBead(string shape = "Star", string icon = "Star")
	{
		BeadCreationItemManager.Instance.AddToGallery(new Texture2D(64, 64),
			new Dictionary<string, object>() { { CreationItemData.SHAPE_PARAM, shape }, { CreationItemData.ICON_PARAM, icon } });
	}

	protected static Vector3 At(string name)
	{
		return GameHost.ScreenPosition(GameHost.Find(name));
	}

	// A screen point outside every necklace's safe zone
	protected static readonly Vector3 OFF = new Vector3(384f, 1000f, 0f);

	// Presses on an object (or a screen point) and moves the pointer to a screen point, not released yet
	protected static void Hold(string name, Vector3 to)
	{
		Hold(At(name), to);
	}

	protected static void Hold(Vector3 from, Vector3 to)
	{
		Input.SetPointer(from, true);
		GameHost.Step();
		for (int i = 1; i <= 10; ++i)
		{
			Input.SetPointer(Vector3.Lerp(from, to, i / 10f), true);
			GameHost.Step();
		}
	}

	protected static void Release(Vector3 at)
	{
		Input.SetPointer(at, false);
		GameHost.Step();
	}

	// Runs the steps with the asset of that path missing from the build (the game started: its scenes are built)
	protected static void WithoutAsset(string path, System.Action steps)
	{
		Object asset = Resources.Load(path);
		Resources.Register(path, null);
		try { steps(); }
		finally { Resources.Register(path, asset); }
	}

	protected static void DragOff(Bead bead)
	{
		Hold(GameHost.ScreenPosition(bead.gameObject), OFF);
		Release(OFF);
		GameHost.Wait(1f);
	}

	protected string BeadFile(string name)
	{
		return Path.Combine(m_DataPath, "Beads", name);
	}
}

public class BeadsTests : JewelryTest
{
	[Fact]
	public void ChainView_PutsOnTheFirstChain_SwitchesChainsWithTheirSound_AndGoesToBeads()
	{
		StartChains();
		Assert.Equal(TrayController.eTrayState.SHOWN, Tray.State);
		Assert.Equal(6, Tray.ScrollItemController.ScrollData.m_ComponentList.Count);
		Assert.StartsWith("GoldChain", GameHost.Find("GoldChain").GetComponent<Renderer>().sharedMaterial.name);
		Assert.Equal("PinkCord", Necklaces.Necklaces[0].m_Chain.m_Id);

		GameHost.Tap("BlueNylon");
		Chain chain = Necklaces.Necklaces[0].m_Chain;
		Assert.Equal("BlueNylon", chain.m_Id);
		Assert.StartsWith("BlueNylon", chain.m_ChainSprite.renderer.sharedMaterial.name);
		Assert.True(Logged("[SFX] EVMEVANJP_SFX_Chain_Nylon"));
		Assert.True(Logged("[VO] In-game-chainsstep/EvmevanJP_Game_ChooseChain"));
		Assert.True(Next.GetComponent<PulseObject>().IsPulsing);

		int sounds = m_Log.Count(line => line.Contains("EVMEVANJP_SFX_Chain_"));
		GameHost.Tap("BlueNylon");
		Assert.Equal(sounds, m_Log.Count(line => line.Contains("EVMEVANJP_SFX_Chain_")));
		Assert.True(chain == Necklaces.Necklaces[0].m_Chain);

		GameHost.Drag("SilverMetal", "SafeZone");
		Assert.Equal("SilverMetal", Necklaces.Necklaces[0].m_Chain.m_Id);
		Assert.True(Logged("[SFX] EVMEVANJP_SFX_Chain_Metal"));

		GameHost.Wait(16f);
		Assert.True(Logged("[VO] In-game-chainsstep/EvmevanJP_Game_Inactivity"));
		GameHost.Tap("NextButton");
		WaitForView("BEADS_VIEW");
		Assert.True(Logged("FlowManager: GO_TO_NEXT_VIEW from CHAIN_VIEW to BEADS_VIEW"));
		Assert.True(Logged("[FLURRY] flurryStartTimedEvent InGameTimer_Bracelet_BeadType"));
	}

	// The first chain's jewelry missing: no chain is put on, and Home still leaves the chain view
	[Fact]
	public void ChainView_WithoutItsFirstChain_StillClosesToTheMainMenu()
	{
		StartToMainMenu();
		WithoutAsset("Prefabs/GameScene/Chains/Bracelet/Cord", () => { TapCard("BraceletCard"); WaitForView("CHAIN_VIEW"); });
		Assert.Empty(Necklaces.Necklaces);
		GameHost.Tap("HomeButton");
		GameHost.Tap("HomeConfirmButton");
		WaitForView("MAIN_MENU");
	}

	[Fact]
	public void BeadsTray_ShowsTheSavedCustomBeadsFirst_WithTheirImageShapeAndIcon()
	{
		StartToMainMenu();
		SaveCustomBead("Heart", "Flower");
		TapCard("BraceletCard");
		WaitForView("CHAIN_VIEW");
		GameHost.Tap("NextButton");
		WaitForView("BEADS_VIEW");

		List<ScrollDataItem> items = Tray.ScrollItemController.ScrollData.m_ComponentList;
		CustomBead custom = items[0].m_ToBeDisplayed.GetComponent<CustomBead>();
		Assert.Equal("CustomBead_" + BeadCreationItemManager.Instance.CreationItems[0].ItemName, items[0].m_ItemId);
		Assert.Equal(items[0].m_ItemId, PersistantObjetManager.Instance.BeadIds[0]);
		Assert.Equal(64, custom.m_CustomTextureRenderer.material.mainTexture.width);
		Assert.Equal("Heart", custom.Overlay.name);
		Assert.Equal("Flower", custom.m_IconOutline.m_SpriteName);
		Assert.Equal(new[] { "CreateBeadsButton", "RedBead", "BlueBead" }, items.Skip(1).Take(3).Select(item => item.m_ItemId));
	}

	[Fact]
	public void TappingABead_SlidesACopyOntoTheNecklace_ShowsNext_AndPraisesEveryFewBeads()
	{
		StartBeads();
		Assert.False(Next.activeSelf);

		GameHost.Tap("RedBead");
		Bead bead = Necklaces.Necklaces[0].Beads.First.Value;
		Assert.Equal("RedBead(Clone)", bead.name);
		Assert.NotNull(GameHost.Find("RedBead"));
		Assert.True(bead.CurrentRatioOnNecklace > bead.GoalRatioOnNecklace);
		GameHost.Wait(2f);
		Assert.Equal(bead.GoalRatioOnNecklace, bead.CurrentRatioOnNecklace);
		Assert.True(Logged("[SFX] EVMEVANJP_SFX_Bead_Sliding") && Logged("[SFX] EVMEVANJP_SFX_Bead_SlideEnd"));
		Assert.True(Next.activeSelf && Next.GetComponent<PulseObject>().IsPulsing);

		for (int i = 0; i < 4; ++i)
		{
			GameHost.Tap("BlueBead");
		}
		GameHost.Wait(2f);
		Assert.Equal(5, BeadCount);
		Assert.True(Logged("[VO] In-game/EvmevanJP_Feedback_EveryXItems"));
		// Centred: the beads' goals are symmetric around the middle of the chain
		LinkedList<Bead> beads = Necklaces.Necklaces[0].Beads;
		Assert.Equal(1f, beads.First.Value.GoalRatioOnNecklace + beads.Last.Value.GoalRatioOnNecklace, 3);
	}

	[Fact]
	public void DraggingABead_ShrinksIt_OpensASpace_InsertsItThere_AndDraggingOffRemovesIt()
	{
		StartBeads();
		GameHost.Tap("RedBead");
		GameHost.Tap("RedBead");
		GameHost.Wait(2f);
		Vector3 middle = (GameHost.ScreenPosition(Necklaces.Necklaces[0].Beads.First.Value.gameObject) + GameHost.ScreenPosition(Necklaces.Necklaces[0].Beads.Last.Value.gameObject)) / 2f;

		Hold("BlueBead", middle);
		Bead dragged = Necklaces.CurrentBead;
		Assert.Equal("BlueBead", dragged.name);
		Assert.NotNull(Tray.ScrollItemController.ScrollData.m_ComponentList[1].m_ToBeDisplayed.GetComponent<Bead>());
		Assert.Equal(Bead.SCALE_SIZE_FACTOR_WHEN_DRAGGED, dragged.transform.localScale.x, 3);
		Assert.Equal(0.5f, dragged.GetComponentInChildren<BudgeSprite>().renderer.material.color.a);
		Assert.True(Logged("[SFX] EVMEVANJP_SFX_Bead_Shift"));
		Assert.Equal(3, Necklaces.Necklaces[0].Beads.Count);
		Release(middle);
		GameHost.Wait(2f);
		Assert.Equal(new[] { "RedBead(Clone)", "BlueBead", "RedBead(Clone)" }, Necklaces.Necklaces[0].Beads.Select(bead => bead.name));

		foreach (Bead bead in Necklaces.Necklaces[0].Beads.ToList())
		{
			DragOff(bead);
		}
		Assert.Equal(0, BeadCount);
		Assert.True(Logged("[SFX] EVMEVANJP_Jewelry_SFX_BeadRemoved"));
		Assert.False(Next.activeSelf);
	}

	[Fact]
	public void AFullNecklace_HidesTheTray_AndAsksForTheCheckMark_UntilABeadIsRemoved()
	{
		StartBeads();
		for (int i = 0; i < 40 && Tray.State == TrayController.eTrayState.SHOWN; ++i)
		{
			GameHost.Tap("RedBead");
		}
		// Full: no room left for the tray's biggest bead (at gameplay scale) at the chain's end
		Necklace necklace = Necklaces.Necklaces[0];
		Bead last = necklace.Beads.Last.Value;
		float room = (necklace.m_Chain.m_MaxRatio - last.GoalRatioOnNecklace) * necklace.m_Chain.m_Bezier.Length - last.Width() / 2f;
		Assert.InRange(room, 0f, 80f * Bead.SCALE_SIZE_FACTOR_WHEN_DRAGGED);
		Assert.True(Logged("[VO] In-game-beadingstep/EvmevanJP_Beading_Bracelet_Next"));
		GameHost.Wait(9f);
		Assert.True(Logged("[VO] In-game-beadingstep/EvmevanJP_Beading_Full"));

		DragOff(Necklaces.Necklaces[0].Beads.First.Value);
		Assert.Equal(TrayController.eTrayState.SHOWN, Tray.State);
	}

	[Fact]
	public void LockedBeads_ShowTheirLock_AndOpenTheStoreInsteadOfStringing()
	{
		StartBeads();
		Assert.NotNull(GameHost.Find("DiamondBead").transform.Find("LockIcon(Clone)"));
		Assert.Null(GameHost.Find("RedBead").transform.Find("LockIcon(Clone)"));

		GameHost.Tap("DiamondBead");
		WaitForView("STORE");
		Assert.Equal(0, BeadCount);
		GameHost.Tap("StoreCloseButton");
		WaitForView("BEADS_VIEW");

		GameHost.Drag("MoonBead", "SafeZone");
		WaitForView("STORE");
		Assert.Equal(0, BeadCount);
	}

	[Fact]
	public void TheTrash_DeletesADroppedCustomBead_OnConfirm_AndTheBeadsOnTheNecklaceKeepItsImage()
	{
		StartToMainMenu();
		SaveCustomBead("Heart");
		System.Threading.Thread.Sleep(1100);
		SaveCustomBead("Circle");
		TapCard("BraceletCard");
		WaitForView("CHAIN_VIEW");
		GameHost.Tap("NextButton");
		WaitForView("BEADS_VIEW");
		string deleted = Tray.ScrollItemController.ScrollData.m_ComponentList[1].m_ItemId;
		GameHost.Tap("Heart");
		GameHost.Wait(2f);
		CustomBead onNecklace = (CustomBead)Necklaces.Necklaces[0].Beads.First.Value;

		Hold("Heart", At("TrashShown"));
		Assert.NotEqual(TrayController.eTrayState.SHOWN, Tray.State);
		GameHost.Wait(0.5f);
		Assert.Equal(At("TrashShown"), At("Trash"));
		Release(At("Trash"));
		Assert.True(Logged("[VO] In-game-beadingstep/EvmevanJP_Beading_DeleteConfirm1"));
		GameHost.Wait(1f);
		GameHost.Tap("TrashConfirmButton");
		GameHost.Wait(1f);

		Assert.Single(BeadCreationItemManager.Instance.CreationItems);
		Assert.True(File.Exists(BeadFile("Thumbnail_0.png")) && File.Exists(BeadFile("Data_0.bin")));
		Assert.False(File.Exists(BeadFile("Thumbnail_1.png")) || File.Exists(BeadFile("Data_1.bin")));
		Assert.Equal("Circle", BeadCreationItemManager.Instance.CreationItems[0].Shape);
		Assert.Equal(-1, onNecklace.CreationItemIndex);
		Assert.NotNull(onNecklace.m_CustomTextureRenderer.material.mainTexture);
		Assert.DoesNotContain(deleted, Tray.ScrollItemController.ScrollData.m_ComponentList.Select(item => item.m_ItemId));
		Assert.Equal(At("TrashHidden"), At("Trash"));
	}

	[Fact]
	public void TheTrash_KeepsTheBead_OnCancel()
	{
		StartToMainMenu();
		SaveCustomBead();
		TapCard("BraceletCard");
		WaitForView("CHAIN_VIEW");
		GameHost.Tap("NextButton");
		WaitForView("BEADS_VIEW");

		GameHost.Drag("Star", "TrashShown");
		GameHost.Wait(1f);
		GameHost.Tap("TrashCancelButton");
		GameHost.Wait(1f);

		Assert.Single(BeadCreationItemManager.Instance.CreationItems);
		Assert.True(File.Exists(BeadFile("Thumbnail_0.png")));
		Assert.Equal("CustomBead_" + BeadCreationItemManager.Instance.CreationItems[0].ItemName, Tray.ScrollItemController.ScrollData.m_ComponentList[0].m_ItemId);
		Assert.Equal(At("TrashHidden"), At("Trash"));
	}

	[Fact]
	public void TheBeadMakerButton_OpensTheBeadMaker_OrTheTrayFullMessage_With25CustomBeads()
	{
		StartBeads();
		GameHost.Tap("BeadMakerButton");
		WaitForView("BEAD_MAKER");
		Assert.False(PersistantObjetManager.Instance.UI.gameObject.activeInHierarchy);

		GameHost.Tap("BeadMakerBackButton");
		WaitForView("BEADS_VIEW");
		for (int i = 0; i < 25; ++i)
		{
			SaveCustomBead();
		}
		GameHost.Tap("BeadMakerButton");
		WaitForView("MESSAGE_BOX_POPUP");
	}

	[Fact]
	public void TheTraysCreateBeadsItem_OpensTheBeadMaker()
	{
		StartBeads();
		GameHost.Tap("CreateBeadsButton");
		WaitForView("BEAD_MAKER");
		Assert.True(Logged("InGameResult_BeadCreator"));
	}

	[Theory]
	[InlineData("Bracelet", "RENDER_VIEW")]
	[InlineData("Necklace", "CUSTOMIZATION_VIEW")]
	public void Next_GoesOnToTheActivitysNextStep_AndSendsTheBeadsUsed(string activity, string next)
	{
		StartBeads(activity);
		GameHost.Tap("RedBead");
		GameHost.Tap("BlueBead");
		GameHost.Tap("NextButton");
		for (int i = 0; i < 300 && !Logged("View opened: " + next); ++i)
		{
			GameHost.Step();
		}
		Assert.True(Logged("View opened: " + next));
		string name = activity == "Earrings" ? "Earring" : activity;
		Assert.True(Logged("[FLURRY] flurryLogEvent InGameResult_" + name + "_BeadsUsed {Value, 2}"));
		Assert.True(Logged("[FLURRY] flurryLogEvent InGameResult_" + name + "_BeadType {Value, RedBead}"));
	}
}
