// The screen flow and the views' opening and closing, through the game started in the host.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// A view of the tests, put in place of the main menu: it logs each call the flow makes on it, with its parameters
// (and, once loaded, how many views there are)
public class ProbeView : View
{
	private static void Log(string call, Dictionary<string, object> parameters)
	{
		Debug.Log("Probe " + call + " " + string.Join(" ", parameters.OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value)));
	}

	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
		base.OnViewLoaded(parameters);
		Log("loaded with " + Object.FindObjectsOfType(typeof(View)).Length + " views:", parameters);
	}

	public override void CloseView(Dictionary<string, object> parameters)
	{
		Log("closing:", parameters);
		base.CloseView(parameters);
	}

	public override void LoseFocus(Dictionary<string, object> parameters)
	{
		Log("lost focus:", parameters);
		base.LoseFocus(parameters);
	}

	public override void GainFocus(Dictionary<string, object> parameters)
	{
		Log("gained focus:", parameters);
		base.GainFocus(parameters);
	}

	protected override void OnFocusGain()
	{
		base.OnFocusGain();
		Debug.Log("Probe focus gain");
	}
}

public class FlowTests : GameTest, IDisposable
{
	private const string MAIN_MENU_PREFAB = "Views/MAIN_MENU";
	private Object m_MainMenu;

	public new void Dispose()
	{
		if (m_MainMenu != null)
		{
			Resources.Register(MAIN_MENU_PREFAB, m_MainMenu);
		}
		base.Dispose();
	}

	// The game started with the probe in place of the main menu, run until the probe is open
	private View StartToProbe()
	{
		GameHost.Start(m_DataPath);
		m_MainMenu = Resources.Load(MAIN_MENU_PREFAB);
		Engine.AssetMode = true;
		GameObject probe = new GameObject("Probe");
		probe.AddComponent<ProbeView>();
		Engine.AssetMode = false;
		Resources.Register(MAIN_MENU_PREFAB, probe);
		WaitForView("MAIN_MENU", 10f);
		return FlowManager.Instance.CurrentView;
	}

	// Both logged, the first before the second
	private void LoggedInOrder(string first, string second)
	{
		int firstIndex = m_Log.FindIndex(line => line.Contains(first));
		Assert.InRange(firstIndex, 0, m_Log.FindLastIndex(line => line.Contains(second)) - 1);
	}

	[Fact]
	public void Flow_ReplacedViewClosedBeforeNextLoads_FromAndActionReachBoth_CloseReturns()
	{
		StartToProbe();
		Assert.True(Logged("Probe loaded with 1 views: ACTION=GO_TO_MAIN_MENU FROM=INTRO_VIDEO SKIPPED=False"));
		LoggedInOrder("View closed: INTRO_VIDEO", "Probe loaded");

		FlowManager.Instance.TriggerAction("GO_TO_SETTINGS", new Dictionary<string, object>() { { "Tab", 2 } });
		WaitForView("SETTINGS");
		Assert.True(Logged("Probe closing: ACTION=GO_TO_SETTINGS Tab=2"));
		Assert.Single(Object.FindObjectsOfType(typeof(View)));

		GameHost.Tap("SettingsBackButton");
		WaitForView("MAIN_MENU");
		Assert.True(Logged("Probe loaded with 1 views: ACTION=CLOSE FROM=SETTINGS"));
		Assert.True(Logged("FlowManager: CLOSE from SETTINGS to MAIN_MENU"));
	}

	[Fact]
	public void Popup_ViewBelowLosesFocus_PopupsOkGivesItFocusBackWithFromAndAction()
	{
		View probe = StartToProbe();
		FlowManager.Instance.TriggerAction("GO_TO_MESSAGE_BOX_POPUP", new Dictionary<string, object>() { { MessageBoxPopup.TYPE_PARAMETER_KEY, MessageBoxPopup.eMessageBoxType.OkCancel } });
		WaitForView("MESSAGE_BOX_POPUP");
		Assert.True(Logged("Probe lost focus: ACTION=GO_TO_MESSAGE_BOX_POPUP MessageBoxType=OkCancel"));
		Assert.Equal(View.eStateId.OPENED, probe.State);

		GameHost.Tap("MessageOkButton");
		GameHost.Step(3);
		Assert.Same(probe, FlowManager.Instance.CurrentView);
		LoggedInOrder("Probe gained focus: ACTION=OK FROM=MESSAGE_BOX_POPUP", "Probe focus gain");
		Assert.Single(Object.FindObjectsOfType(typeof(View)));
		Assert.False(Logged("Probe closing"));
	}

	[Fact]
	public void UnknownAction_LoggedAndNothingChanges_FlowGoesOn()
	{
		View probe = StartToProbe();
		FlowManager.Instance.TriggerAction("NO_SUCH_ACTION");
		GameHost.Step(3);
		Assert.True(Logged("FlowManager: no flow for action NO_SUCH_ACTION from MAIN_MENU"));
		Assert.Same(probe, FlowManager.Instance.CurrentView);
		Assert.Equal(View.eStateId.OPENED, probe.State);
		Assert.False(Logged("Probe closing") || Logged("Probe lost focus"));

		FlowManager.Instance.TriggerAction("GO_TO_SETTINGS");
		WaitForView("SETTINGS");
	}

	// The activity's view opens once the top tray is shown and closes once it is hidden; the next view waits for that
	[Fact]
	public void ActivityView_OpensOnceItsTrayIsShown_ClosesOnceItIsHidden_ThenTheNextLoads()
	{
		StartToMainMenu();
		PersistantObjetManager.Instance.ActivityType = GameConstants.eActivityType.BRACELET;
		FlowManager.Instance.TriggerAction("GO_TO_CHAIN_VIEW");
		for (int i = 0; i < 5 && CurrentKey != "CHAIN_VIEW"; ++i)
		{
			GameHost.Step();
		}
		View view = FlowManager.Instance.CurrentView;
		TrayController tray = PersistantObjetManager.Instance.TopTray;
		Assert.Equal(new[] { "CHAIN_VIEW CLOSED HIDDEN", "CHAIN_VIEW OPENING SHOWING", "CHAIN_VIEW OPENED SHOWN" }, States(view, tray));

		FlowManager.Instance.TriggerAction("GO_TO_MAIN_MENU");
		Assert.Equal(new[] { "CHAIN_VIEW CLOSING HIDING", "- CLOSED HIDDEN", "MAIN_MENU CLOSED HIDDEN" }, States(view, tray));
	}

	// The open view ("-" none), the activity view's and the tray's states, each time one changes, over a second
	private List<string> States(View view, TrayController tray)
	{
		List<string> states = new List<string>();
		for (int i = 0; i < 30; ++i)
		{
			string state = (CurrentKey ?? "-") + " " + view.State + " " + tray.State;
			if (states.Count == 0 || states.Last() != state)
			{
				states.Add(state);
			}
			GameHost.Step();
		}
		return states;
	}
}
