using System.Collections.Generic;
using System.Runtime.CompilerServices;

/// <summary>
/// The game's analytics events, sent through FlurryTracking_Android. Each method sends the event of its own name;
/// a pair of methods ending in _Start/_End times the event named without the suffix; a value goes as the "Value" parameter.
/// </summary>
public static class Telemetry
{
	//*************//
	// Events
	//*************//
	#region Events

	public static void Album(string value) { Send(value); }
	public static void Album_PictureTap(string value) { Send(value); }
	public static void Album_Picture_Device_Saved(string status, string location) { FlurryTracking_Android.LogEvent("Album_Picture_Device_Saved", new Dictionary<string, string> { { "Status", status }, { "Location", location } }); }
	public static void Album_Picture_Device_Tap() { Send(); }
	public static void Album_Picture_Facebook_Share(string value) { Send(value); }
	public static void Album_Picture_Facebook_Tap() { Send(); }
	public static void CrossPromotionmoreapps_Button_Served(string value) { Send(value); }
	public static void InGameHome_Button(string value) { Send(value); }
	public static void InGameResult_BeadCreator() { Send(); }
	public static void InGameResult_Bracelet() { Send(); }
	public static void InGameResult_Bracelet_BeadType(string value) { Send(value); }
	public static void InGameResult_Bracelet_BeadsUsed(string value) { Send(value); }
	public static void InGameResult_Bracelet_ChainType(string value) { Send(value); }
	public static void InGameResult_Bracelet_Picture(string value) { Send(value); }
	public static void InGameResult_Earring_Accessories(string value) { Send(value); }
	public static void InGameResult_Earring_BeadType(string value) { Send(value); }
	public static void InGameResult_Earring_BeadsUsed(string value) { Send(value); }
	public static void InGameResult_Earring_Picture(string value) { Send(value); }
	public static void InGameResult_Earring_Style(string value) { Send(value); }
	public static void InGameResult_Earrings() { Send(); }
	public static void InGameResult_Headband() { Send(); }
	public static void InGameResult_Headband_BeadType(string value) { Send(value); }
	public static void InGameResult_Headband_BeadsUsed(string value) { Send(value); }
	public static void InGameResult_Headband_Bow(string value) { Send(value); }
	public static void InGameResult_Headband_Picture(string value) { Send(value); }
	public static void InGameResult_Headband_Style(string value) { Send(value); }
	public static void InGameResult_JewelryBox(string value) { Send(value); }
	public static void InGameResult_JewelryBox_Complete(string value) { Send(value); }
	public static void InGameResult_JewelryBox_PictureType(string value) { Send(value); }
	public static void InGameResult_Necklace() { Send(); }
	public static void InGameResult_Necklace_BeadType(string value) { Send(value); }
	public static void InGameResult_Necklace_BeadsUsed(string value) { Send(value); }
	public static void InGameResult_Necklace_Chain(string value) { Send(value); }
	public static void InGameResult_Necklace_Pendant(string value) { Send(value); }
	public static void InGameResult_Necklace_Picture(string value) { Send(value); }
	public static void InGameResult_PhotoBook() { Send(); }
	public static void InGameStep01_Bracelet() { Send(); }
	public static void InGameStep02_Bracelet_ChainType() { Send(); }
	public static void InGameStep04_Bracelet_Picture() { Send(); }
	public static void InGameTimer_Bracelet_BeadType_End() { Send(); }
	public static void InGameTimer_Bracelet_BeadType_Start() { Send(); }
	public static void InGameTimer_Bracelet_ChainType_End() { Send(); }
	public static void InGameTimer_Bracelet_ChainType_Start() { Send(); }
	public static void InGameTimer_Bracelet_End() { Send(); }
	public static void InGameTimer_Bracelet_Picture_End() { Send(); }
	public static void InGameTimer_Bracelet_Picture_Start() { Send(); }
	public static void InGameTimer_Bracelet_Start() { Send(); }
	public static void InGameTimer_Earring_Accessories_End() { Send(); }
	public static void InGameTimer_Earring_Accessories_Start() { Send(); }
	public static void InGameTimer_Earring_BeadType_End() { Send(); }
	public static void InGameTimer_Earring_BeadType_Start() { Send(); }
	public static void InGameTimer_Earring_Picture_End() { Send(); }
	public static void InGameTimer_Earring_Picture_Start() { Send(); }
	public static void InGameTimer_Earring_Style_End() { Send(); }
	public static void InGameTimer_Earring_Style_Start() { Send(); }
	public static void InGameTimer_Earrings_End() { Send(); }
	public static void InGameTimer_Earrings_Start() { Send(); }
	public static void InGameTimer_Headband_BeadType_End() { Send(); }
	public static void InGameTimer_Headband_BeadType_Start() { Send(); }
	public static void InGameTimer_Headband_Bow_End() { Send(); }
	public static void InGameTimer_Headband_Bow_Start() { Send(); }
	public static void InGameTimer_Headband_End() { Send(); }
	public static void InGameTimer_Headband_Picture_End() { Send(); }
	public static void InGameTimer_Headband_Picture_Start() { Send(); }
	public static void InGameTimer_Headband_Start() { Send(); }
	public static void InGameTimer_Headband_Style_End() { Send(); }
	public static void InGameTimer_Headband_Style_Start() { Send(); }
	public static void InGameTimer_JewelryBox_End() { Send(); }
	public static void InGameTimer_JewelryBox_Start() { Send(); }
	public static void InGameTimer_Necklace_BeadType_End() { Send(); }
	public static void InGameTimer_Necklace_BeadType_Start() { Send(); }
	public static void InGameTimer_Necklace_Chain_End() { Send(); }
	public static void InGameTimer_Necklace_Chain_Start() { Send(); }
	public static void InGameTimer_Necklace_End() { Send(); }
	public static void InGameTimer_Necklace_Pendant_End() { Send(); }
	public static void InGameTimer_Necklace_Pendant_Start() { Send(); }
	public static void InGameTimer_Necklace_Picture_End() { Send(); }
	public static void InGameTimer_Necklace_Picture_Start() { Send(); }
	public static void InGameTimer_Necklace_Start() { Send(); }
	public static void InGameTimer_PhotoBook_End() { Send(); }
	public static void InGameTimer_PhotoBook_Start() { Send(); }
	public static void InGameTrash_Button(string value) { Send(value); }
	public static void MainMenuIntro_Completed(string value) { Send(value); }
	public static void MainMenuParentsCornerButton_Tapped(string value) { Send(value); }
	public static void MainMenuSession_End() { Send(); }
	public static void MainMenuSession_Start() { Send(); }
	public static void MainMenuSession_User_Type(string value) { Send(value); }
	public static void MainMenu_PrivacyPolicy() { Send(); }
	public static void ParentsCornersettings_Tapped() { Send(); }

	#endregion

	//*************//
	// Methods
	//*************//
	#region Methods

	private static void Send(string value = null, [CallerMemberName] string eventName = null)
	{
		if (eventName.EndsWith("_Start"))
		{
			FlurryTracking_Android.StartTimedEvent(eventName.Substring(0, eventName.Length - "_Start".Length));
		}
		else if (eventName.EndsWith("_End"))
		{
			FlurryTracking_Android.EndTimedEvent(eventName.Substring(0, eventName.Length - "_End".Length));
		}
		else
		{
			FlurryTracking_Android.LogEvent(eventName, value == null ? null : new Dictionary<string, string> { { "Value", value } });
		}
	}

	#endregion
}
