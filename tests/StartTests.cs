// The game starts from its start object in the host, and every view of the flow table opens and closes.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void Start_IntroMovieEnds_MainMenuOpensFromIntroVideo()
	{
		GameHost.Start(m_DataPath, Path.Combine(m_DataPath, "PhotoLibrary"));
		WaitForView("INTRO_VIDEO", 1f);
		Assert.True(Logged("Movie: playing Intro"));
		Assert.True(Logged("[FLURRY] flurryOnStartSession"));
		WaitForView("MAIN_MENU", 4f);
		Assert.True(Logged("FlowManager: GO_TO_MAIN_MENU from INTRO_VIDEO to MAIN_MENU"));
		Assert.NotNull(GameHost.Find("NecklaceCard"));
	}

	private const string BRACELET = "scroll BraceletCard;tap BraceletCard;=CHAIN_VIEW;";
	private const string BEADS = BRACELET + "tap NextButton;=BEADS_VIEW;";
	private const string HOME = "tap HomeButton;wait 1.1;tap HomeConfirmButton;=MAIN_MENU";
	private const string ALBUM = "scroll PhotoAlbumCard;tap PhotoAlbumCard;=MESSAGE_BOX_POPUP;tap MessageOkButton;=KID_GALLERY;";
	private const string PHOTO = "scroll PhotoAlbumCard;tap PhotoAlbumCard;=KID_GALLERY;tap GalleryItem0;=KID_GALLERY_PHOTO_VIEW;";

	// Steps are host commands; "=KEY" waits for that view to be open, "scroll NAME" swipes the main menu to that card. Setup: "buy" the necklace pack, save a "photo" or a "jewelry".
	[Theory]
	[InlineData("SETTINGS", "", "tap SettingsButton;=SETTINGS;tap SettingsBackButton;=MAIN_MENU")]
	[InlineData("STORE", "", "scroll NecklaceCard;tap NecklaceCard;=STORE;tap StoreCloseButton;=MAIN_MENU")]
	[InlineData("MESSAGE_BOX_POPUP", "", ALBUM)]
	[InlineData("KID_GALLERY", "", ALBUM + "tap BackButton;=MAIN_MENU")]
	[InlineData("KID_GALLERY_PHOTO_VIEW", "photo", PHOTO + "tap BackButton;=KID_GALLERY")]
	[InlineData("DELETE_PHOTO_POPUP", "photo", PHOTO + "tap DeleteButton;=DELETE_PHOTO_POPUP;tap DeletePhotoCancelButton;=KID_GALLERY_PHOTO_VIEW")]
	[InlineData("CHAIN_VIEW", "", BRACELET + HOME)]
	[InlineData("BEADS_VIEW", "", BEADS + HOME)]
	[InlineData("BEAD_MAKER", "", BEADS + "tap BeadMakerButton;=BEAD_MAKER;tap BeadMakerBackButton;=BEADS_VIEW")]
	[InlineData("CUSTOMIZATION_VIEW", "buy", "scroll NecklaceCard;tap NecklaceCard;=CHAIN_VIEW;tap NextButton;=BEADS_VIEW;tap RedBead;wait 2;tap NextButton;=CUSTOMIZATION_VIEW;" + HOME)]
	[InlineData("RENDER_VIEW", "", BEADS + "tap RedBead;wait 2;tap NextButton;=PHOTO_MODE")]
	[InlineData("PHOTO_MODE", "jewelry", "scroll JewelryBoxCard;tap JewelryBoxCard;=PHOTO_MODE;tap TakePictureButton;=JEWELRY_BOX")]
	[InlineData("JEWELRY_BOX", "jewelry", "scroll JewelryBoxCard;tap JewelryBoxCard;=PHOTO_MODE;tap TakePictureButton;=JEWELRY_BOX;tap TrayButton;wait 1;tap NextButton;=MAIN_MENU")]
	public void FlowView_OpensFromItsAction_ClosesAgain(string view, string setup, string steps)
	{
		GameHost.Start(m_DataPath, Path.Combine(m_DataPath, "PhotoLibrary"));
		Texture2D picture = new Texture2D(64, 64);
		if (setup == "photo")
		{
			GalleryItemManager.Instance.AddToGallery(picture, new Dictionary<string, object>() { { GalleryItemData.FULL_TEXTURE_PARAM, picture } });
		}
		else if (setup == "jewelry")
		{
			JewelryCreationItemManager.Instance.AddToGallery(picture, new Dictionary<string, object>() { { CreationItemData.TYPE_PARAM, GameConstants.eActivityType.BRACELET }, { CreationItemData.FULL_RESOLUTION_PARAM + 0, picture } });
		}
		WaitForView("MAIN_MENU", 5f);
		if (setup == "buy")
		{
			InAppStore.Instance.TestMarkPurchased("NecklacePack");
		}
		foreach (string step in steps.Split(';'))
		{
			if (step.StartsWith("="))
			{
				WaitForView(step.Substring(1), 10f);
			}
			else if (step.StartsWith("scroll "))
			{
				ScrollTo(step.Substring(7));
			}
			else
			{
				GameHost.Execute(step);
			}
		}
		Assert.True(Logged("View opened: " + view) && Logged("View closed: " + view));
	}
}
