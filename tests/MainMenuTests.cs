// Launch, main menu, settings, ads and analytics, rewards on the cards, home and next buttons, played in the host.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MainMenuTests : GameTest
{
	// Leaves the main menu for settings and comes back: a new main menu opens
	private void ReopenMainMenu()
	{
		GameHost.Tap("SettingsButton");
		WaitForView("SETTINGS");
		GameHost.Tap("SettingsBackButton");
		WaitForView("MAIN_MENU");
	}

	// A bracelet saved as the render view saves it
	private static void SaveJewelry()
	{
		Texture2D picture = new Texture2D(8, 8);
		JewelryCreationItemManager.Instance.AddToGallery(picture, new Dictionary<string, object>() { { CreationItemData.TYPE_PARAM, GameConstants.eActivityType.BRACELET }, { CreationItemData.FULL_RESOLUTION_PARAM + 0, picture } });
	}

	private int Count(string text)
	{
		return m_Log.Count(line => line.Contains(text));
	}

	[Theory]
	[InlineData(true, "Skipped")]
	[InlineData(false, "Not Skipped")]
	public void Launch_MovieThenMainMenu_AsksLaunchAdAndSendsSession(bool skip, string completed)
	{
		GameHost.Start(m_DataPath);
		WaitForView("INTRO_VIDEO");
		GameHost.Wait(skip ? 0.5f : 3.5f);
		if (skip)
		{
			Input.SetPointer(new Vector3(384f, 512f, 0f), true);
			GameHost.Step();
			Input.SetPointer(new Vector3(384f, 512f, 0f), false);
		}
		WaitForView("MAIN_MENU", 1f);
		Assert.True(Logged("Movie: " + (skip ? "skipped" : "ended")));
		Assert.True(Logged("MainMenuIntro_Completed {Value, " + completed + "}"));
		Assert.True(Logged("Chartboost: interstitial at CJP_Launch"));
		Assert.True(Logged("flurryStartTimedEvent MainMenuSession"));
		Assert.True(Logged("MainMenuSession_User_Type {Value, Free}"));
	}

	[Fact]
	public void MainMenu_ShowsActivityAndAlbumPanes_JewelryBoxCardOnlyWithSavedJewelry()
	{
		StartToMainMenu();
		foreach (string card in new[] { "NecklaceCard", "HeadbandCard", "EarringsCard", "BraceletCard", "PhotoAlbumCard" })
		{
			Assert.NotNull(GameHost.Find(card));
		}
		Assert.Null(GameHost.Find("JewelryBoxCard"));
		Assert.True(Logged("MoreApps: show button at MainMenu"));

		SaveJewelry();
		ReopenMainMenu();
		Assert.NotNull(GameHost.Find("JewelryBoxCard"));
		Assert.True(Logged("MoreApps: hide button"));
	}

	[Fact]
	public void MainMenu_IntroVOOnce_InactivityVOsEvery15SecondsInTurn()
	{
		StartToMainMenu();
		ReopenMainMenu();
		Assert.Equal(1, Count("[VO] Mainmenu/EvmevanJP_MainMenu_Inactivity1"));
		GameHost.Wait(14f);
		Assert.False(Logged("MainMenu_Inactivity2"));
		GameHost.Wait(1.1f);
		Assert.True(Logged("[VO] Mainmenu/EvmevanJP_MainMenu_Inactivity2"));
		GameHost.Wait(15.1f);
		Assert.True(Logged("[VO] Mainmenu/EvmevanJP_MainMenu_Beads_left"));
		GameHost.Wait(15.1f);
		Assert.Equal(2, Count("[VO] Mainmenu/EvmevanJP_MainMenu_Inactivity2"));
	}

	[Fact]
	public void BraceletCard_PlaysVO_WaitsForIt_OpensChainView()
	{
		StartToMainMenu();
		TapCard("BraceletCard");
		Assert.Equal(GameConstants.eActivityType.BRACELET, PersistantObjetManager.Instance.ActivityType);
		Assert.True(Logged("flurryLogEvent InGameResult_Bracelet"));
		GameHost.Wait(1f);
		Assert.Equal("MAIN_MENU", CurrentKey);
		WaitForView("CHAIN_VIEW");
		Assert.True(Logged("[VO] Mainmenu/EvmevanJP_MainMenu_Bracelet"));
	}

	[Fact]
	public void PaidCard_Unpaid_OpensStoreForItsPack_NothingElseChanges()
	{
		StartToMainMenu();
		PersistantObjetManager.Instance.ActivityType = GameConstants.eActivityType.BRACELET;
		TapCard("HeadbandCard");
		WaitForView("STORE");
		Assert.True(Logged("Store: HeadbandPack"));
		// The menu under the store takes no touch
		GameHost.Tap("SettingsButton");
		GameHost.Wait(3f);
		Assert.False(Logged("GO_TO_SETTINGS"));
		Assert.False(Logged("[VO] Mainmenu/EvmevanJP_MainMenu_Headband"));
		Assert.Equal(GameConstants.eActivityType.BRACELET, PersistantObjetManager.Instance.ActivityType);
	}

	[Fact]
	public void PaidCard_Bought_OpensItsActivity()
	{
		StartToMainMenu();
		InAppStore.Instance.TestMarkPurchased("NecklacePack");
		TapCard("NecklaceCard");
		WaitForView("CHAIN_VIEW");
		Assert.True(Logged("[VO] Mainmenu/EvmevanJP_MainMenu_Necklace"));
		Assert.Equal(GameConstants.eActivityType.NECKLACE, PersistantObjetManager.Instance.ActivityType);
	}

	[Fact]
	public void AlbumPane_OpensAlbum_BackWithoutInterstitial()
	{
		StartToMainMenu();
		TapCard("PhotoAlbumCard");
		WaitForView("MESSAGE_BOX_POPUP", 8f);
		Assert.True(Logged("View opened: KID_GALLERY"));
		Assert.True(Logged("[VO] Mainmenu/EvmevanJP_MainMenu_PhotoAlbum"));
		GameHost.Tap("MessageOkButton");
		GameHost.Tap("BackButton");
		WaitForView("MAIN_MENU");
		Assert.False(Logged("Chartboost: interstitial at CJP_MainMenu"));
	}

	[Fact]
	public void JewelryBoxCard_OpensPhotoMode()
	{
		StartToMainMenu();
		SaveJewelry();
		ReopenMainMenu();
		TapCard("JewelryBoxCard");
		WaitForView("PHOTO_MODE");
		Assert.True(Logged("[VO] Mainmenu/EvmevanJP_MainMenu_JewelryBox"));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void PrivacyButton_ShowsPolicyOnline_NoWifiBoxOffline(bool reachable)
	{
		LandanoInternetReachability.Reachable = reachable;
		try
		{
			StartToMainMenu();
			GameHost.Tap("PrivacyButton");
			GameHost.Step(2);
			Assert.True(Logged("flurryLogEvent MainMenu_PrivacyPolicy"));
			Assert.Equal(reachable, Logged("WebView: show http://www.privacy-policy.example/"));
			Assert.Equal(reachable ? "MAIN_MENU" : "MESSAGE_BOX_POPUP", CurrentKey);
		}
		finally
		{
			LandanoInternetReachability.Reachable = true;
		}
	}

	[Fact]
	public void Settings_OpensAndReturns_WithoutInterstitial()
	{
		StartToMainMenu();
		ReopenMainMenu();
		Assert.True(Logged("flurryLogEvent ParentsCornersettings_Tapped"));
		Assert.True(Logged("flurryEndTimedEvent MainMenuSession"));
		Assert.False(Logged("Chartboost: interstitial at CJP_MainMenu"));
	}

	[Fact]
	public void Rewards_ClosedBoxesUntilUnlocked_NewRewardOpensItsBoxWithBeadScaledToIt()
	{
		StartToMainMenu();
		Assert.True(GameHost.Find("NecklaceGift1").activeInHierarchy);
		Assert.Null(GameHost.Find("Reward_Necklace_1(Clone)"));

		RewardItemManager.Instance.UnlockNextReward("Necklace");
		ReopenMainMenu();
		Assert.True(Logged("[SFX] EVMEVANJP_SFX_PressentBox_Being_Open"));
		GameObject bead = GameHost.Find("Reward_Necklace_1(Clone)");
		Assert.Equal(100f / 60f, bead.transform.localScale.x, 3);
		Assert.True(GameHost.Find("NecklaceGift2").activeInHierarchy);
		Assert.Empty(RewardItemManager.Instance.NewMainMenuRewardedItems);

		// Seen once: the next time the box is gone and the bead is shown as it is
		ReopenMainMenu();
		Assert.Null(GameHost.Find("NecklaceGift1"));
		Assert.NotNull(GameHost.Find("Reward_Necklace_1(Clone)"));
	}

	private void StartBracelet()
	{
		StartToMainMenu();
		TapCard("BraceletCard");
		WaitForView("CHAIN_VIEW", 8f);
	}

	private Vector3 At(string name)
	{
		return GameHost.ScreenPosition(GameHost.Find(name));
	}

	[Fact]
	public void HomeButton_SlidesOutOkAndCancel_CancelSlidesBack_OkLeavesForMainMenuOnTheActivitysPane()
	{
		StartBracelet();
		Vector3 home = At("HomeButton");
		GameHost.Tap("HomeButton");
		GameHost.Wait(1.1f);
		Assert.Equal(home.x + 110f, At("HomeConfirmButton").x, 1);
		Assert.Equal(home.y - 110f, At("HomeCancelButton").y, 1);
		GameHost.Tap("HomeCancelButton");
		GameHost.Wait(1.1f);
		Assert.Equal(home.x, At("HomeConfirmButton").x, 1);
		Assert.True(Logged("flurryLogEvent InGameHome_Button {Value, Cancel}"));
		Assert.Equal("CHAIN_VIEW", CurrentKey);

		GameHost.Tap("HomeButton");
		GameHost.Wait(1.1f);
		GameHost.Tap("HomeConfirmButton");
		WaitForView("MAIN_MENU");
		Assert.True(Logged("flurryLogEvent InGameHome_Button {Value, Success}"));
		Assert.Null(PersistantObjetManager.Instance.NecklaceController);
		Assert.Null(GameHost.Find("NecklaceController"));
		Assert.True(Logged("Chartboost: interstitial at CJP_MainMenu"));
		Assert.Equal(384f, At("BraceletCard").x, 1);
	}

	[Fact]
	public void EscapeKey_TapsHome_ThenCancelWhenOpen()
	{
		StartBracelet();
		HomeButton home = GameHost.Find("HomeButton").GetComponent<HomeButton>();
		GameHost.PressEscape();
		GameHost.Wait(1.1f);
		Assert.False(home.m_IsEnabled);
		Assert.True(home.m_OkButton.m_IsEnabled);
		GameHost.PressEscape();
		GameHost.Wait(1.1f);
		Assert.True(home.m_IsEnabled);
		Assert.False(home.m_OkButton.m_IsEnabled);
		Assert.True(Logged("flurryLogEvent InGameHome_Button {Value, Cancel}"));
	}

	[Fact]
	public void NextButton_PulsesOnceAChainIsChosen_StopsOnUseAndOnInactivity()
	{
		StartBracelet();
		PulseObject pulse = GameHost.Find("NextButton").GetComponent<PulseObject>();
		Assert.False(pulse.IsPulsing);
		GameHost.Tap("ItemContainer_BlueNylon");
		GameHost.Wait(0.5f);
		Assert.True(pulse.IsPulsing);
		GameHost.Tap("NextButton");
		GameHost.Step(2);
		Assert.False(pulse.IsPulsing);
		WaitForView("BEADS_VIEW");

		GameHost.Tap("RedBead");
		GameHost.Wait(1f);
		Assert.True(pulse.IsPulsing);
		GameHost.Wait(12f);
		Assert.False(pulse.IsPulsing);
	}
}
