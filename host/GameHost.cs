// The host: plays the engine's part. It builds the placeholder scenes (Scenes), puts the start object into the
// first scene, runs frames at a fixed step and stands in for the touch screen, one command a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public static class GameHost
{
	//*************//
	// Variables
	//*************//
	#region Variables

	private const int DRAG_STEPS = 10;
	private const int RANDOM_SEED = 1;
	private const float FIND_WAIT_SECONDS = 10f;
	private static bool m_ScenesBuilt = false;

	#endregion

	//*************//
	// Start
	//*************//
	#region Start

	// A new run of the game, as a new start of the app: the game's static state is reset, the scene emptied,
	// the random numbers seeded (runs repeat), the placeholder scenes registered once, then the start object is put
	// into the first scene.
	public static void Start(string dataPath = null, string photoLibraryPath = null)
	{
		Engine.Reset();
		Random.seed = RANDOM_SEED;
		ResetGameStatics();
		if (dataPath != null)
		{
			Application.SetPersistentDataPath(dataPath);
		}
		if (photoLibraryPath != null)
		{
			SharingManager.PhotoLibraryPath = photoLibraryPath;
		}
		if (!m_ScenesBuilt)
		{
			Scenes.Build();
			m_ScenesBuilt = true;
		}
		new GameObject("Start").AddComponent<GameStart>();
		Step();
	}

	// Static fields named m_* of the game's assembly hold the state of one run (singletons, flags): a new start resets them.
	private static void ResetGameStatics()
	{
		foreach (Type type in typeof(GameStart).Assembly.GetTypes())
		{
			if (type.IsGenericTypeDefinition)
			{
				continue;
			}
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (field.Name.StartsWith("m_") && !field.IsInitOnly && !field.IsLiteral)
				{
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
				}
			}
		}
		// The finalizers of the last run's singletons (RewardItemManager's clears m_Instance) run now, not in this run
		GC.Collect();
		GC.WaitForPendingFinalizers();
	}

	#endregion

	//*************//
	// Frames
	//*************//
	#region Frames

	public static void Step(int frames = 1)
	{
		for (int i = 0; i < frames; ++i)
		{
			Engine.Step();
		}
	}

	// Runs frames until a screen waits for the player: a view open and no movie playing (at most maxSeconds).
	public static void WaitForScreen(float maxSeconds = 30f)
	{
		for (float t = 0f; t < maxSeconds; t += Engine.TimeStep)
		{
			View view = FlowManager.Instance.CurrentView;
			if (view != null && view.State == View.eStateId.OPENED && Object.FindObjectsOfType(typeof(NativeMoviePlayer)).Length == 0)
			{
				return;
			}
			Step();
		}
	}

	public static void Wait(float seconds)
	{
		Step(Mathf.Max(1, Mathf.CeilToInt(seconds / Engine.TimeStep)));
	}

	#endregion

	//*************//
	// Touch screen
	//*************//
	#region Touch screen

	// The active objects with a collider, front-most first.
	public static List<Collider> Touchables()
	{
		return Object.FindObjectsOfType(typeof(Collider)).Cast<Collider>()
			.Where(c => c.enabled && c.gameObject.activeInHierarchy)
			.OrderBy(c => c.bounds.center.z).ToList();
	}

	// The active object of that name (with a collider first), or null.
	public static GameObject Find(string name)
	{
		Collider touchable = Touchables().FirstOrDefault(c => c.name == name);
		return touchable != null ? touchable.gameObject : GameObject.Find(name);
	}

	// The active object of that name on the screen (with a collider first, as Look lists them), or null.
	public static GameObject FindOnScreen(string name)
	{
		Collider touchable = Touchables().FirstOrDefault(c => c.name == name && OnScreen(ScreenPosition(c.gameObject)));
		if (touchable != null)
		{
			return touchable.gameObject;
		}
		GameObject found = GameObject.Find(name);
		return found != null && OnScreen(ScreenPosition(found)) ? found : null;
	}

	private static bool OnScreen(Vector3 position)
	{
		return position.x >= 0f && position.x <= Screen.width && position.y >= 0f && position.y <= Screen.height;
	}

	public static Vector3 ScreenPosition(GameObject target)
	{
		Collider collider = target.GetComponent<Collider>();
		Vector3 world = collider != null ? collider.bounds.center : target.transform.position;
		return CameraManager.Instance.MainCamera.WorldToScreenPoint(world);
	}

	public static void Tap(string name)
	{
		Vector3 position = ScreenPosition(Require(name));
		Input.SetPointer(position, true);
		Step();
		Input.SetPointer(position, false);
		Step();
	}

	public static void Drag(string name, Vector3 to)
	{
		Vector3 from = ScreenPosition(Require(name));
		Input.SetPointer(from, true);
		Step();
		for (int i = 1; i <= DRAG_STEPS; ++i)
		{
			Input.SetPointer(Vector3.Lerp(from, to, (float)i / DRAG_STEPS), true);
			Step();
		}
		Input.SetPointer(to, false);
		Step();
	}

	public static void Drag(string name, string targetName)
	{
		Drag(name, ScreenPosition(Require(targetName)));
	}

	public static void PressEscape()
	{
		Input.PressKey(KeyCode.Escape);
		Step();
	}

	// The object of that name, once it is on screen: the player waits for it (at most FIND_WAIT_SECONDS)
	private static GameObject Require(string name)
	{
		GameObject found = FindOnScreen(name);
		for (float t = 0f; found == null && t < FIND_WAIT_SECONDS; t += Engine.TimeStep)
		{
			Step();
			found = FindOnScreen(name);
		}
		if (found == null)
		{
			throw new ArgumentException("nothing named " + name + " on screen");
		}
		return found;
	}

	// What is on screen: the open view and the touchable objects on the screen with their screen positions.
	public static string Look()
	{
		View view = FlowManager.IsInstanceNull ? null : FlowManager.Instance.CurrentView;
		List<string> lines = new List<string>() { "view: " + (view != null ? view.Key : "-") };
		foreach (Collider collider in Touchables())
		{
			Vector3 position = ScreenPosition(collider.gameObject);
			if (!OnScreen(position))
			{
				continue;
			}
			lines.Add(string.Format("  {0} ({1:0}, {2:0})", collider.name, position.x, position.y));
		}
		return string.Join(Environment.NewLine, lines);
	}

	#endregion

	//*************//
	// Application
	//*************//
	#region Application

	// The app goes to the background: it loses the focus, then it is paused.
	public static void Pause()
	{
		Engine.SendToAll("OnApplicationFocus", false);
		Engine.SendToAll("OnApplicationPause", true);
	}

	// The app comes back: it is unpaused, then it has the focus again.
	public static void Resume()
	{
		Engine.SendToAll("OnApplicationPause", false);
		Engine.SendToAll("OnApplicationFocus", true);
	}

	public static void Quit()
	{
		Engine.SendToAll("OnApplicationQuit", null);
	}

	#endregion

	//*************//
	// Commands
	//*************//
	#region Commands

	// One command: tap NAME | drag NAME to NAME | drag NAME to X Y | wait SECONDS | key escape | look | pause | resume | quit.
	// Returns false on quit.
	public static bool Execute(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		switch (words[0])
		{
			case "tap":
				Tap(words[1]);
				break;
			case "drag":
				if (words.Length == 5)
				{
					Drag(words[1], new Vector3(float.Parse(words[3]), float.Parse(words[4]), 0f));
				}
				else
				{
					Drag(words[1], words[3]);
				}
				break;
			case "wait":
				Wait(float.Parse(words[1]));
				break;
			case "key":
				PressEscape();
				break;
			case "look":
				Console.WriteLine(Look());
				break;
			case "pause":
				Pause();
				break;
			case "resume":
				Resume();
				break;
			case "quit":
				Quit();
				return false;
			default:
				Console.WriteLine("commands: tap NAME | drag NAME to NAME | drag NAME to X Y | wait SECONDS | key escape | look | pause | resume | quit");
				break;
		}
		return true;
	}

	public static void Run(TextReader input)
	{
		string line;
		while ((line = input.ReadLine()) != null)
		{
			try
			{
				if (!Execute(line))
				{
					return;
				}
			}
			catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
			{
				Console.WriteLine(e.Message);
			}
		}
		Quit();
	}

	#endregion
}
