// Stand-in for the native Android analytics plugin com.Flurry.FlurryPlugin (Flurry SDK) that
// FlurryTracking_Android reaches through AndroidJavaClass.CallStatic: it prints each call.
// It registers itself when the game's assembly is loaded, as the plugin ships inside the app.
using UnityEngine;

public static class FlurryPlugin
{
	public const string CLASS_NAME = "com.Flurry.FlurryPlugin";

#pragma warning disable CA2255 // the game's assembly is the app: its plugin is there from the start
	[System.Runtime.CompilerServices.ModuleInitializer]
	public static void Register()
	{
		AndroidJavaClass.RegisterPlugin(CLASS_NAME, CallStatic);
	}
#pragma warning restore CA2255

	private static object CallStatic(string method, object[] args)
	{
		string call = method;
		foreach (object arg in args)
		{
			string[] array = arg as string[];
			call += " " + (array != null ? "{" + string.Join(", ", array) + "}" : (arg == null ? "-" : arg.ToString()));
		}
		Debug.Log("[FLURRY] " + call);
		return null;
	}
}
