// Stand-in for the studio's native utilities (Utils): the busy spinner is printed, not shown.
using UnityEngine;

public static class Utils
{
	public static void ShowSpinner(bool show, bool blockInput, Transform parent)
	{
		Debug.Log("Spinner: " + (show ? "shown" : "hidden"));
	}
}
