// Making custom beads, the challenge and its rewards.
using System.Linq;
using UnityEngine;
using Xunit;

public class BeadMakerTests : JewelryTest
{
	private static BeadMakerView BeadMaker { get { return (BeadMakerView)FlowManager.Instance.CurrentView; } }
	private static GameObject ChallengeTab { get { return ((BeadsView)FlowManager.Instance.CurrentView).transform.Find("ChallengeTab").gameObject; } }

	private void OpenBeadMaker(string button = "BeadMakerButton")
	{
		GameHost.Tap(button);
		WaitForView("BEAD_MAKER");
	}

	[Fact]
	public void TheBeadMaker_SavesTheBeadOfThePickedShapeAndIcon_AndTheBeadsViewShowsItFirst()
	{
		StartToMainMenu();
		RewardItemManager.Instance.UnlockAllRewards();
		TapCard("BraceletCard");
		WaitForView("CHAIN_VIEW");
		GameHost.Tap("NextButton");
		WaitForView("BEADS_VIEW");
		OpenBeadMaker();
		Assert.False(PersistantObjetManager.Instance.UI.gameObject.activeInHierarchy);
		Assert.False(BeadMaker.m_ChallengeIcon.gameObject.activeSelf);
		GameHost.Tap("BeadMakerBackButton");
		WaitForView("BEADS_VIEW");
		Assert.Empty(BeadCreationItemManager.Instance.CreationItems);

		OpenBeadMaker();
		GameHost.Tap("Heart");
		GameHost.Wait(1f);
		Assert.Equal("Heart", BeadMaker.m_ShapeTray.ScrollItemController.SelectedDataItem.m_ItemId);
		Assert.Equal("Heart(Clone)", BeadMaker.m_PreviewBead.GetComponentInChildren<BeadShape>().name);
		GameHost.Tap("IconStar");
		Assert.Equal("Star", BeadMaker.m_PreviewIcon.m_SpriteName);
		GameHost.Tap("ConfirmBeadButton");
		WaitForView("BEADS_VIEW");

		Assert.True(System.IO.File.Exists(BeadFile("Thumbnail_0.png")) && System.IO.File.Exists(BeadFile("Data_0.bin")));
		CreationItemData bead = BeadCreationItemManager.Instance.CreationItems.Single();
		Assert.Equal("Heart", bead.Shape);
		Assert.Equal("Star", bead.IconName);
		Assert.Equal("CustomBead_" + bead.ItemName, Tray.ScrollItemController.ScrollData.m_ComponentList[0].m_ItemId);
		Assert.True(Logged("[SFX] EVMEVANJP_SFX_Bead_Appears"));
		Assert.True(PersistantObjetManager.Instance.UI.gameObject.activeInHierarchy);
	}

	[Fact]
	public void ALockedShape_ShowsTheStoreArrow_AndIsNotPicked_ConfirmOpensTheStoreSavingNothing()
	{
		StartBeads();
		OpenBeadMaker();
		ScrollTo("DiamondShape", "ShapeScroll");
		GameHost.Drag("ShapeScroll", new Vector3(-400f, 212f, 0f));
		GameHost.Wait(2f);
		Assert.Equal("DiamondShape", BeadMaker.m_ShapeTray.ScrollItemController.SelectedDataItem.m_ItemId);
		Assert.Equal("Circle(Clone)", BeadMaker.m_PreviewBead.GetComponentInChildren<BeadShape>().name);
		Assert.True(BeadMaker.m_ShapeTray.StorePopupArrow.activeSelf);

		GameHost.Tap("ConfirmBeadButton");
		WaitForView("STORE");
		Assert.True(Logged("Store: NecklacePack"));
		Assert.Empty(BeadCreationItemManager.Instance.CreationItems);
	}

	[Fact]
	public void TheChallenge_ShowsItsReward_AndMakingABeadUnlocksIt_AfterThePayoff()
	{
		StartBeads();
		Assert.True(ChallengeTab.activeSelf);
		OpenBeadMaker("ChallengeTab");
		GameHost.Wait(3f);
		Assert.True(Logged("[VO] In-game-beadingstep/EvmevanJP_Beading_ChallengeReminder"));
		Assert.NotNull(GameHost.Find("Reward_Bracelet_1(Clone)"));
		GameHost.Tap("ChallengeIcon");
		GameHost.Wait(1f);
		Assert.True(Logged("[SFX] EVMEVANJP_SFX_Popup_Hide"));

		GameHost.Tap("ConfirmBeadButton");
		GameHost.Wait(1f);
		Assert.True(Logged("[SFX] EVMEVANJP_JINGLE_PartyAmbience_PayOff"));
		Assert.Contains(BeadMaker.m_ChallengeIcon.GetComponentsInChildren<Renderer>(), renderer => renderer.name == "PayoffBackground");
		Assert.Equal(0, RewardItemManager.Instance.GetRewardsUnlockedCount("Bracelet"));
		WaitForView("BEADS_VIEW");

		Assert.Equal(1, RewardItemManager.Instance.GetRewardsUnlockedCount("Bracelet"));
		Assert.True(PersistantObjetManager.Instance.HasCompletedChallenge);
		Assert.False(ChallengeTab.activeSelf);
		Assert.Equal("Reward_Bracelet_2", GenericFunctions.GetCurrentChallenge());
	}

