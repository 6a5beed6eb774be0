// Base of the game's tests: each test is a new run of the game in the host, in-process, with its own saved-data
// and photo-library folders; the log lines are kept; no game code may have thrown.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string m_DataPath = Path.Combine(Path.GetTempPath(), "ejp-test-" + Guid.NewGuid().ToString("N"));
	protected readonly List<string> m_Log = new List<string>();

	protected GameTest()
	{
		Debug.Logged = line => m_Log.Add(line);
	}

	// Starts the game and runs until the main menu is open (the intro movie ends by itself).
	protected void StartToMainMenu()
	{
		GameHost.Start(m_DataPath, Path.Combine(m_DataPath, "PhotoLibrary"));
		WaitForView("MAIN_MENU", 10f);
	}

	protected string CurrentKey
	{
		get { View view = FlowManager.Instance.CurrentView; return view != null ? view.Key : null; }
	}

	protected void WaitForView(string key, float seconds = 5f)
	{
		for (float t = 0f; t < seconds && (CurrentKey != key || FlowManager.Instance.CurrentView.State != View.eStateId.OPENED); t += Engine.TimeStep)
		{
			GameHost.Step();
		}
		Assert.Equal(key, CurrentKey);
	}

	// Swipes a scroll (the main menu's, or a tray's) towards the named object until it is on screen, as a player does
	protected static void ScrollTo(string name, string scroll = "MainMenuScroll")
	{
		for (int i = 0; i < 10 && GameHost.FindOnScreen(name) == null; ++i)
		{
			Vector3 from = GameHost.ScreenPosition(GameHost.Find(scroll));
			GameHost.Drag(scroll, from + new Vector3(GameHost.ScreenPosition(GameHost.Find(name)).x > from.x ? -300f : 300f, 0f, 0f));
			GameHost.Wait(1f);
		}
	}

	// Taps a card of the main menu, once scrolled to it
	protected static void TapCard(string card)
	{
		ScrollTo(card);
		GameHost.Tap(card);
	}

	// From the main menu: a bracelet of one bead, rendered, then photo mode
	protected void MakeBracelet()
	{
		TapCard("BraceletCard");
		WaitForView("CHAIN_VIEW");
		GameHost.Tap("NextButton");
		WaitForView("BEADS_VIEW");
		GameHost.Tap("RedBead");
		GameHost.Tap("NextButton");
		WaitForView("PHOTO_MODE", 20f);
	}

	protected bool Logged(string text)
	{
		return m_Log.Any(line => line.Contains(text));
	}

	public void Dispose()
	{
		Assert.Empty(Engine.Exceptions);
		Engine.Reset();
		Debug.Logged = Console.WriteLine;
		if (Directory.Exists(m_DataPath))
		{
			Directory.Delete(m_DataPath, true);
		}
	}
}
