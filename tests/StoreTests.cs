// Locked content and the store over the billing stand-in (unpaid unless a test marks a purchase).
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StoreTests : GameTest
{
	private GameObject LockOf(string card)
	{
		Transform icon = GameHost.Find(card).transform.Find("LockIcon(Clone)");
		return icon != null && icon.gameObject.activeInHierarchy ? icon.gameObject : null;
	}

	private float AlphaOf(string card)
	{
		return GameHost.Find(card).GetComponent<Renderer>().material.color.a;
	}

	[Fact]
	public void Cards_PaidPackUnbought_HalfTransparentWithLock_FreeOpaqueWithout()
	{
		StartToMainMenu();
		foreach (string card in new[] { "NecklaceCard", "HeadbandCard", "EarringsCard" })
		{
			Assert.NotNull(LockOf(card));
			Assert.Equal(0.3f, AlphaOf(card), 3);
		}
		Assert.Null(LockOf("BraceletCard"));
		Assert.Equal(1f, AlphaOf("BraceletCard"), 3);
	}

	[Theory]
	[InlineData("FreePack", new string[0], true)]
	[InlineData("NecklacePack", new string[0], false)]
	[InlineData("NecklacePack", new[] { "NecklacePack" }, true)]
	[InlineData("NecklacePack", new[] { "UnlockEverything" }, true)]
	[InlineData("HeadbandPack", new[] { "NecklacePack", "EarringsPack", "HeadbandPack" }, true)]
	public void PackOpen_FreeBoughtBundleOrAllPaid(string pack, string[] bought, bool open)
	{
		StartToMainMenu();
		foreach (string product in bought)
		{
			InAppStore.Instance.TestMarkPurchased(product);
		}
		Assert.Equal(open, LockableItem.IsPackUnlocked(pack));
	}

	private static GameObject TrayItem(string id)
	{
		return GameHost.Find("ItemContainer_" + id).GetComponent<ItemContainer>().Item;
	}

	[Fact]
	public void TrayItems_LockedHalfTransparent_RewardsGiftBoxInActivityColoursUntilEarned_ThenStar()
	{
		StartToMainMenu();
		RewardItemManager.Instance.UnlockNextReward("Bracelet");
		TapCard("BraceletCard");
		WaitForView("CHAIN_VIEW", 8f);
		GameHost.Tap("NextButton");
		WaitForView("BEADS_VIEW");
		Assert.Equal(0.3f, TrayItem("DiamondBead").transform.Find("Sprite").renderer.material.color.a, 3);
		Assert.Equal(1f, TrayItem("RedBead").transform.Find("Sprite").renderer.material.color.a, 3);

		GameObject gift = TrayItem("Reward_Necklace_1");
		Assert.Equal("ClosedGiftBox(Clone)", gift.name);
		Assert.Equal(GameConstants.ACTIVITY_COLOURS[GameConstants.eActivityType.NECKLACE].m_ColourBase, gift.transform.Find("Box").renderer.material.color);
		Assert.Equal("Reward_Bracelet_1", TrayItem("Reward_Bracelet_1").name);
		Assert.True(TrayItem("Reward_Bracelet_1").transform.Find("StarIcon(Clone)").gameObject.activeSelf);

		// Earned while its gift box shows, then a purchase: the box stays, with the star on it
		RewardItemManager.Instance.UnlockNextReward("Necklace");
		InAppStore.Instance.TestMarkPurchased("NecklacePack");
		GameHost.Step();
		Assert.True(gift != null && gift.transform.Find("StarIcon(Clone)").gameObject.activeInHierarchy);
	}

	[Fact]
	public void Store_FromLockedTrayItem_HidesGameScene_BuyStaysUnpaid_CloseShowsItAgain()
	{
		StartToMainMenu();
		TapCard("BraceletCard");
		WaitForView("CHAIN_VIEW", 8f);
		GameHost.Tap("ItemContainer_PearlChain");
		WaitForView("STORE");
		Assert.True(Logged("Store: NecklacePack"));
		Assert.Null(GameHost.Find("NecklaceController"));
		GameHost.Tap("StoreBuyButton");
		Assert.True(Logged("InAppStore: purchase of NecklacePack failed (unpaid)"));
		GameHost.Tap("StoreCloseButton");
		WaitForView("CHAIN_VIEW");
		Assert.NotNull(GameHost.Find("NecklaceController"));
		Assert.True(TrayItem("PearlChain").transform.Find("LockIcon(Clone)").gameObject.activeSelf);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void PurchaseOrRestore_UnlocksCardsAtOnce_UserTypePaid(bool restore)
	{
		StartToMainMenu();
		if (restore)
		{
			InAppStore.Instance.TestRestorePurchases(new List<string>() { "NecklacePack" });
		}
		else
		{
			InAppStore.Instance.TestMarkPurchased("NecklacePack");
		}
		Assert.Null(LockOf("NecklaceCard"));
		Assert.Equal(1f, AlphaOf("NecklaceCard"), 3);
		Assert.NotNull(LockOf("HeadbandCard"));

		GameHost.Tap("SettingsButton");
		WaitForView("SETTINGS");
		GameHost.Tap("SettingsBackButton");
		WaitForView("MAIN_MENU");
		Assert.True(Logged("MainMenuSession_User_Type {Value, Paid}"));
	}
}