	[Fact]
	public void ANewReward_IsSnappedToAndPulsesInTheTrayNextTime_WithItsStar_AndItsBoxOpensOnTheMainMenu()
	{
		StartToMainMenu();
		RewardItemManager.Instance.UnlockNextReward("Bracelet");
		TapCard("BraceletCard");
		WaitForView("CHAIN_VIEW");
		GameHost.Tap("HomeButton");
		GameHost.Wait(1f);
		GameHost.Tap("HomeConfirmButton");
		WaitForView("MAIN_MENU");
		Assert.True(Logged("[SFX] EVMEVANJP_SFX_PressentBox_Being_Open"));

		StartBeads();
		ScrollDataItem selected = Tray.ScrollItemController.SelectedDataItem;
		Assert.Equal("Reward_Bracelet_1", selected.m_ItemId);
		Assert.True(selected.m_ToBeDisplayed.GetComponent<PulseObject>().IsPulsing);
		Assert.NotNull(selected.m_ToBeDisplayed.transform.Find("StarIcon(Clone)"));
		Assert.NotNull(selected.m_ToBeDisplayed.GetComponent<StaticBead>());
		Assert.Empty(RewardItemManager.Instance.NewTrayRewardedItems);
	}

	[Fact]
	public void TheLastReward_PlaysTheMainMenusConfettiPayoff_AfterThePhoto()
	{
		StartToMainMenu();
		foreach (string key in new[] { "Necklace", "Headband", "Earrings", "Bracelet" })
		{
			for (int i = key == "Bracelet" ? 1 : 0; i < 3; ++i)
			{
				RewardItemManager.Instance.UnlockNextReward(key);
			}
		}
		TapCard("BraceletCard");
		WaitForView("CHAIN_VIEW");
		GameHost.Tap("NextButton");
		WaitForView("BEADS_VIEW");
		OpenBeadMaker("ChallengeTab");
		GameHost.Wait(1f);
		GameHost.Tap("ChallengeIcon");
		GameHost.Wait(1f);
		GameHost.Tap("ConfirmBeadButton");
		WaitForView("BEADS_VIEW", 8f);
		Assert.True(RewardItemManager.Instance.AllItemsRewarded);

		ScrollTo("RedBead", "TrayScroll");
		GameHost.Tap("RedBead");
		GameHost.Tap("NextButton");
		WaitForView("PHOTO_MODE", 12f);
		GameHost.Tap("TakePictureButton");
		WaitForView("JEWELRY_BOX");
		GameHost.Tap("TrayButton");
		GameHost.Wait(0.4f);
		GameHost.Tap("NextButton");
		WaitForView("MAIN_MENU");
		// The photo's confetti is over when the menu has slid to the new rewards' pane and opens their boxes: then it starts again
		GameHost.Wait(5f);
		Assert.False(GameObject.Find("ConfettiMaker(Clone)").GetComponent<ConfettiMaker>().m_IsActive);
		for (int i = 0; i < 300 && !Logged("[SFX] EVMEVANJP_SFX_PressentBox_Being_Open"); ++i)
		{
			GameHost.Step();
		}
		GameHost.Step();
		Assert.True(GameObject.Find("ConfettiMaker(Clone)").GetComponent<ConfettiMaker>().m_IsActive);
	}

	[Theory]
	[InlineData(0, "Reward_Bracelet_1")]
	[InlineData(3, null)]
	public void TheCurrentChallenge_IsTheActivitysNextReward_UntilAllAreUnlocked(int unlocked, string challenge)
	{
		StartChains();
		for (int i = 0; i < unlocked; ++i)
		{
			RewardItemManager.Instance.UnlockNextReward("Bracelet");
		}
		Assert.Equal(challenge, GenericFunctions.GetCurrentChallenge());
		GameHost.Tap("NextButton");
		WaitForView("BEADS_VIEW");
		Assert.Equal(challenge != null, ChallengeTab.activeSelf);
	}
}
