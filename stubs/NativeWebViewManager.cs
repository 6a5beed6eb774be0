// Stand-in for the studio's native web view (NativeWebViewManager): prints the address it would show.
using UnityEngine;

public static class NativeWebViewManager
{
	public static void NativeWebViewShowView(string url)
	{
		Debug.Log("WebView: show " + url);
	}
}
